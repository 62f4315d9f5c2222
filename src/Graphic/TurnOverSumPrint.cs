/*
 * Lays out a turnover summary receipt on a Graphics surface in one top-to-bottom pass. Print
 * creates a PrintParams cursor that every helper call shares and moves forward, so the order of
 * the calls is the order of the sections on paper. That order is shop header, optional title,
 * report period, invoice range, grand total, the two tax summaries, staff totals and totals by
 * payment type. Dispose releases the cursor and the fonts it created.
 */
using System;
using System.Drawing;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    public class TurnOverSumPrint : IPosPrint
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Summaries passed in by the caller and only read during Print. The staff summary may be
        /// null, in which case its section is skipped.
        /// </summary>
        readonly StaffPeriodSummary _staffPeriodSummary;
        readonly TaxPeriodSummary _taxSummary;
        readonly TaxPeriodSummary _taxSummary76A;
        readonly TurnOverSummaryDto _toPrintSummery;
        /// <summary>
        /// Created anew by each Print call. It holds the drawing position and the fonts, and
        /// Dispose releases it.
        /// </summary>
        private PrintParams _printParams;

        public TurnOverSumPrint(TurnOverSummaryDto toPrintSummery, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary76a, StaffPeriodSummary staffPeriodSummary)
        {
            _toPrintSummery = toPrintSummery;
            _taxSummary = taxSummary;
            _taxSummary76A = taxSummary76a;
            _staffPeriodSummary = staffPeriodSummary;
        }
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        public bool HasMorePages { get; set; }


        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                // The cursor starts at x 0 and y 5 and spans the printer's configured print width.
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParams.YPos += 3;
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);
                // space between header and the report period
                _printParams.YPos += 5;
                if (!string.IsNullOrEmpty(_toPrintSummery.Title))
                {
                    _printParams.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.Title, PrintAlign.Left, true);
                    _printParams.UseNormalFont();
                }
                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ReportPeriodHeader, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    _toPrintSummery.FromDate.ToShortDateString() + " - " + _toPrintSummery.ToDate.ToShortDateString(),
                    PrintAlign.Left, true);
                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CapturedInvoices, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                // On paper wider than the configured delimiter the invoice range fits on one line.
                // On narrower paper the start number with its dash and the end number take a line
                // each.
                if (_printParams.Width > printerSet.SmallBigDelimiter)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                        _toPrintSummery.FromInvoice + " - " + _toPrintSummery.ToInvoice,
                        PrintAlign.Left, true);
                }
                else
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                        _toPrintSummery.FromInvoice + " - ",
                        PrintAlign.Left, true);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams,
                        _toPrintSummery.ToInvoice,
                        PrintAlign.Left, true);
                }
                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);

                // The label is cut to the width minus 30 so the currency total, right-aligned on
                // the same line by the next call, does not overlap it. PrintTextLine without
                // newline keeps the cursor on this line.
                var line1 = TextTruncator.TruncateText(Localize.ReportSum, (int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, line1, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.Total.ToString("C2"), PrintAlign.Right,
                    true);


                // Leaves an empty line before the tax tables.
                _printParams.GoToNextLine();

                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary);
                // The second tax summary is printed under its own heading. Both calls draw on the
                // same cursor, one after the other.
                SharedPrints.PrintTaxSummary(_printParams, printerSet, _taxSummary76A, Localize.Tax76aSumHeader);

                #region PrintStaffSum

                if (_staffPeriodSummary != null)
                {
                    PosBasics.PrintStaffSummery(ref _printParams, _staffPeriodSummary);
                }
                #endregion

                PosBasics.PrintSummeryByPaymentTypes(ref _printParams, _toPrintSummery.ByPaymentType);
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown unchanged, so the caller still sees the
                // exception.
                Log.Error(ex, "Error  Print - TurnOverSumPrint ");
                throw;
            }
        }


        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases anything; when called with false nothing is freed.
            if (disposing)
                if (_printParams != null)
                    _printParams.Dispose();
        }
    }
}
