/*
 * Checks the cash-register bill, the old day report and the monthly tax summary on three outputs.
 * The graphic printer's PDF text is read back, a text-only printer queue is read the same way, and
 * a serial link's raw bytes are decoded with code page 1250. The serial tests also check that each
 * job ends with the selected cut code and that accented letters pass through only when the
 * settings allow them. Helpers build each printer by adjusting the defaults through Printers.Open
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrinterDTO2;
using PrinterDTO2.Settings;
using Xunit;

namespace EldaRex.Tests
{
    public class LineTests
    {
        /// <summary>
        /// Expected last two bytes of a serial job when the default cut code is selected.
        /// </summary>
        private static readonly byte[] EpsonCut = { 0x1b, 0x69 };

        /// <summary>
        /// Uses code page 1250 to match the CodePage set in the serial settings, so accented
        /// letters decode as they were sent.
        /// </summary>
        private static string Text(byte[] bytes)
        {
            return Encoding.GetEncoding(1250).GetString(bytes);
        }

        private static FentetorPrinter GenericText()
        {
            return Printers.Open(p => { p.PrinterName = Printers.GenericText; p.FontName = "DejaVu Sans Mono"; p.FontSize = 8; });
        }

        /// <summary>
        /// The custom cut code is always set, so the Custom case has a known sequence to expect.
        /// Staff printing at location 1 is switched on for every serial job.
        /// </summary>
        private static FentetorPrinter Serial(PrinterCutCodes cut = PrinterCutCodes.Epson, bool slovenian = true)
        {
            return Printers.Open(p => { p.PrintToSerial = true; p.SlovenianCharSupport = slovenian; p.StaffPrint = true; p.StaffPrintLoc = 1; },
                s => { s.SelectedCutCode = cut; s.CustomCutCode = new byte[] { 0x1d, 0x56, 0x41 }; });
        }

        /// <summary>
        /// A 22% row (100 + 22 = 122) plus the 9.5% row from Data.Taxes, so the output shows two
        /// rates.
        /// </summary>
        private static TaxesMonthSummery Month()
        {
            return new TaxesMonthSummery { Month = 11, Year = 2026, Taxes = new[] { new Taxes { TaxRate = 22m, TaxBase = 100m, TaxAmount = 22m, Total = 122m }, Data.Taxes()[0] } };
        }

        [Fact]
        public void CashRegisterPrint_prints_the_bill_on_the_graphic_printer()
        {
            var text = Printers.Pdf(() => Printers.Open().CashRegisterPrint(Data.Bill()));
            Assert.Contains("Bill number: B-2026-17", text);
            Assert.Contains("Cash deposit", text);
            Assert.Contains("150.25", text);
        }

        [Fact]
        public void CashRegisterPrint_sends_the_bill_to_the_serial_printer_and_cuts()
        {
            var bytes = Printers.Serial(() => Serial().CashRegisterPrint(Data.Bill()));
            var text = Text(bytes);
            Assert.Contains("B-2026-17", text);
            Assert.Contains("Cash deposit", text);
            Assert.Contains("150.25", text);
            Assert.Equal(EpsonCut, bytes.Skip(bytes.Length - 2));
        }

        [Fact]
        public void CashRegisterPrint_prints_the_bill_on_a_generic_text_printer()
        {
            var text = Printers.Pdf(() => GenericText().CashRegisterPrint(Data.Bill()), Printers.GenericText);
            Assert.Contains("B-2026-17", text);
            Assert.Contains("150.25", text);
        }

        [Theory]
        [InlineData(PrinterCutCodes.None, new byte[0])]
        [InlineData(PrinterCutCodes.Custom, new byte[] { 0x1d, 0x56, 0x41 })]
        [InlineData(PrinterCutCodes.Star2, new byte[] { 0x1b, 0x64, 0x30 })]
        public void The_serial_printer_ends_a_report_with_its_cut_code(PrinterCutCodes cut, byte[] code)
        {
            var bytes = Printers.Serial(() => Serial(cut).CashRegisterPrint(Data.Bill()));
            // Takes the last code.Length + 1 bytes: the first must be the final newline and the
            // rest the cut code. For Star2 the last 4 bytes are a newline followed by the three
            // code bytes; for None only the newline remains.
            var tail = bytes.Skip(bytes.Length - code.Length - 1).ToArray();
            Assert.Equal((byte)'\n', tail[0]);
            Assert.Equal(code, tail.Skip(1));
        }

        [Theory]
        [InlineData(true, "Čeh Žan")]
        [InlineData(false, "Ceh Zan")]
        public void Slovenian_characters_reach_the_serial_printer_only_when_it_supports_them(bool support, string expected)
        {
            // With support switched off, the test expects the accented capitals to come out as
            // plain C and Z.
            var bytes = Printers.Serial(() => Serial(slovenian: support).CashRegisterPrint(Data.Bill("Čeh Žan")));
            Assert.Contains(expected, Text(bytes));
        }

        [Fact]
        public void PrintDayReportOld_sends_the_day_to_the_serial_printer()
        {
            var day = Data.EndOfDay(Data.Day);
            // Renames the second payment type only in ByPaymentType, which is a separate object
            // from Diary. This checks that the name is printed together with its Quantity of 2.
            day.ByPaymentType.Bills[1].Name = "Card or mobile wallet";
            var bytes = Printers.Serial(() => Serial().PrintDayReportOld(day.Diary, day.TurnOver, day.ByPaymentType, day.Invoices, day.Taxes, "Marko Kos", true));
            var text = Text(bytes);
            Assert.Contains("Done by: Marko Kos", text);
            // The invoice range comes from Data.Invoices(3). The expected 36.00 equals 11 + 12 +
            // 13, the totals of those three invoices.
            Assert.Contains("Invoices included: 0701 to 0703", text);
            Assert.Contains("Card or mobile wallet (2)", text);
            Assert.Contains("345.50", text);
            Assert.Contains("180.40", text);
            Assert.Contains("36.00", text);
            Assert.Equal(EpsonCut, bytes.Skip(bytes.Length - 2));
            // A second job with no invoices must still print the goods turnover and the 9.50% tax
            // rate.
            var noInvoices = Text(Printers.Serial(() => Serial().PrintDayReportOld(day.Diary, day.TurnOver, day.ByPaymentType, new List<PosInvSummary>(), day.Taxes, "Marko Kos", true)));
            Assert.Contains("180.40", noInvoices);
            Assert.Contains("9.50%", noInvoices);
        }

        [Fact]
        public void PrintDayReportOld_prints_the_day_on_a_generic_text_printer()
        {
            var day = Data.EndOfDay(Data.Day);
            var text = Printers.Pdf(() => GenericText().PrintDayReportOld(day.Diary, day.TurnOver, day.ByPaymentType, day.Invoices, day.Taxes, "Marko Kos", true),
                Printers.GenericText);
            Assert.Contains("Done by: Marko Kos", text);
            Assert.Contains("345.50", text);
        }

        [Fact]
        public void PrintMonthTaxes_prints_the_month_on_the_graphic_printer()
        {
            var text = Printers.Pdf(() => Printers.Open().PrintMonthTaxes(Month()));
            // Month 11 must appear as a month name together with its year.
            Assert.Contains("November 2026", text);
            Assert.Contains("122.00", text);
            Assert.Contains("4.75", text);
        }

        [Fact]
        public void PrintMonthTaxes_sends_the_month_to_the_serial_printer()
        {
            var text = Text(Printers.Serial(() => Serial().PrintMonthTaxes(Month())));
            Assert.Contains("22.00%", text);
            Assert.Contains("122.00", text);
            Assert.Contains("4.75", text);
        }
    }
}
