/*
 * Prints a stock-usage report for a period. It starts with the shared header, a title, the date
 * range and the range of captured invoices. Next come one row per stock item with its total, then
 * the item sum, the invoice discount and the net amount. It ends with three tax summaries and a
 * breakdown of taxes by payment type. The constructor only stores the data objects. Print creates
 * a PrintParams and threads it through the helper calls in a fixed top-to-bottom order. Dispose
 * frees it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    public class StockSumsPrint : IPosPrint
    {
        private readonly List<TaxPeriodByPaymentSummary> _taxesByPayment;
        /// <summary>
        /// _taxSummary is printed under TaxSumHeaderV2, _taxSummary2 under TaxSumHeaderV3 and
        /// _taxSummary76A under Tax76aSumHeader.
        /// </summary>
        private readonly TaxPeriodSummary _taxSummary;
        private readonly TaxPeriodSummary _taxSummary2;
        private readonly TaxPeriodSummary _taxSummary76A;
        private readonly StockSummaryDto _toPrintSummery;
        /// <summary>
        /// Created anew inside Print and released by Dispose; it is null if Print never ran.
        /// </summary>
        private PrintParams _printParams;

        public StockSumsPrint(StockSummaryDto toPrintSummery, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary2,
         TaxPeriodSummary taxSummary76a, List<TaxPeriodByPaymentSummary> taxesByPayment)
        {
            _toPrintSummery = toPrintSummery;
            _taxSummary = taxSummary;
            _taxSummary2 = taxSummary2;
            _taxSummary76A = taxSummary76a;
            _taxesByPayment = taxesByPayment;
        }

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool HasMorePages { get; set; }

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);

                _printParams.YPos += 3;

                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);
                _printParams.YPos += 5;

                #region PrintPeriod

                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.StockSumsTitlePrefix + _toPrintSummery.Title,
               PrintAlign.Left, true);
                _printParams.UseNormalFont();

                PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.FromDate.ToShortDateString() + " - " +
                _toPrintSummery.ToDate.ToShortDateString(),
                PrintAlign.Left, true);

                #endregion

                #region PrintCapturedInvoice

                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CapturedInvoices, PrintAlign.Left, true);
                _printParams.UseNormalFont();

                // On paper wider than the delimiter, the invoice range fits on one line. On
                // narrower paper it is split, with "from -" on one line and "to" on the next.
                if (_printParams.Width > printerSet.SmallBigDelimiter)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                     _toPrintSummery.FromInvoice + " - " + _toPrintSummery.ToInvoice,
                     PrintAlign.Left, true);
                }
                else
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.FromInvoice + " - ",
                     PrintAlign.Left, true);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.ToInvoice, PrintAlign.Left,
                     true);
                }

                _printParams.UseNormalFont();
                #endregion

                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);

                foreach (var stockUsage in _toPrintSummery.StockUsages)
                {
                    // Each row reads as the quantity formatted by DoFormat, the multiplicity
                    // symbol, then the item name. The text is cut to Width minus 30, so the
                    // right-aligned amount has 30 units of room. For example, a width of 280 lets
                    // the text use 250.
                    var text = $"{PosBasics.DoFormat(stockUsage.Quantity)} {Localize.MultiplictySymbol} {stockUsage.Name}"
                        .TruncateText((int)(_printParams.Width - 30), _printParams);
                    // Passing false keeps the row open, so the amount printed next with true lands
                    // on the same row at the right edge.
                    PosPrinterHelpers.PrintTextLine(ref _printParams, text, false);
                    // "C2" formats as currency in the current culture with two decimals.
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, stockUsage.Total.ToString("C2"),
                     PrintAlign.Right, true);
                }

                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);
                var sumText = Localize.SumString.TruncateText((int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, sumText, false);
                // The sum is taken over all item totals, and an empty list gives 0. For example,
                // totals of 10.00 and 5.50 print 15.50 here.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.StockUsages.Sum(x => x.Total).ToString("C2"),
                 PrintAlign.Right, true);

                var discountText = Localize.ReportInvDiscountSum.TruncateText((int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, discountText, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.TotalDiscountOnInv.ToString("C2"),
                 PrintAlign.Right, true);

                var totalText = Localize.ReportSum.TruncateText((int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, totalText, false);
                // The net amount is the same sum minus the invoice discount. With the numbers
                // above and a discount of 1.50, it prints 14.00.
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                 (_toPrintSummery.StockUsages.Sum(x => x.Total) -
                  _toPrintSummery.TotalDiscountOnInv).ToString("C2"),
                 PrintAlign.Right, true);

                _printParams.GoToNextLine();
                // The summaries print in the order V2, then 76a, then V3, which differs from the
                // order of the constructor arguments.
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary, Localize.TaxSumHeaderV2);
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary76A, Localize.Tax76aSumHeader);
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary2, Localize.TaxSumHeaderV3);
                SharedPrints.PrintTaxesInPeriodByPaymentType(ref _printParams, printerSet, _taxesByPayment);
            }
            catch (Exception e)
            {
                // The error is logged with the exception and rethrown unchanged, so the caller
                // still handles the failure.
                Log.Error(e, "Error  Print - StockSumsPrint ");
                throw;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_printParams != null)
                {
                    _printParams.Dispose();
                }
            }
        }

    }
}
