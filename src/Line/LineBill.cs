/*
 * Prints a cash-movement bill, such as a deposit, withdrawal or return, as plain text lines on a
 * receipt printer. Print chooses the output path from the POS settings: it either drives a serial
 * wrapper directly, or hands PrintReport as a delegate to a generic text wrapper. PrintReport
 * opens the port and writes the header, an optional staff line, the number, date and time, the
 * bill type and the cash total. It then feeds blank lines, cuts and closes the port. Every line is
 * laid out against one width, taken from the serial settings or 42.
 */
using System;
using System.Collections.Generic;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using EldaRex.Settings;

namespace EldaRex.Line
{
    public class LineBill
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly PrintBill _bill;

        /// <summary>
        /// Maps each supported bill type to its localized label. A BillTypeID missing from this
        /// table makes the lookup in PrintReport throw KeyNotFoundException, which Print catches
        /// and turns into false.
        /// </summary>
        private readonly Dictionary<int, string> _billTypeOut = new Dictionary<int, string>
        {
            {(int) BillsTypes.CashFromInvoices, Localize.CashFromInvoicesEnum},
            {(int) BillsTypes.CashDeposit, Localize.CashDepositEnum},
            {(int) BillsTypes.CashWithdrawal, Localize.CashWithdrawalEnum},
            {(int) BillsTypes.CashReturn, Localize.CashReturnEnum},
            {(int) BillsTypes.PresonalWithdrawal, Localize.PresonalWithdrawalEnum},
            {(int) BillsTypes.InvoiceReversal, Localize.InvoiceReversalEnum},
        };

        private readonly PosPrinterSettings _printerSet;
        private readonly SettingsManager _settingsManager;
        /// <summary>
        /// Characters per printed line; 42 is kept only when the serial settings give a width of 0.
        /// </summary>
        private readonly int _width = 42;

        /// <summary>
        /// Both settings objects must already be loaded: the width and printer settings are read
        /// here, outside any try block, so a null settings object throws from the constructor
        /// rather than from Print.
        /// </summary>
        public LineBill(SettingsManager settingsManager, PrintBill bill)
        {
            _settingsManager = settingsManager;
            _bill = bill;

            if (_settingsManager.SerialPrinterSettings.Width != 0)
                _width = _settingsManager.SerialPrinterSettings.Width;

            _printerSet = _settingsManager.PosPrinterSettings;
        }

        /// <summary>
        /// Returns true once the chosen wrapper is created, used and disposed without an exception;
        /// any exception is logged and becomes false.
        /// </summary>
        internal bool Print()
        {
            try
            {
                // With PrintToSerial the report is written through the serial wrapper inside its
                // using block; otherwise the block body is empty and PrintReport is only passed to
                // the GenericTextWraper constructor.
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
                Log.Error(exception, "Error Print - LineBill ");
                return false;
            }
        }

        private void PrintReport(IPrintLines port)
        {
            port.Open();

            PrintHeader(port);


            //staff
            if (_printerSet.StaffPrint && _printerSet.StaffPrintLoc == 1)
            {
                LinePrintHelper.PrintLineAligned(port, _printerSet.StaffPrefix + _bill.StaffName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
            }

            LinePrintHelper.PrintLineAligned(port, Localize.BillHeading, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);
            LinePrintHelper.PrintLineAligned(port, _bill.Number, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);

            var leftPart = Localize.PosInvoiceDate + _bill.DateBill.ToShortDateString();
            var rightPart = Localize.PosInvoiceTime + _bill.DateBill.ToShortTimeString();
            LinePrintHelper.PrintLeftAndRight(port, leftPart, rightPart, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);


            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            LinePrintHelper.GoToNextLine(port);

            // The type label is cut to 60% of the width, so at width 42 it keeps at most (int)25.2
            // = 25 characters.
            var typeToPrint = LinePrintHelper.TruncateText(_billTypeOut[(int)_bill.BillTypeID], (int)(_width * 0.6));
            LinePrintHelper.PrintLineAligned(port, typeToPrint, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);

            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            var leftText = Localize.PosTotalToPay;
            var rightText = Localize.CurrencySymbol + " " + string.Format(Localize.MoneyFormat, _bill.Cash);
            LinePrintHelper.PrintLeftAndRight(port, leftText, rightText, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            LinePrintHelper.GoToNextLine(port);


            //staff
            if (_printerSet.StaffPrint && _printerSet.StaffPrintLoc == -1)
            {
                var line = _printerSet.StaffPrefix + " " + _bill.StaffName;

                // Prefix, space and name share one line only when strictly shorter than the width;
                // at width 42 a 10-character prefix with a 31-character name makes 42 and is split
                // over two lines.
                if (line.Length < _width)
                {
                    LinePrintHelper.PrintLineAligned(port, line, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                }
                else
                {
                    LinePrintHelper.PrintLineAligned(port, _printerSet.StaffPrefix, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                    LinePrintHelper.PrintLineAligned(port, _bill.StaffName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                }
            }

            //Done!
            LinePrintHelper.AddSpace(port, _settingsManager.SerialPrinterSettings.EndLines);
            LinePrintHelper.CutPaper(port, _settingsManager.SerialPrinterSettings.SelectedCutCode);
            port.Close();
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
