/*
 * Checks that each report method of the printer renders the expected figures and, on a line
 * printer, refuses with a fixed message. Every test opens a printer through Printers.Open, then
 * passes the report call to Printers.Pdf. Printers.Pdf runs that call and returns the rendered
 * text, which the test searches for names, dates and amounts. Multi-page tests split that text at
 * form-feed characters and drop blank pieces, so each remaining string is one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrinterDTO2;
using Xunit;

namespace EldaRex.Tests
{
    public class ReportTests
    {
        [Fact]
        public void PrintDayReport_prints_the_day_figures()
        {
            var printer = Printers.Open();
            // The boolean and the store-credit list are passed through as given; the asserts
            // expect the store-credit code SC-10 to appear alongside the day's figures and the
            // staff line.
            var text = Printers.Pdf(() => printer.PrintDayReport(Data.EndOfDay(Data.Day), true, Data.StoreCredits()));
            Assert.Contains("Done by: Ana Novak", text);
            // The day is compared in the short date pattern of the current culture, so the report
            // must print dates the same way.
            Assert.Contains(Data.Day.ToString("d"), text);
            Assert.Contains("345.50", text);
            Assert.Contains("180.40", text);
            Assert.Contains("Espresso beans", text);
            Assert.Contains("SC-10", text);
        }

        [Fact]
        public void PrintDayReportRange_prints_one_page_a_day()
        {
            var printer = Printers.Open();
            // Two consecutive days with different staff let the test tell the pages apart by name
            // and by date.
            var days = new List<EndOfDayDto> { Data.EndOfDay(Data.Day.AddDays(-1), "Marko Kos"), Data.EndOfDay(Data.Day, "Ana Novak") };
            // Form feeds mark page breaks; whitespace-only pieces after the last break are
            // discarded so only real pages are counted.
            var pages = Printers.Pdf(() => printer.PrintDayReportRange(days, false, null)).Split('\f').Where(p => p.Trim().Length > 0).ToList();
            Assert.Equal(2, pages.Count);
            Assert.Contains("Marko Kos", pages[0]);
            Assert.Contains(Data.Day.AddDays(-1).ToString("d"), pages[0]);
            Assert.Contains("Ana Novak", pages[1]);
            Assert.Contains(Data.Day.ToString("d"), pages[1]);
        }

        [Fact]
        public void PrintStockReport_prints_the_stock_used_in_the_period()
        {
            var printer = Printers.Open();
            // The two period-tax arguments carry different totals, 122 and 54.75, so the asserts
            // can show that both sets are printed.
            var text = Printers.Pdf(() => printer.PrintStockReport(Data.Stock("December stock"), Data.PeriodTaxes(22m, 122m), Data.PeriodTaxes(9.5m, 54.75m),
                null, Data.TaxesByPayment()));
            Assert.Contains("December stock", text);
            Assert.Contains("Espresso beans", text);
            Assert.Contains("Milk", text);
            Assert.Contains("52.00", text);
            Assert.Contains("122.00", text);
            Assert.Contains("54.75", text);
        }

        [Fact]
        public void PrintStatusReport_prints_the_stock_of_the_day()
        {
            var printer = Printers.Open();
            var status = new StockStatusPrintDto { Title = "Bar stock", ForDay = Data.Day, StockUsages = Data.Stock("x").StockUsages };
            // 5.999 is given to the second usage so the output shows how fractional quantities are
            // printed: the test expects "6 x Milk", a rounded whole number.
            status.StockUsages[1].Quantity = 5.999m;
            var text = Printers.Pdf(() => printer.PrintStatusReport(status));
            Assert.Contains("6 x Milk", text);
            Assert.Contains("Bar stock", text);
            Assert.Contains("Espresso beans", text);
            Assert.Contains("7.20", text);
            Assert.Contains("52.00", text);
        }

        [Fact]
        public void PrintGenericStatusReport_prints_each_item_with_its_unit()
        {
            var printer = Printers.Open();
            var status = new GenericStockStatusPrintDto
            {
                Title = "Cellar", ForDay = Data.Day,
                Items = new List<GenericStockStatusItem>
                {
                    new GenericStockStatusItem { Name = "Red wine", Quantity = 14, UnitName = "bottles" },
                    new GenericStockStatusItem { Name = "Beer", Quantity = 3.5m, UnitName = "kegs" }
                }
            };
            // The items mix a whole quantity and a fractional one: 14 must print without decimals
            // and 3.5 with one decimal, each followed by its unit name.
            var text = Printers.Pdf(() => printer.PrintGenericStatusReport(status));
            Assert.Contains("Cellar", text);
            Assert.Contains("Red wine", text);
            Assert.Contains("14 bottles", text);
            Assert.Contains("3.5 kegs", text);
        }

        [Fact]
        public void PrintInvoiceReport_prints_the_invoices_of_the_period()
        {
            var printer = Printers.Open();
            var text = Printers.Pdf(() => printer.PrintInvoiceReport(Data.InvoiceReport(3), Data.PeriodTaxes(22m, 122m), null, null,
                Data.Staff(), Data.TaxesByPayment(), Data.StoreCredits()));
            Assert.Contains("December", text);
            Assert.Contains("701", text);
            Assert.Contains("13.00", text);
            Assert.Contains("122.00", text);
            Assert.Contains("Marko Kos", text);
            Assert.Contains("SC-9", text);
        }

        [Fact]
        public void PrintInvoiceReportV2_goes_on_on_the_next_page_with_the_running_total()
        {
            var printer = Printers.Open();
            // Ninety invoices are enough to fill more than one page, which this test needs.
            var report = Data.InvoiceReport(90);
            var pages = Printers.Pdf(() => printer.PrintInvoiceReportV2(report, Data.PeriodTaxes(22m, 122m), null, null, Data.Staff(), null, null))
                .Split('\f').Where(p => p.Trim().Length > 0).ToList();
            // Three pages are expected: two of invoice rows, then one with taxes and staff.
            Assert.Equal(3, pages.Count);
            Assert.Contains("Report: December", pages[0]);
            Assert.Contains("701", pages[0]);
            // The title is printed only on the first page, not repeated on continuation pages.
            Assert.DoesNotContain("December", pages[1]);
            var continued = pages[1].Split('\n').Select(l => l.Trim()).ToList();
            // The first line of page two must be an invoice row numbered 730 to 799, followed by
            // the amount 0.10.
            Assert.Matches(@"^7[3-9]\d\s+0\.10\s+", continued[0]);
            Assert.StartsWith("790", continued.Last(l => l.StartsWith("7")));
            // A Total line on page two must end with the sum of all invoice totals in N2 format,
            // matching what the report prints after the last invoice.
            Assert.Contains(continued, l => l.StartsWith("Total") && l.EndsWith(report.Invoices.Sum(i => i.Total).ToString("N2")));
            Assert.Contains("122.00", pages[2]);
            Assert.Contains("Marko Kos", pages[2]);
        }

        [Fact]
        public void PrintTurnOverReport_prints_the_turnover_of_the_period()
        {
            var printer = Printers.Open();
            var summary = new TurnOverSummaryDto
            {
                Title = "Q4", FromDate = Data.Day.AddDays(-60), ToDate = Data.Day, FromInvoice = "2026-100", ToInvoice = "2026-820",
                Total = 9876.54m, ByPaymentType = Data.ByPayment()
            };
            var text = Printers.Pdf(() => printer.PrintTurnOverReport(summary, Data.PeriodTaxes(22m, 122m), null, Data.Staff()));
            Assert.Contains("Q4", text);
            Assert.Contains("2026-820", text);
            // N2 formatting adds a group separator, so 9876.54 must appear as 9,876.54.
            Assert.Contains("9,876.54", text);
            Assert.Contains("Marko Kos", text);
        }

        [Fact]
        public void PrintCashRegEnd_prints_the_closing_of_the_register()
        {
            var printer = Printers.Open();
            var closing = Data.Fill(new CashRegisterEndDto { Number = "Z-2026-31", FromTime = Data.Day.AddHours(-10), ToTime = Data.Day }, Data.Day, "Ana Novak");
            var text = Printers.Pdf(() => printer.PrintCashRegEnd(closing, true, Data.StoreCredits()));
            Assert.Contains("Z-2026-31", text);
            Assert.Contains("Ana Novak", text);
            Assert.Contains("345.50", text);
            Assert.Contains("65.10", text);
        }

        [Fact]
        public void Reports_on_a_line_printer_are_not_implemented()
        {
            // PrintToSerial switches the printer to line-printer mode, under which every report
            // below is expected to throw.
            var printer = Printers.Open(p => p.PrintToSerial = true);
            var day = Data.EndOfDay(Data.Day);
            var report = Data.InvoiceReport(2);
            Action[] dayReports =
            {
                () => printer.PrintDayReport(day, true, null),
                () => printer.PrintDayReportRange(new List<EndOfDayDto> { day }, true, null)
            };
            // Both day-report variants share a message of their own, distinct from the one for the
            // other reports.
            foreach (var job in dayReports)
                Assert.Equal("The end of day report can not be printed on a line printer.", Assert.Throws<NotImplementedException>(job).Message);
            Action[] reports =
            {
                () => printer.PrintStockReport(Data.Stock("x"), null, null, null, null),
                () => printer.PrintStatusReport(new StockStatusPrintDto()),
                () => printer.PrintGenericStatusReport(new GenericStockStatusPrintDto()),
                () => printer.PrintInvoiceReport(report, null, null, null, null, null, null),
                () => printer.PrintInvoiceReportV2(report, null, null, null, null, null, null),
                () => printer.PrintTurnOverReport(new TurnOverSummaryDto(), null, null, null),
                () => printer.PrintCashRegEnd(new CashRegisterEndDto(), true, null)
            };
            foreach (var job in reports)
                Assert.Equal("Line printers are not supported for this report.", Assert.Throws<NotImplementedException>(job).Message);
            // The old day report is checked on a separate graphic printer, where it throws because
            // it is deprecated, not because of the printer type.
            var graphic = Printers.Open();
            var old = Assert.Throws<NotImplementedException>(() => graphic.PrintDayReportOld(day.Diary, day.TurnOver, day.ByPaymentType, day.Invoices, day.Taxes, "Ana", true));
            Assert.Equal("The old end of day report is deprecated on graphic printers.", old.Message);
        }
    }
}
