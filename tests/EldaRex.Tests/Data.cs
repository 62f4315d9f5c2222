/*
 * Builds the sample DTOs that the printer tests hand to the library, with amounts chosen so that
 * printed totals can be checked by hand. Each builder returns new objects on every call, so a test
 * can change what it gets without affecting other tests. The values fit together: Invoices(n)
 * numbers invoices 701 to 700+n, InvoiceReport(n) uses the same numbers for its range, and Fill
 * gathers the pieces into one end-of-day DTO. Day is the fixed moment that most dates are taken
 * from, which keeps printed output repeatable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrinterDTO2;

namespace EldaRex.Tests
{
    /// <summary>What a POS program hands the library: invoices, bills and the figures of a day or a period.</summary>
    internal static class Data
    {
        /// <summary>
        /// Fixed reference time. Other dates are offsets from it, and the day-report tests pass it
        /// to EndOfDay.
        /// </summary>
        internal static readonly DateTime Day = new DateTime(2026, 12, 10, 18, 0, 0);

        /// <summary>
        /// Items total 3.00 + 2.20 = 5.20, which matches Total and the single tax row from Taxes().
        /// The number can be overridden, for example with a delivery-note number.
        /// </summary>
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
                Taxes = Taxes(),
                Total = 5.20m,
                PaymentTypeName = "Cash",
                EOR = "6b4d0c5e-61a3-4f3b-9d2c-5b1b2e7d6a90",
                ZOI = "a7e5f55e1dbb48b799268e1a6d8618a3",
                QR = "012345678901234567890123456789012345678901234567890123456789"
            };
        }

        /// <summary>
        /// One 9.5% row: base 4.75 plus tax 0.45 gives 5.20.
        /// </summary>
        internal static Taxes[] Taxes()
        {
            return new[] { new Taxes { TaxRate = 9.5m, TaxBase = 4.75m, TaxAmount = 0.45m, Total = 5.20m } };
        }

        /// <summary>
        /// The base is always total minus 1 and the tax amount is always 1. For example,
        /// PeriodTaxes(22, 50) gives base 49, tax 1 and total 50.
        /// </summary>
        internal static TaxPeriodSummary PeriodTaxes(decimal rate, decimal total)
        {
            return new TaxPeriodSummary { Taxes = new[] { new Taxes { TaxRate = rate, TaxBase = total - 1, TaxAmount = 1, Total = total } } };
        }

        /// <summary>
        /// A cash-deposit bill for 150.25. The staff name can be overridden, which the character
        /// test uses to pass a name with diacritics.
        /// </summary>
        internal static PrintBill Bill(string staff = "Ana Novak")
        {
            return new PrintBill { Number = "B-2026-17", DateBill = Day, BillTypeID = BillsTypes.CashDeposit, Cash = 150.25m, StaffName = staff };
        }

        /// <summary>
        /// Invoice i (1 to count) gets ID and number 700+i and total 10+i. Invoices(3) therefore
        /// yields 701, 702 and 703 with totals 11, 12 and 13, which sum to 36. A count of 0 gives
        /// an empty list.
        /// </summary>
        internal static List<PosInvSummary> Invoices(int count)
        {
            return Enumerable.Range(1, count).Select(i => new PosInvSummary
            {
                ClientInvoiceID = 700 + i, InvoiceNumber = "2026-" + (700 + i), InvType = 1, Discount = 0.10m, Total = 10m + i
            }).ToList();
        }

        /// <summary>
        /// RegisterAtEnd 345.50 equals RegisterAtStart 100 plus the bill totals 215.50 and 30.
        /// Changes is an empty list rather than null.
        /// </summary>
        internal static BillDiary Diary()
        {
            return new BillDiary
            {
                RegisterAtStart = 100m,
                RegisterAtEnd = 345.50m,
                Bills = new List<BillsSummary>
                {
                    new BillsSummary { Name = "Cash", Quantity = 3, Total = 215.50m, BillType = 1 },
                    new BillsSummary { Name = "Card", Quantity = 2, Total = 30m, BillType = 2 }
                },
                Changes = new List<PaymentTypeChange>()
            };
        }

        /// <summary>
        /// Goods sum to 180.40 and services to 65.10, both on the given day.
        /// </summary>
        internal static TurnOverForDay TurnOver(DateTime day)
        {
            return new TurnOverForDay
            {
                Date = day,
                Turnover = new List<InvoicedSummary>
                {
                    new InvoicedSummary { IsService = false, Quantity = 12, Sum = 180.40m },
                    new InvoicedSummary { IsService = true, Quantity = 3, Sum = 65.10m }
                }
            };
        }

        /// <summary>
        /// Covers the 30 days up to Day. The invoice range ends 701 to 703, matching Invoices(3).
        /// </summary>
        internal static StockSummaryDto Stock(string title)
        {
            return new StockSummaryDto
            {
                Title = title,
                FromDate = Day.AddDays(-30),
                ToDate = Day,
                FromInvoice = "2026-701",
                ToInvoice = "2026-703",
                StockUsages = new List<StockUsage>
                {
                    new StockUsage { Name = "Espresso beans", Quantity = 4, Total = 44.80m },
                    new StockUsage { Name = "Milk", Quantity = 6, Total = 7.20m }
                },
                TotalDiscountOnInv = 1.30m
            };
        }

        internal static EndOfDayDto EndOfDay(DateTime day, string doneBy = "Ana Novak")
        {
            return Fill(new EndOfDayDto(), day, doneBy);
        }

        /// <summary>
        /// Generic, so a subclass of EndOfDayDto is filled and returned as its own type. The DTO is
        /// changed in place and returned.
        /// </summary>
        internal static T Fill<T>(T dto, DateTime day, string doneBy) where T : EndOfDayDto
        {
            dto.DoneByName = doneBy;
            dto.TurnOver = TurnOver(day);
            dto.Diary = Diary();
            // Diary() is called a second time, so ByPaymentType is a separate object from Diary. A
            // test can rename a payment type in one without changing the other.
            dto.ByPaymentType = Diary();
            dto.Invoices = Invoices(3);
            dto.StockSumByType = Stock("Drinks");
            dto.StockSumByPrd = Stock("Products");
            dto.Taxes = new TaxSummary { Taxes = Taxes() };
            // The 76a taxes are an empty array rather than null.
            dto.Taxes76a = new TaxSummary { Taxes = new Taxes[0] };
            return dto;
        }

        /// <summary>
        /// One payment type with two store credits, 25 and 40, totalling 65.
        /// </summary>
        internal static List<StoreCreditSummaryByPaymentDto> StoreCredits()
        {
            return new List<StoreCreditSummaryByPaymentDto>
            {
                new StoreCreditSummaryByPaymentDto
                {
                    PaymentTypeName = "Cash",
                    StoreCredits = new List<StoreCreditSummary> { new StoreCreditSummary { Number = "SC-9", Total = 25m }, new StoreCreditSummary { Number = "SC-10", Total = 40m } }
                }
            };
        }

        /// <summary>
        /// The first staff entry has one per-payment breakdown. The second leaves
        /// StaffSumByPaymentTypes null, and ByItem is empty.
        /// </summary>
        internal static StaffPeriodSummary Staff()
        {
            return new StaffPeriodSummary
            {
                StaffSummaries = new List<StaffSummary>
                {
                    new StaffSummary
                    {
                        StaffDisplayName = "Ana Novak", Total = 120m,
                        StaffSumByPaymentTypes = new List<StaffSumByPaymentType> { new StaffSumByPaymentType { PaymentTypeName = "Card", Total = 20m } }
                    },
                    new StaffSummary { StaffDisplayName = "Marko Kos", Total = 80m }
                },
                ByItem = new List<StaffSummary>()
            };
        }

        internal static List<PaymentTypeSum> ByPayment()
        {
            return new List<PaymentTypeSum>
            {
                new PaymentTypeSum { Name = "Cash", Count = 5, Amount = 150m },
                new PaymentTypeSum { Name = "Card", Count = 2, Amount = 50m }
            };
        }

        /// <summary>
        /// ToInvoice is built the same way as the last number from Invoices(invoices), so
        /// InvoiceReport(2) ends at suffix 702. The single payment-type change refers to invoice
        /// 702, which exists whenever invoices is at least 2.
        /// </summary>
        internal static InvoicesPeriodReport InvoiceReport(int invoices)
        {
            return new InvoicesPeriodReport
            {
                Title = "December",
                FromDate = Day.AddDays(-9),
                ToDate = Day,
                FromInvoice = "2026-701",
                ToInvoice = "2026-" + (700 + invoices),
                Invoices = Invoices(invoices),
                ByPaymentType = ByPayment(),
                Changes = new List<PaymentTypeChange>
                {
                    new PaymentTypeChange
                    {
                        InvoiceNum = "2026-702", TimeOfChange = Day,
                        PayTypeNameAndAmount = new List<Tuple<string, decimal>> { Tuple.Create("Voucher", 12m) }
                    }
                }
            };
        }

        /// <summary>
        /// One payment type carrying the same tax row as Taxes().
        /// </summary>
        internal static List<TaxPeriodByPaymentSummary> TaxesByPayment()
        {
            return new List<TaxPeriodByPaymentSummary> { new TaxPeriodByPaymentSummary { PaymentTypeName = "Transfer", Taxes = Taxes() } };
        }
    }
}
