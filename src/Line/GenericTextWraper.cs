/*
 * Prints a receipt on a Windows printer through System.Drawing instead of a serial port. The
 * constructor starts the print job, and the PrintPage handler calls the supplied report writer
 * with this object as its IPrintLines. Write and WriteLine draw at a fixed left edge and a running
 * vertical position, and only WriteLine moves that position down. The whole report goes on a
 * single page.
 */
using NLog;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using PrinterDTO2.Settings;

namespace EldaRex.Line
{
    public class GenericTextWraper : IPrintLines, IDisposable
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Owned by this object and released either in Dispose(bool) or before the constructor
        /// rethrows a print failure.
        /// </summary>
        private readonly Font _defaultFont;
        private readonly SerialPrinterSettings _serialSettings;
        private readonly Action<IPrintLines> _writeReportFunc;

        /// <summary>
        /// Stays null until PrintPage fires, so Write and WriteLine do nothing when called outside
        /// the report callback.
        /// </summary>
        private PrintPageEventArgs _ev;
        private float _yPos;
        /// <summary>
        /// Never assigned, so it stays 0 and every line starts at the left edge of the drawing
        /// area.
        /// </summary>
        private readonly float xPos;

        public GenericTextWraper(PosPrinterSettings posPrintSettings, Action<IPrintLines> writeReportFunc, SerialPrinterSettings serialSettings)
        {
            _writeReportFunc = writeReportFunc;
            _serialSettings = serialSettings;
            _defaultFont = new Font(posPrintSettings.FontName, posPrintSettings.FontSize);

            try
            {
                using (var document = new PrintDocument())
                {
                    document.PrinterSettings.PrinterName = posPrintSettings.PrinterName;
                    document.PrintPage += pd_PrintPage;
                    // The report is rendered from inside this call, so constructing the object is
                    // what prints; callers need nothing more than construction.
                    document.Print();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error GenericTextWraper - GenericTextWraper ");
                // The constructor throws, so no caller will ever hold this instance to dispose it;
                // the font is released here instead.
                _defaultFont.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool CanCutPaper()
        {
            // Graphics output has no cut command, so LinePrintHelper.CutPaper never calls CutPaper
            // on this writer.
            return false;
        }

        public void Write(string text)
        {
            if (_ev == null) return;
            _ev.Graphics.DrawString(text, _defaultFont, Brushes.Black, xPos, _yPos);
        }

        public void WriteLine(string text)
        {
            if (_ev == null) return;
            _ev.Graphics.DrawString(text, _defaultFont, Brushes.Black, xPos, _yPos);
            GoToNextLine(_ev.Graphics, _defaultFont, ref _yPos);
        }

        public void CutPaper()
        {
        }

        public void WaitPerLine()
        {
            // Pauses for the configured number of milliseconds after each line, except when the
            // setting is exactly 500, which gives no pause at all.
            if (_serialSettings.LinePrintWait != 500) Thread.Sleep(_serialSettings.LinePrintWait);
        }

        public void Open()
        {
        }

        public void Close()
        {
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            _ev = e;
            _writeReportFunc(this);
            // Set after the whole report is drawn, so lines that run past the bottom of the page
            // are not carried onto a second page.
            _ev.HasMorePages = false;
        }

        private void GoToNextLine(Graphics graphics, Font printFont, ref float yPos)
        {
            yPos += printFont.GetHeight(graphics);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                if (_defaultFont != null)
                {
                    _defaultFont.Dispose();
                }
        }
    }
}
