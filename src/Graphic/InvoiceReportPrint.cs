/*
 * Draws a period invoice report onto a Graphics surface in one pass. Print builds a PrintParams
 * from the printer settings and passes it through the PosBasics, PosPrinterHelpers and
 * SharedPrints helpers, which write text and rules and move its vertical cursor YPos; small fixed
 * gaps are added between sections. The sections come in a set order: header, title and dates,
 * invoice number range, invoice list, three tax summaries, taxes by payment type, an optional
 * staff summary, payment-type sums, payment-type changes and store credits. Any exception is
 * logged and rethrown, and Dispose releases the PrintParams that Print created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    public class InvoiceReportPrint : IPosPrint
    {

        private readonly InvoicesPeriodReport _invoicesPeriodReport;
        private readonly StaffPeriodSummary _staffPeriodSummary;
        private readonly List<TaxPeriodByPaymentSummary> _taxesByPayment;
        private readonly List<StoreCreditSummaryByPaymentDto> _storeCredits;
        private readonly TaxPeriodSummary _taxSummary;
        private readonly TaxPeriodSummary _taxSummary2;
        private readonly TaxPeriodSummary _taxSummary76A;
        /// <summary>
        /// Created in Print and shared as the drawing cursor by every helper call. It is null until
        /// Print first runs, which Dispose(bool) checks for.
        /// </summary>
        PrintParams _printParams;
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public InvoiceReportPrint(InvoicesPeriodReport invoicesPeriodReport, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary2, TaxPeriodSummary taxSummary76a, StaffPeriodSummary staffPeriodSummary, List<TaxPeriodByPaymentSummary> taxesByPayment, List<StoreCreditSummaryByPaymentDto> storeCredits)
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
        /// Standard dispose pattern: Dispose(true) releases the PrintParams. SuppressFinalize has
        /// an effect only if a derived class adds a finalizer.
        /// </summary>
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
                // A new PrintParams is built on each call, sized to the configured PrintWidth, so
                // a repeated Print does not continue from an earlier call's cursor.
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParams.YPos += 3;

                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);
                _printParams.YPos += 5;

                // The font is a setting on the shared PrintParams. Each heading in the larger font
                // is therefore followed by UseNormalFont, which puts the following lines back in
                // the normal font.
                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.StockSumsTitlePrefix + _invoicesPeriodReport.Title, PrintAlign.Left, true) ;
                _printParams.UseNormalFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    _invoicesPeriodReport.FromDate.ToShortDateString() + " - " + _invoicesPeriodReport.ToDate.ToShortDateString(), PrintAlign.Left, true);

                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CapturedInvoices, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                // On wide paper (Width above SmallBigDelimiter) the invoice range fits on one line
                // as "from - to". On narrow paper it is split, with "from -" on one line and "to"
                // on the next.
                if (_printParams.Width > printerSet.SmallBigDelimiter)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                        _invoicesPeriodReport.FromInvoice + " - " + _invoicesPeriodReport.ToInvoice, PrintAlign.Left, true);
                }
                else
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _invoicesPeriodReport.FromInvoice + " - ", PrintAlign.Left, true);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _invoicesPeriodReport.ToInvoice, PrintAlign.Left, true);
                }

                _printParams.UseNormalFont();

                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);

                // SharedPrints gets _printParams without ref, unlike the PosBasics and
                // PosPrinterHelpers calls. GoToNextLine then moves on before the tax sections.
                SharedPrints.PrintInvoices(_printParams, _invoicesPeriodReport.Invoices);

                _printParams.GoToNextLine();

                // The constructor takes the second summary before the 76A one, but they print in
                // this order: the first summary, then 76A, then the second. Each has its own
                // localized header and a 3-unit gap after it.
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary, Localize.TaxSumHeaderV2);
                _printParams.YPos += 3;
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary76A, Localize.Tax76aSumHeader);
                _printParams.YPos += 3;
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary2, Localize.TaxSumHeaderV3);

                _printParams.YPos += 3;
               
                SharedPrints.PrintTaxesInPeriodByPaymentType(ref _printParams, printerSet, _taxesByPayment);
                _printParams.YPos += 3;
                // The staff summary is the only section this method skips when its data is null.
                // The other sections are passed on as given.
                if (_staffPeriodSummary != null)
                {
                    PosBasics.PrintStaffSummery(ref _printParams, _staffPeriodSummary);
                }
                PosBasics.PrintSummeryByPaymentTypes(ref _printParams, _invoicesPeriodReport.ByPaymentType);

                PosBasics.PrintPaymentTypesChanges(ref _printParams, _invoicesPeriodReport.Changes);

                SharedPrints.PrintStoreCredits(_printParams, _storeCredits);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error  Print - InvoiceReportPrint ");
                throw;
            }
        }

        private void PrintStocks(StockSummaryDto stockSummary)
        {
            _printParams.GoToNextLine();
            _printParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.StockSumsTitlePrefix + stockSummary.Title, PrintAlign.Left, true);
            _printParams.UseNormalFont();

            _printParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref _printParams);

            foreach (var summary in stockSummary.StockUsages)
            {
                var l = TextTruncator.TruncateText(
                    PosBasics.DoFormat(summary.Quantity) + " " + Localize.MultiplictySymbol + " " + summary.Name,
                    (int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, l, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, summary.Total.ToString("C2"), PrintAlign.Right);
            }
        }


        /// <summary>
        /// Only managed disposal happens here. With disposing false, or before any Print, nothing
        /// is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _printParams != null)
            {
                _printParams.Dispose();
            }
        }
    }
}
