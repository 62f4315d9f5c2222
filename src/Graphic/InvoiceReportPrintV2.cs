/*
 * Draws a period invoice report that can span several pages, with Print called once per page.
 * HasMorePages, SkipHead, SkipLoop and _loopSkip let Print resume where it stopped. The first call
 * draws the header and the invoice table; when Printer reports the cursor has run off the page,
 * PrintInvoices records progress, sets SkipHead, and Print returns with HasMorePages still true.
 * Later calls skip the header and continue the table. If the table ends on a continuation page,
 * SkipLoop is set and the tax, staff, payment and store-credit summaries go on one more page,
 * after which HasMorePages becomes false.
 */
using System.Collections.Generic;
using System.Linq;
using PrinterDTO2;
using NLog;
using PrinterDTO2.Settings;
using EldaRex.Graphic.helpers;
using System.Drawing;
using System;

namespace EldaRex.Graphic
{
    public class InvoiceReportPrintV2 : IPosPrint
    {
        /// <summary>
        /// Counts the invoices already printed, in ClientInvoiceID order, across calls. It is used
        /// to skip those rows and to pre-sum their totals.
        /// </summary>
        private int _loopSkip;
        private PrintParams _printParams;
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly InvoicesPeriodReport _invoicesPeriodReport;
        private readonly StaffPeriodSummary _staffPeriodSummary;
        private readonly List<TaxPeriodByPaymentSummary> _taxesByPayment;
        private readonly List<StoreCreditSummaryByPaymentDto> _storeCredits;
        private readonly TaxPeriodSummary _taxSummary;
        private readonly TaxPeriodSummary _taxSummary2;
        private readonly TaxPeriodSummary _taxSummary76A;

        public InvoiceReportPrintV2(InvoicesPeriodReport invoicesPeriodReport, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary2, TaxPeriodSummary taxSummary76a, StaffPeriodSummary staffPeriodSummary, List<TaxPeriodByPaymentSummary> taxesByPayment, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            _invoicesPeriodReport = invoicesPeriodReport;
            _taxSummary = taxSummary;
            _taxSummary2 = taxSummary2;
            _taxSummary76A = taxSummary76a;
            _taxesByPayment = taxesByPayment;
            _storeCredits = storeCredits;
            _staffPeriodSummary = staffPeriodSummary;
        }

        /// <summary>
        /// SkipHead is set by PrintInvoices when a page overflows. SkipLoop is set once the table
        /// finishes on a continuation page.
        /// </summary>
        public bool SkipHead { get; set; } = false;
        public bool SkipLoop { get; set; } = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool HasMorePages { get; set; }
        /// <summary>
        /// Used by PrintInvoices to test for page overflow, so it must be assigned before printing
        /// a non-empty invoice list. Dispose also disposes it.
        /// </summary>
        public GraphicPrinter Printer { get; set; }
        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                // Each call disposes the previous call's cursor and builds a new one for the
                // Graphics passed in, starting again at the top.
                _printParams?.Dispose();
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                // Set to true up front; only reaching the end of the summaries clears it. Every
                // early return therefore asks for another page.
                HasMorePages = true;
                if (!SkipHead)
                {
                    _printParams.YPos += 3;
                    PosBasics.PrintHeader(printerSet, ref _printParams, boldSmallLines: printerSet.BoldLines,
                        lineAfterHeader: printerSet.LineAfterHeader);
                    _printParams.YPos += 5;
                    _printParams.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                        Localize.StockSumsTitlePrefix + _invoicesPeriodReport.Title, PrintAlign.Left, true);
                    _printParams.UseNormalFont();
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                        _invoicesPeriodReport.FromDate.ToShortDateString() + " - " +
                        _invoicesPeriodReport.ToDate.ToShortDateString(), PrintAlign.Left, true);
                    _printParams.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CapturedInvoices, PrintAlign.Left, true);
                    _printParams.UseNormalFont();
                    if (_printParams.Width > printerSet.SmallBigDelimiter)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams,
                            _invoicesPeriodReport.FromInvoice + " - " + _invoicesPeriodReport.ToInvoice, PrintAlign.Left, true);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams,
                            _invoicesPeriodReport.FromInvoice + " - ", PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams,
                            _invoicesPeriodReport.ToInvoice, PrintAlign.Left, true);
                    }
                    _printParams.UseNormalFont();
                    _printParams.YPos += 2;
                    PosPrinterHelpers.DrawLine(ref _printParams);
                }

                // When the table overflows, return and let the next call continue from _loopSkip.
                if (!SkipLoop)
                    if (!PrintInvoices(_printParams, _invoicesPeriodReport))
                        return;

                // Example: invoices fill page 1 and the rest finish on page 2. That second call
                // sets SkipLoop and returns, and the third call skips both the header and the
                // table and prints only the summaries.
                if (SkipHead && !SkipLoop)
                {
                    SkipLoop = true;
                    return;
                }
                // When the table finishes on the first page, the summaries follow on that same
                // page.
                _printParams.GoToNextLine();
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary, Localize.TaxSumHeaderV2);
                _printParams.YPos += 3;
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary76A, Localize.Tax76aSumHeader);
                _printParams.YPos += 3;
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary2, Localize.TaxSumHeaderV3);
                _printParams.YPos += 3;
                SharedPrints.PrintTaxesInPeriodByPaymentType(ref _printParams, printerSet, _taxesByPayment);
                _printParams.YPos += 3;
                if (_staffPeriodSummary != null)
                    PosBasics.PrintStaffSummery(ref _printParams, _staffPeriodSummary);

                PosBasics.PrintSummeryByPaymentTypes(ref _printParams, _invoicesPeriodReport.ByPaymentType);
                PosBasics.PrintPaymentTypesChanges(ref _printParams, _invoicesPeriodReport.Changes);
                SharedPrints.PrintStoreCredits(_printParams, _storeCredits);
                HasMorePages = false;
            }
            catch (Exception e)
            {
                // Logs and rethrows. The paging fields keep whatever values they had at the
                // failure.
                Log.Error(e, "Error  Print - InvoiceReportPrintV2 ");
                throw;
            }
        }

        /// <summary>
        /// Returns true when the table is complete or there are no invoices, and false when the
        /// page ran out mid-table.
        /// </summary>
        private bool PrintInvoices(PrintParams pParams, InvoicesPeriodReport invoicesPeriodReport)
        {
            if (invoicesPeriodReport.Invoices == null || !invoicesPeriodReport.Invoices.Any())
            {
                return true;
            }

            decimal sum = 0;
            // Sorting is repeated on each call so that Skip(_loopSkip) lines up with earlier
            // pages. This requires the Invoices list to stay the same between calls.
            var inv = invoicesPeriodReport.Invoices.OrderBy(x => x.ClientInvoiceID).ToList();

            // Column headings are drawn only before the first invoice, not on continuation pages.
            if (_loopSkip == 0)
            {
                pParams.UseInvoiceNumFont();
                pParams.YPos += 3;
                PosPrinterHelpers.PrintTextLine(ref pParams, Localize.InvoiceNum, false);
                // Discount is right-aligned ending at two thirds of the width and Total at the
                // full width. With a width of 300 these end at 200 and 300.
                pParams.XPos = pParams.Width / 3 * 2;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Discount, false);
                pParams.XPos = pParams.Width / 3 * 3;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Total, false);
                pParams.XPos = 0;
                pParams.GoToNextLine();
                pParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref pParams);
                pParams.YPos += 2;
                pParams.UseNormalFont();
            }
            else
            {
                // On a continuation page the running sum starts from the rows already printed.
                // With _loopSkip 40 it starts at the totals of the first 40 invoices, so the final
                // Total covers every invoice.
                sum = inv.Take(_loopSkip).Sum(x => x.Total);
            }

            foreach (var line in inv.Skip(_loopSkip))
            {
                PosPrinterHelpers.PrintTextLine(ref pParams, line.ClientInvoiceID.ToString(), false);
                pParams.XPos = pParams.Width / 3 * 2;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, line.Discount.ToString("N2"), false);
                pParams.XPos = pParams.Width / 3 * 3;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, line.Total.ToString("N2"), false);
                pParams.XPos = 0;
                pParams.GoToNextLine();
                sum += line.Total;
                // The counter moves on before the overflow check, so the row just drawn is not
                // repeated on the next page.
                _loopSkip += 1;
                if (Printer.IsOutOfInPage(pParams.YPos))
                {
                    SkipHead = true;
                    return false;
                }
            }

            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.Total, PrintAlign.Left, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, sum.ToString("C2"), PrintAlign.Right, false);
            pParams.GoToNextLine();
            pParams.YPos += 3;
            pParams.UseNormalFont();
            return true;
        }

        /// <summary>
        /// Prints a stock summary title and then one row per usage: quantity, the multiplicity
        /// symbol and the name, truncated to leave room for the right-aligned currency total.
        /// </summary>
        private void PrintStocks(StockSummaryDto stockSummary)
        {
            _printParams.GoToNextLine();
            _printParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref _printParams,
                Localize.StockSumsTitlePrefix + stockSummary.Title, PrintAlign.Left, true);
            _printParams.UseNormalFont();
            _printParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref _printParams);

            foreach (var line in stockSummary.StockUsages)
            {
                var name = TextTruncator.TruncateText((PosBasics.DoFormat(line.Quantity) + " " + Localize.MultiplictySymbol + " " + line.Name),
                    (int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, name, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, line.Total.ToString("C2"), PrintAlign.Right, true);
            }
        }

        /// <summary>
        /// Disposes the cursor and the assigned Printer only when called with disposing true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_printParams != null) _printParams.Dispose();
                Printer?.Dispose();
            }
        }
    }
}
