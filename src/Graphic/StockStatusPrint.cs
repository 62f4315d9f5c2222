/*
 * Draws a one-day stock usage slip onto a Graphics surface. It prints a printer header, the DTO's
 * title and the day as a short date, then one row per stock usage and a sum row, with rules above
 * and below the rows. The rows use the same layout as SharedPrints.PrintStockByPrds, but here the
 * heading is the raw title and the sum label is SumString. Print creates the PrintParams that
 * every helper call reads and advances, and Dispose releases it.
 */
using System;
using System.Drawing;
using System.Linq;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    public class StockStatusPrint : IPosPrint, IDisposable
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly StockStatusPrintDto _toPrintSummery;
        private PrintParams _printParams;

        public StockStatusPrint(StockStatusPrintDto toPrintSummery)
        {
            _toPrintSummery = toPrintSummery;
        }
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
                // Drawing starts at x 0, y 5 over the configured print width, and YPos grows with
                // each step, so the sections must stay in this order.
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);

                _printParams.YPos += 3;
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);
                _printParams.YPos += 5;

                _printParams.UseInvoiceNumFont();

                PosPrinterHelpers.PrintTextAlign(ref _printParams, _toPrintSummery.Title, PrintAlign.Left, true);

                _printParams.UseNormalFont();

                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForDay + " " + _toPrintSummery.ForDay.ToShortDateString(), PrintAlign.Left, true);


                _printParams.UseNormalFont();
                _printParams.YPos += 2;

                PosPrinterHelpers.DrawLine(ref _printParams);
                foreach (var stockSumDto in _toPrintSummery.StockUsages)
                {
                    // Each row is formatted quantity, the multiplicity symbol and the name, cut to
                    // the width less 30, followed by the right-aligned money total.
                    var text = TextTruncator.TruncateText(
                        PosBasics.DoFormat(stockSumDto.Quantity) + " " + Localize.MultiplictySymbol + " " + stockSumDto.Name,
                        (int)(_printParams.Width - 30), _printParams);
                    PosPrinterHelpers.PrintTextLine(ref _printParams, text, false);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, stockSumDto.Total.ToString("C2"), PrintAlign.Right, true);
                }

                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);

                // The sum label is cut the same way, and the amount adds Total over all printed
                // rows; an empty list prints a zero sum.
                var textTitle = TextTruncator.TruncateText(Localize.SumString, (int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, textTitle, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    _toPrintSummery.StockUsages.Sum(x => x.Total).ToString("C2"), PrintAlign.Right, true);

                // Moving past the last row leaves YPos below the sum row.
                _printParams.GoToNextLine();
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown with a bare throw, which keeps the original
                // exception and stack trace for the caller.
                Log.Error(ex, "Error  Print - StockStatusPrint ");
                throw;
            }
        }

        /// <summary>
        /// On the disposing path it releases the PrintParams from the latest Print call, and does
        /// nothing if Print has not run.
        /// </summary>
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
