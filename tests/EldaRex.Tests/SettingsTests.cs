/*
 * Checks that printer settings written through the helpers come back unchanged in the printer's
 * SettingsManager. The tests also cover load and save calls that fail on unreadable or unwritable
 * paths. Printers.Open takes one configurator for the POS settings and one for the serial
 * settings.
 */
using System.IO;
using PrinterDTO2.Settings;
using EldaRex.Settings;
using Xunit;

namespace EldaRex.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void Saved_settings_load_back_into_the_printer()
        {
            // A custom cut code with explicit bytes is set so the byte array round trip can be
            // compared exactly.
            var printer = Printers.Open(p => { p.AsyncPrinters.Add(Printers.Kitchen); p.ForceCulture = "sl-SI"; p.BigQrSize = 120; },
                s => { s.SelectedCutCode = PrinterCutCodes.Custom; s.CustomCutCode = new byte[] { 0x1d, 0x56 }; });
            var pos = printer.SettingsMng.PosPrinterSettings;
            var serial = printer.SettingsMng.SerialPrinterSettings;
            Assert.Equal(Printers.Pos, pos.PrinterName);
            Assert.Equal(new[] { "Corner Shop Ltd.", "Main Street 1" }, pos.Header.Lines);
            Assert.Equal(new[] { Printers.Kitchen }, pos.AsyncPrinters);
            Assert.Equal(120, pos.BigQrSize);
            Assert.Equal(230, pos.SmallBigDelimiter);
            Assert.Equal(PrinterCutCodes.Custom, serial.SelectedCutCode);
            Assert.Equal(new byte[] { 0x1d, 0x56 }, serial.CustomCutCode);
            Assert.Equal(Printers.SerialPort, serial.PortName);
            // The JSON is cut off mid-object so that both loaders must reject it.
            var broken = Path.Combine(Path.GetTempPath(), "eldarex-tests", "broken.json");
            File.WriteAllText(broken, "{ \"PrinterName\": ");
            Assert.False(printer.SettingsMng.LoadPosSettings(broken));
            Assert.False(printer.SettingsMng.LoadSerialSettings(broken));
            // After a failed load, the settings loaded earlier must stay in place rather than
            // being cleared.
            Assert.Equal(Printers.Pos, printer.SettingsMng.PosPrinterSettings.PrinterName);
        }

        [Fact]
        public void Settings_are_not_saved_where_the_path_can_not_be_written()
        {
            // Saving to a path that cannot be written must return false instead of throwing.
            Assert.False(SettingsManager.SavePrinterSettings(new PosPrinterSettings(), "/nonexistent/pos.json"));
            Assert.False(SettingsManager.SaveSerialSettings(new SerialPrinterSettings(), "/nonexistent/serial.json"));
        }
    }
}
