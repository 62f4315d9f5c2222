using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using EldaRex.Graphic.helpers;
using PrinterDTO2;
using Xunit;

namespace EldaRex.Tests
{
    public class InvoiceTests
    {
        [Fact]
        public void PrintInvoice_prints_the_fiscal_invoice_on_the_receipt_printer()
        {
            var printer = Printers.Open();
            var text = Printers.Pdf(() => printer.PrintInvoice(Data.Invoice(), false, true, false));
            Assert.Contains("Invoice number: 2026-POS1-000042", text);
            Assert.Contains("Espresso", text);
            Assert.Contains("Croissant", text);
            Assert.Contains("3.00", text);
            Assert.Contains("Total to pay", text);
            Assert.Contains("5.20", text);
            Assert.Contains("VAT rate", text);
            Assert.Contains("Payment type: Cash", text);
            Assert.Contains("ZOI: a7e5f55e1dbb48b799268e1a6d8618a3", text);
            // One extra header line and one extra footer line, so the gap from Main to 1000 should
            // equal the gap from Thank to See when header and footer lines share a line height.
            var longHeader = Printers.Open(p => { p.Header.Lines.Add("1000 Ljubljana"); p.Footer.Lines.Add("See you soon"); });
            var words = Printers.Pdf(() => longHeader.PrintInvoice(Data.Invoice(), false, true, false), Printers.Pos, "-bbox");
            // ToDictionary throws on a repeated word, so each of these four words must appear
            // exactly once on the receipt.
            var top = Regex.Matches(words, "yMin=\"([0-9.]+)\"[^>]*>(Main|1000|Thank|See)<").Cast<Match>()
                .ToDictionary(m => m.Groups[2].Value, m => double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
            // Compared to one decimal place of the -bbox coordinates.
            Assert.Equal(top["See"] - top["Thank"], top["1000"] - top["Main"], 1);
        }

        [Fact]
        public void PrintInvoice_compact_prints_a_copy_with_its_number()
        {
            var printer = Printers.Open();
            var invoice = Data.Invoice("2026-POS1-000043");
            // A copy number switches the heading to "Copy: 1" and the label to "Invoice no.".
            invoice.Copy = 1;
            var text = Printers.Pdf(() => printer.PrintInvoice(invoice, false, true, false, compact: true));
            Assert.Contains("Copy: 1", text);
            Assert.Contains("Invoice no.: 2026-POS1-000043", text);
            Assert.Contains("Croissant", text);
            Assert.Contains("VAT rate", text);
            Assert.Contains("5.20", text);
        }

        [Fact]
        public void PrintInvoice_refuses_what_is_not_a_graphic_fiscal_invoice()
        {
            var printer = Printers.Open();
            // A plain PrintInvoice rather than an ETaxInvoice. This call and the next four must
            // each return false and leave every queue without a new PDF.
            var plain = new PrintInvoice { Number = "1", Items = Data.Invoice().Items };
            Printers.NothingPrinted(() => printer.PrintInvoice(plain, false, true, false));
            var badCopy = Data.Invoice();
            badCopy.Copy = -1;
            Printers.NothingPrinted(() => printer.PrintInvoice(badCopy, false, true, false));
            Printers.NothingPrinted(() => Printers.Open(printByLines: true).PrintInvoice(Data.Invoice(), false, true, false));
            Printers.NothingPrinted(() => Printers.Open(p => p.PrintToSerial = true).PrintInvoice(Data.Invoice(), false, true, false));
            Printers.NothingPrinted(() => Printers.Open(p => p.PrinterName = Printers.GenericText).PrintInvoice(Data.Invoice(), false, true, false));
        }

        [Fact]
        public void PrintInvoice_fits_long_names_and_comments_to_the_paper()
        {
            var printer = Printers.Open();
            var invoice = Data.Invoice();
            // The name is too long for a 270-wide line and must be cut with "..." before its last
            // word. The comment must wrap instead: one line begins with it and a later line ends
            // it.
            invoice.Items[0].ProductName = "Organic single origin espresso from the highlands of Ethiopia";
            invoice.Comment = "Delivered to the back door of the restaurant on the first floor, please ring twice";
            var text = Printers.Pdf(() => printer.PrintInvoice(invoice, false, true, false));
            Assert.Contains("Organic single origin", text);
            Assert.Contains("...", text);
            Assert.DoesNotContain("Ethiopia", text);
            var lines = text.Split('\n').Select(l => l.Trim()).ToList();
            Assert.Contains(lines, l => l.StartsWith("Delivered to") && !l.Contains("ring twice"));
            Assert.Contains(lines, l => l.EndsWith("ring twice"));
        }

        [Fact]
        public void Text_is_measured_in_its_own_font_size_and_weight()
        {
            // If both were measured in one font the sizes would be equal; bold at 18 must come out
            // over 1.5 times the width at 9.
            using (var normal = new Font("Arial", 9))
            using (var total = new Font("Arial", 18, FontStyle.Bold))
                Assert.True(TextTruncator.TextSize("Total to pay", total) > 1.5f * TextTruncator.TextSize("Total to pay", normal));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClonePrintInvoice_sends_the_invoice_to_the_main_printer_and_an_order_to_each_order_printer(bool syncro)
        {
            // Both sync modes must give exactly one PDF on each queue: the invoice on the main
            // printer and the order on the kitchen printer.
            var printer = Printers.Open(p => p.AsyncPrinters.Add(Printers.Kitchen));
            var pdfs = Printers.Pdfs(() => printer.ClonePrintInvoice(Data.Invoice(), false, true, false, false, syncro), Printers.Pos, Printers.Kitchen);
            var invoice = Assert.Single(pdfs[Printers.Pos]);
            Assert.Contains("Invoice number: 2026-POS1-000042", invoice);
            Assert.Contains("5.20", invoice);
            var order = Assert.Single(pdfs[Printers.Kitchen]);
            Assert.Contains("Espresso", order);
            Assert.Contains("Croissant", order);
        }
    }
}
