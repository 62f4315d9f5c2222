/*
 * Sets up the printer under test and collects what its jobs produce. Open writes POS and serial
 * settings files as the POS program would and constructs a FentetorPrinter on them. Pdfs, Pdf and
 * NothingPrinted record the PDF files in each queue folder before a job and look for new ones
 * after it, reading them back with pdftotext. Serial captures the bytes that arrive at the far end
 * of the serial link while a job runs. Parallel test runs are switched off because all tests share
 * the same settings files, queue folders and serial link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EldaRex;
using EldaRex.Settings;
using PrinterDTO2.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EldaRex.Tests
{
    /// <summary>
    /// Settings files for the stand-in printers of stubs/printers.sh, and what came out of them.
    /// </summary>
    internal static class Printers
    {
        internal const string Pos = "PosPrinter";
        internal const string Kitchen = "KitchenPrinter";
        internal const string GenericText = "Generic-Text-Only";
        /// <summary>
        /// Environment variables can override the queue root and both ends of the serial link.
        /// Under the queue root, each printer name has its own folder.
        /// </summary>
        internal static readonly string PdfDir = Environment.GetEnvironmentVariable("ELDAREX_PDF_DIR") ?? "/var/spool/eldarex";
        internal static readonly string SerialPort = Environment.GetEnvironmentVariable("ELDAREX_SERIAL_PORT") ?? "/tmp/eldarex-serial";
        internal static readonly string SerialFar = Environment.GetEnvironmentVariable("ELDAREX_SERIAL_FAR") ?? "/tmp/eldarex-serial-far";

        /// <summary>Writes both settings files as the POS program does and opens the library on them.</summary>
        internal static FentetorPrinter Open(Action<PosPrinterSettings> pos = null, Action<SerialPrinterSettings> serial = null, bool printByLines = false)
        {
            // Defaults that every test starts from. The callbacks may change any of them before
            // the settings are saved.
            var posSettings = new PosPrinterSettings
            {
                PrinterName = Pos,
                PrintWidth = 270,
                BoldLines = 1,
                Header = { Lines = { "Corner Shop Ltd.", "Main Street 1" }, Alingment = 0 },
                Footer = { Lines = { "Thank you" } },
                SlovenianCharSupport = true
            };
            var serialSettings = new SerialPrinterSettings
            {
                Width = 42, PortName = SerialPort, BaudRate = 9600, DataBits = 8, StopBits = 1, CodePage = 1250
            };
            pos?.Invoke(posSettings);
            serial?.Invoke(serialSettings);
            // The same two file paths are used on every call, so each Open overwrites the settings
            // of the previous test.
            var dir = Path.Combine(Path.GetTempPath(), "eldarex-tests");
            Directory.CreateDirectory(dir);
            var posPath = Path.Combine(dir, "pos.json");
            var serialPath = Path.Combine(dir, "serial.json");
            // Saving must succeed; otherwise the printer would be opened on files left by an
            // earlier test or on no files at all.
            Assert.True(SettingsManager.SavePrinterSettings(posSettings, posPath));
            Assert.True(SettingsManager.SaveSerialSettings(serialSettings, serialPath));
            return new FentetorPrinter(posPath, serialPath, printByLines);
        }

        /// <summary>Runs one print job and returns the text of each PDF it made on each queue, waiting a bounded time.</summary>
        internal static Dictionary<string, List<string>> Pdfs(Func<bool> print, params string[] queues)
        {
            return Pdfs(print, "-layout", queues);
        }

        /// <summary>As above, read with pdftotext's options (-bbox gives where each word stands).</summary>
        internal static Dictionary<string, List<string>> Pdfs(Func<bool> print, string options, string[] queues)
        {
            // The snapshot is taken before the job, so PDFs left by earlier tests are not counted.
            var before = queues.ToDictionary(q => q, q => Files(q));
            Assert.True(print());
            var result = new Dictionary<string, List<string>>();
            // One 30-second deadline is shared by all queues, so a slow first queue shortens the
            // wait for the next. A queue that still has no new files at the deadline gets an empty
            // list.
            var deadline = DateTime.Now.AddSeconds(30);
            foreach (var queue in queues)
            {
                List<string> added;
                while (!(added = Files(queue).Except(before[queue]).ToList()).Any() && DateTime.Now < deadline)
                    Thread.Sleep(100);
                result[queue] = added.Select(file => PdfText(file, options)).ToList();
            }
            return result;
        }

        /// <summary>The text of the one PDF a print job made on a queue.</summary>
        internal static string Pdf(Func<bool> print, string queue = Pos, string options = "-layout")
        {
            // Exactly one new PDF must appear. Getting none (after the timeout) or two fails
            // Assert.Single.
            var pages = Pdfs(print, options, new[] { queue })[queue];
            Assert.Single(pages);
            return pages[0];
        }

        /// <summary>Asserts that a job made no PDF on any queue within a few seconds.</summary>
        internal static void NothingPrinted(Func<bool> print, bool expected = false)
        {
            var queues = new[] { Pos, Kitchen, GenericText };
            var before = queues.ToDictionary(q => q, q => Files(q));
            Assert.Equal(expected, print());
            // There is nothing to poll for when no output should appear, so it waits a fixed 3
            // seconds and then checks all three queues.
            Thread.Sleep(3000);
            foreach (var queue in queues)
                Assert.Empty(Files(queue).Except(before[queue]));
        }

        /// <summary>Runs one job to the serial stand-in and returns the bytes at its far end.</summary>
        internal static byte[] Serial(Func<bool> print)
        {
            var received = new MemoryStream();
            // Starts reading the far end before the job runs, so no early bytes are missed. A
            // background thread copies them into the stream.
            var far = Process.Start(new ProcessStartInfo("cat", SerialFar) { UseShellExecute = false, RedirectStandardOutput = true });
            var reader = new Thread(() => far.StandardOutput.BaseStream.CopyTo(received)) { IsBackground = true };
            reader.Start();
            try
            {
                Assert.True(print());
                // Samples the length every second and stops after one quiet second once data has
                // arrived. If nothing arrives, it gives up after about 15 seconds; data that keeps
                // arriving extends the wait past that deadline.
                var deadline = DateTime.Now.AddSeconds(15);
                long length;
                do
                {
                    length = received.Length;
                    Thread.Sleep(1000);
                } while (received.Length != length || (length == 0 && DateTime.Now < deadline));
            }
            finally
            {
                // Killing cat closes its output, which ends CopyTo, so Join returns before the
                // collected bytes are read out.
                far.Kill();
                reader.Join();
            }
            return received.ToArray();
        }

        private static HashSet<string> Files(string queue)
        {
            var dir = Path.Combine(PdfDir, queue);
            // A queue folder that does not exist yet counts as empty.
            return new HashSet<string>(Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf") : new string[0]);
        }

        private static string PdfText(string file, string options)
        {
            // Waits until the file size stays the same across a 200 ms pause, so pdftotext does
            // not read a file that is still being written.
            long size = -1;
            while (size != new FileInfo(file).Length)
            {
                size = new FileInfo(file).Length;
                Thread.Sleep(200);
            }
            // The trailing "-" makes pdftotext write to standard output, which is read here as
            // UTF-8.
            var process = Process.Start(new ProcessStartInfo("pdftotext", options + " \"" + file + "\" -")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            });
            var text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
        }
    }
}
