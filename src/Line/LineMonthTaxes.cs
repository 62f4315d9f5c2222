/*
 * Prints a monthly tax summary on the receipt printer as a table with one row per tax rate and
 * columns for base, tax and total. Print chooses the serial or the generic text wrapper the same
 * way LineBill does. PrintReport writes the header, the table and the current date and time, then
 * feeds lines, cuts and closes the port. The width comes from the serial settings, falling back to
 * 42.
 */
using System;
using System.Linq;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using EldaRex.Settings;

namespace EldaRex.Line
{
    public class LineMonthTaxes
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private readonly PosPrinterSettings _printerSet;
        private readonly SettingsManager _settingsManager;
        /// <summary>
        /// Rows from the summary; may be null or empty, which PrintTaxSummary tolerates.
        /// </summary>
        private readonly Taxes[] _taxes;

        private readonly int _width = 42;

        public LineMonthTaxes(SettingsManager settingsManager, TaxesMonthSummery taxesMonth)
        {
            _settingsManager = settingsManager;
            _taxes = taxesMonth.Taxes;
            if (_settingsManager.SerialPrinterSettings.Width != 0)
                _width = _settingsManager.SerialPrinterSettings.Width;

            _printerSet = _settingsManager.PosPrinterSettings;
        }

        /// <summary>
        /// Returns false after logging if anything throws while creating, using or disposing the
        /// wrapper, and true otherwise.
        /// </summary>
        internal bool Print()
        {
            try
            {
                if (_printerSet.PrintToSerial)
                    using (var port = new SerialPrinterWraper(_settingsManager.SerialPrinterSettings))
                    {
                        PrintReport(port);
                    }
                else
                    using (var port = new GenericTextWraper(_settingsManager.PosPrinterSettings, PrintReport, _settingsManager.SerialPrinterSettings))
                    {
                    }

                return true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error Print - LineMonthTaxes ");
                return false;
            }
        }

        private void PrintReport(IPrintLines port)
        {
            port.Open();

            PrintHeader(port);


            PrintTaxSummary(port);


            // The printed date and time come from the clock at print time, not from the summary.
            var leftPart = Localize.PosInvoiceDate + DateTime.Now.ToShortDateString();
            var rightPart = Localize.PosInvoiceTime + DateTime.Now.ToShortTimeString();
            LinePrintHelper.PrintLeftAndRight(port, leftPart, rightPart, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            //Done!
            LinePrintHelper.AddSpace(port, _settingsManager.SerialPrinterSettings.EndLines);
            LinePrintHelper.CutPaper(port, _settingsManager.SerialPrinterSettings.SelectedCutCode);
            port.Close();
        }

        private void PrintTaxSummary(IPrintLines port)
        {
            //possible non taxable data
            if (_taxes == null || !_taxes.Any()) return;

            LinePrintHelper.GoToNextLine(port);

            //Turnover header
            string header1 = Localize.PosDDvStopnja;
            string header2 = Localize.PosOsnova;
            string header3 = Localize.PosDDV;
            string header4 = Localize.Sum;
            LinePrintHelper.PrintTab(port, header1, header2, header3, header4, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                PrintAlign.Left, PrintAlign.Right, PrintAlign.Right, PrintAlign.Right);
            //Header End

            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            foreach (var taxRateSumItem in _taxes)
            {
                // Rate, base and total use N2 in the current culture, so a rate of 22 prints as
                // "22.00%" under an English culture; only the tax amount uses the localized money
                // format.
                var taxRate = taxRateSumItem.TaxRate.ToString("N2") + "%";
                var netSale = taxRateSumItem.TaxBase.ToString("N2");
                var taxSale = string.Format(Localize.MoneyFormat, taxRateSumItem.TaxAmount);
                var totalSale = taxRateSumItem.Total.ToString("N2");
                // The columns align as the headings do: rate left, the three amounts right.
                LinePrintHelper.PrintTab(port, taxRate, netSale, taxSale, totalSale, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                    PrintAlign.Left, PrintAlign.Right, PrintAlign.Right, PrintAlign.Right);
            }
        }

        private void PrintHeader(IPrintLines port)
        {
            //Headder
            foreach (string s in _printerSet.Header.Lines)
            {
                LinePrintHelper.PrintLineAligned(port, s, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.Header.Alingment);
            }

            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
        }

    }
}
