/*
 * Builds one sample taxed invoice with two line items and hands it to a printer object set up from
 * two settings files. The boolean that PrintInvoice returns drives both the console message and
 * the exit code.
 */
using System;
using System.Collections.Generic;
using EldaRex;
using PrinterDTO2;

namespace PrintInvoiceExample
{
    // A POS program's part: settings files for the printer, one invoice, one call.
    internal static class Program
    {
        private static int Main()
        {
            var printer = new FentetorPrinter("pos.json", "serial.json");
            // Every amount here is typed by hand, so they must stay consistent when items change:
            // 2 × 1.50 = 3.00, 3.00 + 2.20 = 5.20 for Total, and the one 9.5 rate row splits 5.20
            // into base 4.75 and tax 0.45 (4.75 × 0.095 = 0.45125, kept to two places).
            var invoice = new ETaxInvoice
            {
                Number = "2026-POS1-000042",
                InvDate = DateTime.Now,
                StaffName = "Ana Novak",
                Location = "POS1",
                Items = new List<PrintInvoiceItem>
                {
                    new PrintInvoiceItem { ProductName = "Espresso", Quantity = 2, Unit = "pcs", Price = 1.50m, PriceSum = 3.00m, Ddv = 9.5m },
                    new PrintInvoiceItem { ProductName = "Croissant", Quantity = 1, Unit = "pcs", Price = 2.20m, PriceSum = 2.20m, Ddv = 9.5m }
                },
                Taxed = true,
                Taxes = new[] { new Taxes { TaxRate = 9.5m, TaxBase = 4.75m, TaxAmount = 0.45m, Total = 5.20m } },
                Total = 5.20m,
                PaymentTypeName = "Cash",
                EOR = "6b4d0c5e-61a3-4f3b-9d2c-5b1b2e7d6a90",
                ZOI = "a7e5f55e1dbb48b799268e1a6d8618a3",
                QR = "0123456789012345678901234567890123456789012345678901234567890"
            };
            var printed = printer.PrintInvoice(invoice, multiLine: false, printQuantities: true, twoLineCode: false);
            Console.WriteLine(printed
                ? "Invoice " + invoice.Number + " printed to PosPrinter: see /var/spool/eldarex/PosPrinter/"
                : "The printer did not take the invoice.");
            // 0 means printed and 1 means not, so a calling script can test the result.
            return printed ? 0 : 1;
        }
    }
}
