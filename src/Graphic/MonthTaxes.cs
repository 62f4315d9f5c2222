/*
 * Prints a one-page monthly tax report. It prints the shared header, the month and year as a
 * title, the tax lines for the month, the print date and time, and the footer lines from the
 * printer settings. The constructor only stores the summary. Print builds a fresh PrintParams from
 * the Graphics and the settings and passes it by ref through the helper calls. Dispose releases
 * that PrintParams, so it has something to free only after Print has run.
 */
using System;
using System.Drawing;
using System.Globalization;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{


    public class MonthTaxes : IPosPrint
    {
        private readonly TaxesMonthSummery _toPrintSummery;
        /// <summary>
        /// Stays null until Print assigns it; Dispose checks for that.
        /// </summary>
        private PrintParams _printParams;

        public MonthTaxes(TaxesMonthSummery toPrintSummery)
        {
            _toPrintSummery = toPrintSummery;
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

                _printParams.UseInvoiceNumFont();
                // GetMonthName takes the month number in the current culture, so Month 3 gives
                // "March" in English. ToTitleCase capitalises cultures whose month names are lower
                // case, such as French "mars" becoming "Mars".
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                  CultureInfo.CurrentCulture.TextInfo.ToTitleCase(
                    CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(_toPrintSummery.Month) + " " +
                    _toPrintSummery.Year), PrintAlign.Center, true);
                _printParams.UseNormalFont();

                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);

                // The wide-paper flag is worked out here from the settings rather than passed in.
                PosBasics.PrintTaxes(ref _printParams, _toPrintSummery.Taxes, false, printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, false);
                _printParams.GoToNextLine();

                _printParams.YPos += 2;

                // The date goes left with false and the time goes right with true, the same
                // false-then-true pairing used for label and value rows.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + DateTime.Now.ToShortDateString(), PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceTime + DateTime.Now.ToShortTimeString(), PrintAlign.Right, true);
                _printParams.GoToNextLine();

                foreach (string txt in printerSet.Footer.Lines)
                {
                    // The footer's own alignment value is cast to PrintAlign and applied to every
                    // footer line.
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, txt, (PrintAlign)printerSet.Footer.Alingment, true);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown with its original stack trace, so the
                // caller still sees the failure.
                Log.Error(e, "Error Print - MonthTaxes ");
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
