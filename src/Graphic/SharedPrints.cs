/*
 * Holds the report sections shared by the summary prints, each drawn into a PrintParams supplied
 * by the caller at its current position. Every section returns without drawing when its input is
 * null, and most also return when it is empty. A section starts on a new line with a heading in
 * the invoice-number font, then draws rows in the normal font, usually between rules, ending with
 * a sum where one applies. Tax sections hand their rows to PosBasics.PrintTaxes, choosing the wide
 * layout when the print width exceeds SmallBigDelimiter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EldaRex.Graphic.helpers;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    internal static class SharedPrints
    {
        internal static void PrintInvoices(PrintParams pParams, List<PosInvSummary> invoices)
        {
            // A null or empty list prints nothing, which also keeps First and Last below from
            // throwing.
            if (invoices == null || !invoices.Any()) return;
            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            // Rows are sorted by ClientInvoiceID, and the From/To lines show the InvoiceNumber of
            // the first and last invoice in that order.
            var invoiceList = invoices.OrderBy(x => x.ClientInvoiceID).ToList();

            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.InvoicesIncuded, PrintAlign.Left, true);
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.From + invoiceList.First().InvoiceNumber, PrintAlign.Left, true);
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.To + invoiceList.Last().InvoiceNumber, PrintAlign.Left, true);
            pParams.YPos += 3;

            decimal total = 0;
            // The width is split into thirds, and columns are drawn right-to-left from the 2/3 and
            // 3/3 marks; with a width of 300 the discount column sits at 200 and the total at 300.
            var charWidth = pParams.Width / 3;
            // When every invoice has type 0 or 1, the type column and legend are left out; a
            // single type 2, 3 or 4 switches to the four-column layout.
            var fewTypes = invoices.All(x => x.InvType == 1 || x.InvType == 0);
            Dictionary<int, string> invTypeShort = null;

            if (fewTypes)
            {
                PosPrinterHelpers.PrintTextLine(ref pParams, Localize.InvoiceNum, false);
                pParams.XPos = charWidth * 2;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Discount, false);
                pParams.XPos = charWidth * 3;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Total, false);
                pParams.XPos = 0;
                pParams.GoToNextLine();
                pParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref pParams);
                pParams.YPos += 2;
                pParams.UseNormalFont();

                foreach (var invoice in invoiceList)
                {
                    PosPrinterHelpers.PrintTextLine(ref pParams, invoice.ClientInvoiceID.ToString(), false);
                    pParams.XPos = charWidth * 2;
                    PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, invoice.Discount.ToString("N2"), false);
                    pParams.XPos = charWidth * 3;
                    PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, invoice.Total.ToString("N2"), false);
                    pParams.XPos = 0;
                    pParams.GoToNextLine();
                    // Only Total is accumulated; discounts are shown per row but not summed.
                    total += invoice.Total;
                }
            }
            else
            {
                // Maps types 1 to 4 to short labels for the "T" column; type 0 has no entry and
                // prints an empty cell.
                invTypeShort = new Dictionary<int, string>();
                invTypeShort.Add(1, Localize.InvType1Short);
                invTypeShort.Add(2, Localize.InvType2Short);
                invTypeShort.Add(3, Localize.InvType3Short);
                invTypeShort.Add(4, Localize.InvType4Short);

                PosPrinterHelpers.PrintTextLine(ref pParams, Localize.InvoiceNum, false);
                // Adds a type column ending at the first third, which shifts nothing else because
                // discount and total keep their positions.
                pParams.XPos = charWidth;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, "T", false);
                pParams.XPos = charWidth * 2;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Discount, false);
                pParams.XPos = charWidth * 3;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Total, false);
                pParams.XPos = 0;
                pParams.GoToNextLine();
                pParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref pParams);
                pParams.YPos += 2;
                pParams.UseNormalFont();

                foreach (var invoice in invoiceList)
                {
                    PosPrinterHelpers.PrintTextLine(ref pParams, invoice.ClientInvoiceID.ToString(), false);
                    pParams.XPos = charWidth;
                    PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams,
                        invTypeShort.ContainsKey(invoice.InvType) ? invTypeShort[invoice.InvType] : string.Empty, false);
                    pParams.XPos = charWidth * 2;
                    PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, invoice.Discount.ToString("N2"), false);
                    pParams.XPos = charWidth * 3;
                    PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, invoice.Total.ToString("N2"), false);
                    pParams.XPos = 0;
                    pParams.GoToNextLine();
                    total += invoice.Total;
                }
            }

            // The sum row prints the label left and the currency-formatted total right, then moves
            // to the next line explicitly.
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.Total, PrintAlign.Left, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, total.ToString("C2"), PrintAlign.Right, false);
            pParams.GoToNextLine();
            pParams.YPos += 3;

            pParams.UseNormalFont();


            // The legend lists each distinct invoice type once, in the order it first appears in
            // the sorted list, and only for types whose short label is non-blank.
            if (!fewTypes)
            {
                if (!invTypeShort.Any()) throw new Exception("invTypeShort empty");


                PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.InvTypeLegendHead, PrintAlign.Left, true);

                var invTypeLegend = new Dictionary<int, string>();
                invTypeLegend.Add(1, Localize.InvType1Legend);
                invTypeLegend.Add(2, Localize.InvType2Legend);
                invTypeLegend.Add(3, Localize.InvType3Legend);
                invTypeLegend.Add(4, Localize.InvType4Legend);
                var types = invoiceList.Select(x => x.InvType).Distinct();
                foreach (var type in types.ToList())
                {
                    if (invTypeShort.ContainsKey(type) && !string.IsNullOrWhiteSpace(invTypeShort[type]))
                        PosPrinterHelpers.PrintTextAlign(ref pParams,
                            invTypeShort[type] + " = " + (invTypeLegend.ContainsKey(type) ? invTypeLegend[type] : "error"),
                            PrintAlign.Left, true);
                }

                pParams.YPos += 3;
            }
        }

        /// <summary>
        /// Prints the 76a tax block: a centred heading, an optional second heading line, then the
        /// tax rows in the layout chosen by print width.
        /// </summary>
        internal static void PrintTax76aSummary(PrintParams pParams, PosPrinterSettings printerSet, ITaxesList taxes76a)
        {
            if (taxes76a == null) return;
            if (!taxes76a.Taxes.Any()) return;

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.Tax76aSumHeader, PrintAlign.Center, true);
            // The second heading line is printed only when its localized text is non-empty.
            if (!string.IsNullOrEmpty(Localize.Tax76aSumHeaderLine2))
            {
                PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.Tax76aSumHeaderLine2, PrintAlign.Center, true);
            }

            pParams.UseNormalFont();
            pParams.YPos += 3;

            PosBasics.PrintTaxes(ref pParams, taxes76a.Taxes, false,
                printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, false);
        }

        /// <summary>
        /// Prints sold store credits grouped by payment type: each group's name, then one row per
        /// credit with its number left and amount right, then a grand total over all groups.
        /// </summary>
        internal static void PrintStoreCredits(PrintParams pParams,
            List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            if (storeCredits == null) return;
            if (!storeCredits.Any()) return;

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.CashRegisterEndSoldStoreCredit, PrintAlign.Center, true);
            pParams.UseNormalFont();

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            foreach (var storeCreditByPayment in storeCredits)
            {
                PosPrinterHelpers.PrintTextAlign(ref pParams, storeCreditByPayment.PaymentTypeName, PrintAlign.Left, true);
                foreach (var storeCredit in storeCreditByPayment.StoreCredits)
                {
                    PosPrinterHelpers.PrintTextAlign(ref pParams, storeCredit.Number, PrintAlign.Left, false);
                    PosPrinterHelpers.PrintTextAlign(ref pParams, storeCredit.Total.ToString("C2"), PrintAlign.Right, true);
                }
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            // The grand total adds every credit in every group, so it equals the sum of all the
            // amounts printed above.
            var textTitle = TextTruncator.TruncateText(Localize.ReportSum, (int)(pParams.Width - 30), pParams);
            PosPrinterHelpers.PrintTextLine(ref pParams, textTitle, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams,
                storeCredits.Sum(x => x.StoreCredits.Sum(c => c.Total)).ToString("C2"), PrintAlign.Right, true);
        }

        /// <summary>
        /// Returns without drawing on a null list, null Taxes or an empty Taxes; customHeader, when
        /// given, replaces the localized heading.
        /// </summary>
        internal static void PrintTaxSummary(PrintParams pParams, PosPrinterSettings printerSet, ITaxesList taxes, string customHeader = null)
        {
            if (taxes == null) return;
            if (taxes.Taxes == null) return;
            if (!taxes.Taxes.Any()) return;

            var header = customHeader ?? Localize.TaxSumHeader;

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, header, PrintAlign.Left, true);
            pParams.UseNormalFont();
            pParams.YPos += 3;

            PosBasics.PrintTaxes(ref pParams, taxes.Taxes, false,
                printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, false);
            pParams.YPos += 3;
        }

        /// <summary>
        /// Prints product stock usage. A null DTO or null StockUsages prints nothing, but an empty
        /// list still prints the heading, rules and a zero sum.
        /// </summary>
        internal static void PrintStockByPrds(PrintParams pParams, StockSummaryDto stockSumByPrd)
        {
            if (stockSumByPrd == null) return;
            if (stockSumByPrd.StockUsages == null) return;

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.StockSumsTitlePrefix + stockSumByPrd.Title, PrintAlign.Left, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;

            PosPrinterHelpers.DrawLine(ref pParams);
            foreach (var stockSumDto in stockSumByPrd.StockUsages)
            {
                // Each row reads formatted quantity, the multiplicity symbol and the name, cut to
                // the width less 30, with the money total right-aligned after it.
                var text = TextTruncator.TruncateText(
                    PosBasics.DoFormat(stockSumDto.Quantity) + " " + Localize.MultiplictySymbol + " " + stockSumDto.Name,
                    (int)(pParams.Width - 30), pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, text, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, stockSumDto.Total.ToString("C2"), PrintAlign.Right, true);
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);

            var textTitle = TextTruncator.TruncateText(Localize.ReportSum, (int)(pParams.Width - 30), pParams);
            PosPrinterHelpers.PrintTextLine(ref pParams, textTitle, false);
            // The sum adds the Total of each printed row.
            PosPrinterHelpers.PrintTextAlign(ref pParams,
                stockSumByPrd.StockUsages.Sum(x => x.Total).ToString("C2"), PrintAlign.Right, true);
        }

        /// <summary>
        /// Same layout and rules as PrintStockByPrds, fed by the by-type stock summary.
        /// </summary>
        internal static void PrintStockByType(PrintParams pParams, StockSummaryDto stockSumByType)
        {
            if (stockSumByType == null) return;
            if (stockSumByType.StockUsages == null) return;

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.StockSumsTitlePrefix + stockSumByType.Title, PrintAlign.Left, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;

            PosPrinterHelpers.DrawLine(ref pParams);
            foreach (var stockSumDto in stockSumByType.StockUsages)
            {
                var text = TextTruncator.TruncateText(
                    PosBasics.DoFormat(stockSumDto.Quantity) + " " + Localize.MultiplictySymbol + " " + stockSumDto.Name,
                    (int)(pParams.Width - 30), pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, text, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, stockSumDto.Total.ToString("C2"), PrintAlign.Right, true);
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);

            var textTitle = TextTruncator.TruncateText(Localize.ReportSum, (int)(pParams.Width - 30), pParams);
            PosPrinterHelpers.PrintTextLine(ref pParams, textTitle, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams,
                stockSumByType.StockUsages.Sum(x => x.Total).ToString("C2"), PrintAlign.Right, true);
        }

        /// <summary>
        /// Prints tax totals per payment type under one heading; a null or empty list prints
        /// nothing, heading included. Unlike the other sections it takes PrintParams by ref.
        /// </summary>
        internal static void PrintTaxesInPeriodByPaymentType(
            ref PrintParams printParams, PosPrinterSettings printerSet,
            List<TaxPeriodByPaymentSummary> taxesByPayment)
        {
            if (taxesByPayment != null && taxesByPayment.Any())
            {
                printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref printParams, Localize.TaxesByPaymentType, PrintAlign.Left, true);
                printParams.UseNormalFont();

                // This call has no tax rows and passes its first and last flags as true; the
                // per-payment calls below pass both as false.
                PosBasics.PrintTaxes(ref printParams, new Taxes[0], true,
                    printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, true);

                // Each payment type gets its name in the invoice-number font, 3 units of space,
                // then its own tax rows.
                foreach (var taxInPeriodByPaymentType in taxesByPayment)
                {
                    printParams.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref printParams, taxInPeriodByPaymentType.PaymentTypeName, PrintAlign.Left, true);
                    printParams.UseNormalFont();
                    printParams.YPos += 3;
                    PosBasics.PrintTaxes(ref printParams, taxInPeriodByPaymentType.Taxes,
                        false, printerSet.PrintWidth > printerSet.SmallBigDelimiter, false, false);
                }
            }
        }
    }
}
