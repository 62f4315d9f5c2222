using System;
using System.Collections.Generic;
using PrinterDTO2;
using Xunit;

namespace EldaRex.Tests
{
    public class InvoiceTests
    {
        internal static ETaxInvoice Invoice(string number = "2026-POS1-000042")
        {
            return new ETaxInvoice
            {
                Number = number,
                InvDate = new DateTime(2026, 12, 10, 9, 30, 0),
                StaffName = "Ana Novak",
                Location = "POS1",
                Items = new List<PrintInvoiceItem>
                {
                    new PrintInvoiceItem { ProductNumber = "P-100", ProductName = "Espresso", Quantity = 2, Unit = "pcs", Price = 1.50m, PriceSum = 3.00m, Ddv = 9.5m },
                    new PrintInvoiceItem { ProductNumber = "P-200", ProductName = "Croissant", Quantity = 1, Unit = "pcs", Price = 2.20m, PriceSum = 2.20m, Ddv = 9.5m }
                },
                Taxed = true,
                Taxes = new[] { new Taxes { TaxRate = 9.5m, TaxBase = 4.75m, TaxAmount = 0.45m, Total = 5.20m } },
                Total = 5.20m,
                PaymentTypeName = "Cash",
                EOR = "6b4d0c5e-61a3-4f3b-9d2c-5b1b2e7d6a90",
                ZOI = "a7e5f55e1dbb48b799268e1a6d8618a3",
                QR = "012345678901234567890123456789012345678901234567890123456789"
            };
        }

        [Fact]
        public void PrintInvoice_prints_the_fiscal_invoice_on_the_receipt_printer()
        {
            var printer = Printers.Open();
            var text = Printers.Pdf(() => printer.PrintInvoice(Invoice(), false, true, false));
            Assert.Contains("Invoice number: 2026-POS1-000042", text);
            Assert.Contains("Espresso", text);
            Assert.Contains("Croissant", text);
            Assert.Contains("3.00", text);
            Assert.Contains("Total to pay", text);
            Assert.Contains("5.20", text);
            Assert.Contains("VAT rate", text);
            Assert.Contains("Payment type: Cash", text);
            Assert.Contains("ZOI: a7e5f55e1dbb48b799268e1a6d8618a3", text);
        }
    }
}
