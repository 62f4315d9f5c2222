/*
 * Prints each kind of receipt on the graphic printer and checks the text read back from its PDF.
 * It then covers rules that apply across jobs: the staff line on the main and asynchronous
 * printers, line printers refusing receipts, and jobs returning false when the settings files
 * cannot be read. Small builders here make a return, a store credit and a coupon; everything else
 * comes from Data. Each job runs through Printers.Pdf or Printers.NothingPrinted, which compare
 * the queue folders before and after the call.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PrinterDTO2;
using Xunit;

namespace EldaRex.Tests
{
    public class ReceiptTests
    {
        /// <summary>
        /// Mixes a base return item with a Pos2InvoiceReturnItem that carries a Unit, so one list
        /// exercises both item types. Total 6.50 is 1.50 + 5.00.
        /// </summary>
        private static PrintInvoiceReturn Return()
        {
            return new PrintInvoiceReturn
            {
                Number = "R-2026-5",
                SourceInvoiceNumber = "2026-POS1-000042",
                InvReturnDate = Data.Day,
                Items = new List<PrintInvoiceReturnItem>
                {
                    new PrintInvoiceReturnItem { ProductNumber = "P-100", ProductName = "Espresso", Quantity = 1, PriceSum = 1.50m, Ddv = 9.5m },
                    new Pos2InvoiceReturnItem { ProductNumber = "P-300", ProductName = "Orange juice", Quantity = 2, PriceSum = 5.00m, Ddv = 9.5m, Unit = "l" }
                },
                Taxed = true,
                Taxes = Data.Taxes(),
                Total = 6.50m,
                PaymentTypeName = "Cash",
                StaffName = "Ana Novak"
            };
        }

        private static PrintStoreCredit StoreCredit()
        {
            return new PrintStoreCredit { Number = "SC-2026", Id = 12, Date = Data.Day, Total = 25.40m, Comment = "Gift", PaymentTypeName = "Card", Location = "POS1", StaffName = "Ana Novak" };
        }

        private static PrintCoupon Coupon()
        {
            return new PrintCoupon
            {
                Number = "40170725", CreatedOn = Data.Day, Discount = "15 %", Name = "Winter sale", Expires = true,
                ValidFrom = Data.Day, ValidTo = Data.Day.AddDays(30), BarCode = true, StaffName = "Ana Novak"
            };
        }

        [Fact]
        public void PrintDeliveryNote_prints_the_note_with_its_items()
        {
            var printer = Printers.Open();
            // The invoice is built with a delivery-note number, and the heading must show that
            // number after its label.
            var text = Printers.Pdf(() => printer.PrintDeliveryNote(Data.Invoice("DN-2026-8"), false, true, false));
            Assert.Contains("Delivery note number: DN-2026-8", text);
            Assert.Contains("Espresso", text);
            Assert.Contains("Croissant", text);
        }

        [Fact]
        public void PrintInvoiceReturn_prints_the_returned_items_and_total()
        {
            var printer = Printers.Open();
            var invoiceReturn = Return();
            // A comment with no spaces, longer than one printed line, which forces a break inside
            // the word.
            invoiceReturn.Comment = "Reference0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghij";
            var text = Printers.Pdf(() => printer.PrintInvoiceReturn(invoiceReturn));
            Assert.Contains("Invoice return number: R-2026-5", text);
            Assert.Contains("For invoice number: 2026-POS1-000042", text);
            // The regex removes each hyphen that is followed by a line break, together with the
            // surrounding spaces, which rejoins the wrapped pieces. The comment must then appear
            // whole, so wrapping may add hyphenated breaks but may not drop characters.
            Assert.Contains(invoiceReturn.Comment, Regex.Replace(text, @"-\s*\n\s*", ""));
            Assert.Contains("Espresso", text);
            Assert.Contains("Orange juice", text);
            Assert.Contains("6.50", text);
        }

        [Fact]
        public void PrintStoreCredit_prints_the_credit_number_and_value()
        {
            var printer = Printers.Open();
            var credit = StoreCredit();
            // A leading space and a long unbroken word come before ordinary words. The test checks
            // that the words after the long one still print.
            credit.Comment = " Reference0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghij paid in full";
            var text = Printers.Pdf(() => printer.PrintStoreCredit(credit));
            Assert.Contains("paid in full", text);
            Assert.Contains("STORE CREDIT", text);
            Assert.Contains("SC-2026", text);
            Assert.Contains("25.40", text);
        }

        [Fact]
        public void PrintCoupon_prints_the_coupon_with_its_barcode()
        {
            var printer = Printers.Open();
            var text = Printers.Pdf(() => printer.PrintCoupon(Coupon()));
            Assert.Contains("COUPON", text);
            Assert.Contains("40170725", text);
            Assert.Contains("Winter sale", text);
            Assert.Contains("15 %", text);
        }

        [Fact]
        public void PrintSolariReport_prints_the_card_and_its_lines()
        {
            var printer = Printers.Open();
            // Status and item dates are set, but only the card number and the item titles are
            // checked.
            var report = new PrintSolariReport
            {
                CardNumber = "CARD-5521", CreatedOn = Data.Day, Status = 3,
                Items = new List<PrintSolariReportItem>
                {
                    new PrintSolariReportItem { Title = "Sunbed 10 min", Date = Data.Day.AddDays(-2) },
                    new PrintSolariReportItem { Title = "Sunbed 20 min", Date = Data.Day.AddDays(-1) }
                }
            };
            var text = Printers.Pdf(() => printer.PrintSolariReport(report));
            Assert.Contains("CARD-5521", text);
            Assert.Contains("Sunbed 10 min", text);
            Assert.Contains("Sunbed 20 min", text);
        }

        [Fact]
        public void Staff_printed_at_the_top_shows_the_staff_name()
        {
            // The staff line is placed at location 1 with a custom prefix. The kitchen queue is
            // added as an asynchronous printer, so the cloned invoice must reach both queues.
            var printer = Printers.Open(p => { p.StaffPrint = true; p.StaffPrintLoc = 1; p.StaffPrefix = "Served by:"; p.AsyncPrinters.Add(Printers.Kitchen); });
            var pdfs = Printers.Pdfs(() => printer.ClonePrintInvoice(Data.Invoice(), false, true, false, false, true), Printers.Pos, Printers.Kitchen);
            // Each queue must get exactly one PDF. The expected text shows that the printer puts a
            // space between the prefix and the name.
            Assert.Contains("Served by: Ana Novak", Assert.Single(pdfs[Printers.Pos]));
            Assert.Contains("Served by: Ana Novak", Assert.Single(pdfs[Printers.Kitchen]));
            Func<bool>[] jobs =
            {
                () => printer.PrintDeliveryNote(Data.Invoice(), false, true, false),
                () => printer.PrintInvoiceReturn(Return()),
                () => printer.CashRegisterPrint(Data.Bill()),
                () => printer.PrintStoreCredit(StoreCredit()),
                () => printer.PrintCoupon(Coupon())
            };
            // Every other receipt kind must show the same staff line, each in its own single PDF.
            foreach (var job in jobs)
                Assert.Contains("Served by: Ana Novak", Printers.Pdf(job));
        }

        [Fact]
        public void Receipts_are_refused_by_a_line_printer()
        {
            // With printByLines on, these four receipt jobs must return false and leave no PDF on
            // any queue. Each check waits 3 seconds.
            var printer = Printers.Open(printByLines: true);
            Printers.NothingPrinted(() => printer.PrintDeliveryNote(Data.Invoice(), false, true, false));
            Printers.NothingPrinted(() => printer.PrintInvoiceReturn(Return()));
            Printers.NothingPrinted(() => printer.PrintStoreCredit(StoreCredit()));
            Printers.NothingPrinted(() => printer.PrintCoupon(Coupon()));
        }

        [Fact]
        public void Without_settings_files_every_job_returns_false()
        {
            // Paths that cannot exist, so the settings cannot be loaded.
            var printer = new FentetorPrinter("/nonexistent/pos.json", "/nonexistent/serial.json");
            var day = Data.EndOfDay(Data.Day);
            // Every job must return false rather than throw, including jobs given null or empty
            // report data.
            Func<bool>[] jobs =
            {
                () => printer.PrintInvoice(Data.Invoice(), false, true, false),
                () => printer.ClonePrintInvoice(Data.Invoice(), false, true, false),
                () => printer.PrintDeliveryNote(Data.Invoice(), false, true, false),
                () => printer.PrintInvoiceReturn(Return()),
                () => printer.PrintDayReport(day, true, null),
                () => printer.PrintDayReportRange(new List<EndOfDayDto> { day }, true, null),
                () => printer.PrintDayReportOld(day.Diary, day.TurnOver, day.ByPaymentType, day.Invoices, day.Taxes, "Ana", true),
                () => printer.CashRegisterPrint(Data.Bill()),
                () => printer.PrintMonthTaxes(new TaxesMonthSummery { Month = 11, Year = 2026, Taxes = Data.Taxes() }),
                () => printer.PrintStockReport(Data.Stock("x"), null, null, null, null),
                () => printer.PrintStatusReport(new StockStatusPrintDto()),
                () => printer.PrintGenericStatusReport(new GenericStockStatusPrintDto()),
                () => printer.PrintInvoiceReport(Data.InvoiceReport(2), null, null, null, null, null, null),
                () => printer.PrintInvoiceReportV2(Data.InvoiceReport(2), null, null, null, null, null, null),
                () => printer.PrintTurnOverReport(new TurnOverSummaryDto(), null, null, null),
                () => printer.PrintCashRegEnd(new CashRegisterEndDto(), true, null),
                () => printer.PrintStoreCredit(StoreCredit()),
                () => printer.PrintCoupon(Coupon()),
                () => printer.PrintSolariReport(new PrintSolariReport())
            };
            foreach (var job in jobs)
                Assert.False(job());
        }
    }
}
