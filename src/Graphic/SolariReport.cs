/*
 * Prints a one-page report for a card: a title, the card number, the creation date and time, one
 * row per item with its title and date, the status value and the footer. Exceptions are logged and
 * rethrown to the print loop.
 */
using System;
using System.Drawing;
using EldaRex.Graphic.helpers;
using EldaRex.Settings;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    internal class SolariReport : IPosPrint
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly SettingsManager _settingsManager;
        private readonly PrintSolariReport _report;
        private PrintParams _printParams;

        public SolariReport(SettingsManager settingsManager, PrintSolariReport report)
        {
            _settingsManager = settingsManager;
            _report = report;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Not set in this class, so it stays false and only one page prints.
        /// </summary>
        public bool HasMorePages { get; set; }

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParams.YPos += 3;
                // The header is always drawn without the line after it, whatever LineAfterHeader
                // is set to.
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, false);

                _printParams.YPos += 3;
                _printParams.YPos += 5;
                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.SolariReportTitle,PrintAlign.Left,true);
                _printParams.UseNormalFont();
                _printParams.YPos += 8;
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.SolariReportCardNumber + ":" + _report.CardNumber, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                _printParams.YPos += 5;
                // Date and time share one line and neither call moves to the next line; the YPos
                // step and GoToNextLine below move past it. "d" gives the culture's short date and
                // "T" its long time.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + _report.CreatedOn.ToString("d"),
                    PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceTime + _report.CreatedOn.ToString("T"),
                    PrintAlign.Right, false);
                _printParams.YPos += 3;
                _printParams.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                // Item title on the left and its short date on the right of the same row.
                foreach (PrintSolariReportItem rItem in _report.Items)
                {
                   PosPrinterHelpers.PrintTextAlign(ref _printParams, rItem.Title,PrintAlign.Left,false);
                   PosPrinterHelpers.PrintTextAlign(ref _printParams, rItem.Date.ToString("d"),PrintAlign.Right,true);
                }
                _printParams.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;

                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.SoalriReportStatus, false);
                // Status uses N0: no decimals, with group separators, e.g. 1234.6 prints as 1,235
                // in an English culture.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _report.Status.ToString("N0"), PrintAlign.Right, true);
                _printParams.UseNormalFont();
                _printParams.GoToNextLine();

                // Footer lines, each using the footer alignment from settings.
                foreach (string s in printerSet.Footer.Lines)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, s, (PrintAlign) printerSet.Footer.Alingment, true);
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Print - SolariReport ");
                throw;
            }
        }

        /// <summary>
        /// Releases the PrintParams from the last Print call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_printParams != null)
                    _printParams.Dispose();
            }
        }
    }
}
