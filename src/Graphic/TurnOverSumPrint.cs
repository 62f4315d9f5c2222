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
        readonly StaffPeriodSummary _staffPeriodSummary;
        readonly TaxPeriodSummary _taxSummary;
        readonly TaxPeriodSummary _taxSummary76A;
        readonly TurnOverSummaryDto _toPrintSummery;
        private PrintParams _printParms;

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
                _printParms = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParms.YPos += 3;
                PosBasics.PrintHeader(printerSet, ref _printParms, printerSet.BoldLines, printerSet.LineAfterHeader);
                // space between header and the report period
                _printParms.YPos += 5;
                if (!string.IsNullOrEmpty(_toPrintSummery.Title))
                {
                    _printParms.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref _printParms, _toPrintSummery.Title, PrintAlign.Left, true);
                    _printParms.UseNormalFont();
                }
                _printParms.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.ReportPeriodHeader, PrintAlign.Left, true);
                _printParms.UseNormalFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParms,
                    _toPrintSummery.FromDate.ToShortDateString() + " - " + _toPrintSummery.ToDate.ToShortDateString(),
                    PrintAlign.Left, true);
                _printParms.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.CapturedInvoices, PrintAlign.Left, true);
                _printParms.UseNormalFont();
                if (_printParms.Width > printerSet.SmallBigDelimiter)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParms,
                        _toPrintSummery.FromInvoice + " - " + _toPrintSummery.ToInvoice,
                        PrintAlign.Left, true);
                }
                else
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParms,
                        _toPrintSummery.FromInvoice + " - ",
                        PrintAlign.Left, true);
                    PosPrinterHelpers.PrintTextAlign(ref _printParms,
                        _toPrintSummery.ToInvoice,
                        PrintAlign.Left, true);
                }
                _printParms.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParms);

                var line1 = TextTruncator.TruncateText(Localize.ReportSum, (int)(_printParms.Width - 30), _printParms);
                PosPrinterHelpers.PrintTextLine(ref _printParms, line1, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, _toPrintSummery.Total.ToString("C2"), PrintAlign.Right,
                    true);


                _printParms.GoToNextLine();

                SharedPrints.PrintTaxSummary(_printParms, printerSet, _taxSummary);
                SharedPrints.PrintTaxSummary(_printParms, printerSet, _taxSummary76A, Localize.Tax76aSumHeader);

                #region PrintStaffSum

                if (_staffPeriodSummary != null)
                {
                    PosBasics.PrintStaffSummery(ref _printParms, _staffPeriodSummary);
                }
                #endregion

                PosBasics.PrintSummeryByPaymentTypes(ref _printParms, _toPrintSummery.ByPaymentType);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error  Print - TrunOverSumPrint ");
                throw;
            }
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                if (_printParms != null)
                    _printParms.Dispose();
        }
    }
}
