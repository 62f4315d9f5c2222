/*
 * Prints an end-of-day report as fixed-width text lines, either straight to a serial port or
 * through GenericTextWraper. The constructor only captures the report data and settings. Print
 * picks the output path and hands PrintReport the port. PrintReport opens the port and writes the
 * sections in a fixed order: shop header, report header, cash diary, payment types, turnover,
 * invoices and taxes. It then feeds blank lines, cuts the paper and closes the port. Any exception
 * is logged and turned into a false return, so callers get a success flag rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using EldaRex.Settings;

namespace EldaRex.Line
{
    public class LineEndOfDayReport
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Per-payment-type totals; when null, that section is skipped.
        /// </summary>
        private readonly BillDiary _byPaymentType;
        /// <summary>
        /// Cash register diary with start and end amounts; when null, the cash section is skipped.
        /// </summary>
        private readonly BillDiary _diary;
        private readonly List<PosInvSummary> _inv;

        /// <summary>
        /// Holds only six bill types; PrintBillDiary indexes it with each diary row's BillType, so
        /// any other type throws there, and Print then logs it and returns false.
        /// </summary>
        private readonly Dictionary<int, string> _billTypeOut = new Dictionary<int, string>()
        {
            {(int) BillsTypes.CashFromInvoices, Localize.CashFromInvoicesEnum},
            {(int) BillsTypes.CashDeposit, Localize.CashDepositEnum},
            {(int) BillsTypes.CashWithdrawal, Localize.CashWithdrawalEnum},
            {(int) BillsTypes.CashReturn, Localize.CashReturnEnum},
            {(int) BillsTypes.PresonalWithdrawal, Localize.PresonalWithdrawalEnum},
            {(int) BillsTypes.InvoiceReversal, Localize.InvoiceReversalEnum}
        };

        /// <summary>
        /// Line width in characters, used by every row and for the 60% label cap; with the default
        /// 42 the cap is (int)(42*0.6) = 25.
        /// </summary>
        private readonly int _width = 42;

        private readonly PosPrinterSettings _printerSet;
        private readonly SettingsManager _settingsManager;
        private readonly string _staffName;
        private readonly TaxSummary _taxes;
        /// <summary>
        /// Not null-checked: PrintReportHeader reads its Date and PrintTurnOver walks its Turnover
        /// list.
        /// </summary>
        private readonly TurnOverForDay _turnOver;

        public LineEndOfDayReport(SettingsManager settingsManager,
                                  BillDiary diary,
                                  TurnOverForDay turnOver,
                                  BillDiary byPaymentType,
                                  List<PosInvSummary> inv,
                                  TaxSummary taxes,
                                  string staffName)
        {
            // A configured width of 0 is treated as unset, which keeps the 42-character default.
            if (settingsManager.SerialPrinterSettings.Width != 0)
                _width = settingsManager.SerialPrinterSettings.Width;
            _settingsManager = settingsManager;
            _diary = diary;
            _turnOver = turnOver;
            _byPaymentType = byPaymentType;
            _inv = inv;
            _taxes = taxes;
            _staffName = staffName;
            _printerSet = _settingsManager.PosPrinterSettings;
        }

        internal bool Print()
        {
            try
            {
                // On the serial path the using block disposes the port, closing it even when
                // PrintReport throws.
                if (_printerSet.PrintToSerial)
                    using (var port = new SerialPrinterWraper(_settingsManager.SerialPrinterSettings))
                    {
                        PrintReport(port);
                    }
                else
                {
                    // PrintReport is passed as a callback together with both settings objects, and
                    // the wrapper is disposed right after it is built.
                    var wraper = new GenericTextWraper(_settingsManager.PosPrinterSettings, PrintReport,_settingsManager.SerialPrinterSettings);
                    wraper.Dispose();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error LineEndOfDayReport - LineEndOfDayReport ");
                return false;
            }
        }

        private void PrintReport(IPrintLines port)
        {
            // Open must come before any write; on an exception Close below is skipped and only the
            // Dispose on the serial path closes the port.
            port.Open();
            PrintHeader(port);
            PrintReportHeader(port);
            PrintBillDiary(port);
            PrintSummeryByPaymentTypes(port);
            PrintTurnOver(port);
            PrintInvoices(port);
            PrintTaxSummary(port);
            // EndLines blank lines are fed so the last rows clear the cutter before the cut.
            LinePrintHelper.AddSpace(port,_settingsManager.SerialPrinterSettings.EndLines);
            LinePrintHelper.CutPaper(port, _settingsManager.SerialPrinterSettings.SelectedCutCode);
            port.Close();
        }

        /// <summary>
        /// Both a null summary and an empty tax list print nothing, not even the blank line.
        /// </summary>
        private void PrintTaxSummary(IPrintLines port)
        {
            if (_taxes == null)
                return;
            if (!_taxes.Taxes.Any())
                return;

            LinePrintHelper.GoToNextLine(port);

            var first = Localize.PosDDvStopnja;
            var second = Localize.PosOsnova;
            var third = Localize.PosDDV;
            var fourth = Localize.Sum;

            // Four-column header: rate left-aligned, base, tax and sum right-aligned.
            LinePrintHelper.PrintTab(port, first, second, third, fourth, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                                     PrintAlign.Left, PrintAlign.Right, PrintAlign.Right, PrintAlign.Right);

            LinePrintHelper.DrawLine(port, _width, '-',
                                     _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            foreach (var t in _taxes.Taxes)
            {
                // A rate of 22 gives "22.00%" with the culture's decimal separator; the tax amount
                // uses Localize.MoneyFormat while the other columns use N2.
                var taxRate = t.TaxRate.ToString("N2") + "%";
                var netSale = t.TaxBase.ToString("N2");
                var taxSale = string.Format(Localize.MoneyFormat, t.TaxAmount);
                var totalSale = t.Total.ToString("N2");

                LinePrintHelper.PrintTab(port, taxRate, netSale, taxSale, totalSale, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                                         PrintAlign.Left, PrintAlign.Right, PrintAlign.Right, PrintAlign.Right);
            }
        }

        private void PrintInvoices(IPrintLines port)
        {
            // Empty list prints nothing; a null list would throw here and make Print return false.
            if (!_inv.Any())
                return;
            LinePrintHelper.GoToNextLine(port);

            // Shows the lowest and highest invoice ID as a range, not a count: IDs 7, 12 and 9
            // print "0007" and "0012", padded to four digits.
            LinePrintHelper.PrintLineAligned(port,
                                             Localize.InvoicesIncuded +
                                             _inv.Min(x => x.ClientInvoiceID).ToString("0000") +
                                             Localize.To +
                                             _inv.Max(x => x.ClientInvoiceID).ToString("0000"), _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                                             PrintAlign.Center);

            LinePrintHelper.PrintTab(port, Localize.InvoiceNum, Localize.Discount, Localize.Total, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                                     PrintAlign.Left, PrintAlign.Right, PrintAlign.Right);

            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            // Only the Total values are summed for the closing row; discounts are shown per row
            // alone.
            decimal total = 0.0m;
            foreach (var inv in _inv)
            {
                var first = inv.ClientInvoiceID.ToString("0000");
                var second = inv.Discount.ToString("N2");
                var third = inv.Total.ToString("N2");

                LinePrintHelper.PrintTab(port, first, second, third, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport,
                                         PrintAlign.Left, PrintAlign.Right, PrintAlign.Right);
                total += inv.Total;
            }
            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            var l = Localize.Total;
            var r = string.Format(Localize.MoneyFormat, total);

            LinePrintHelper.PrintLeftAndRight(port, l, r, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            LinePrintHelper.GoToNextLine(port);
        }

        private void PrintTurnOver(IPrintLines port)
        {
            LinePrintHelper.PrintLineAligned(port, Localize.ByTurnoverType, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Center);
            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            // Each row reads Services or Products with the quantity in parentheses on the left and
            // the sum in N2 on the right.
            foreach (var turn in _turnOver.Turnover)
            {
                string left = turn.IsService?
                    Localize.Services + "(" + turn.Quantity.ToString()+")" : 
                    Localize.Products + "(" + turn.Quantity.ToString() + ")";
                var right = turn.Sum.ToString("N2");

                LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
            }

            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
        }

        private void PrintSummeryByPaymentTypes(IPrintLines port)
        {
            // Null skips the whole section; an empty list still prints the title and two rules but
            // no total.
            if (_byPaymentType == null)
                return;

            LinePrintHelper.PrintLineAligned(port, Localize.ByPaymentType, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Center);
            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);


            foreach (var b in _byPaymentType.Bills)
            {
                // Name plus quantity is cut to 60% of the width so the right-hand amount fits; at
                // width 42 that is 25 characters.
                var l = LinePrintHelper.TruncateText(b.Name + " (" + b.Quantity.ToString() + ")", (int)(_width*0.6));
                var r = string.Format(Localize.MoneyFormat, b.Total);

                LinePrintHelper.PrintLeftAndRight(port, l, r, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
            }

            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
            if (_byPaymentType.Bills.Any())
            {
                var lt = Localize.Total;
                // The total is the sum of the row Totals, shown only when at least one row exists.
                var rt = string.Format(Localize.MoneyFormat, _byPaymentType.Bills.Sum(x => x.Total));
                LinePrintHelper.PrintLeftAndRight(port, lt, rt, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                LinePrintHelper.GoToNextLine(port);
            }
        }

        private void PrintBillDiary(IPrintLines port)
        {
            if (_diary == null)
                return;

            LinePrintHelper.PrintLineAligned(port, Localize.CashReport, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Center);
            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            // The start amount always prints, while the end amount below prints only when the
            // diary has at least one bill row.
            var l = LinePrintHelper.TruncateText(Localize.CashAtStart, (int)(_width * 0.6));
            var r = string.Format(Localize.MoneyFormat, _diary.RegisterAtStart);

            LinePrintHelper.PrintLeftAndRight(port, l, r, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);

            foreach (var b in _diary.Bills)
            {
                l = LinePrintHelper.TruncateText(_billTypeOut[b.BillType] + " (" + b.Quantity.ToString() + ")", (int) (_width*0.6));
                r = string.Format(Localize.MoneyFormat, b.Total);

                LinePrintHelper.PrintLeftAndRight(port, l, r, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
            }


            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
            if (_diary.Bills.Any())
            {
                l = Localize.CashAtEnd;
                r = string.Format(Localize.MoneyFormat, _diary.RegisterAtEnd);
                LinePrintHelper.PrintLeftAndRight(port, l, r, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                LinePrintHelper.GoToNextLine(port);
            }
        }

        private void PrintReportHeader(IPrintLines port)
        {
            LinePrintHelper.PrintLineAligned(port, Localize.DoneBy + _staffName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);
            LinePrintHelper.PrintLineAligned(port, Localize.DayReport, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);
            // Date in the culture's short date format ("d"), right-aligned against the label.
            LinePrintHelper.PrintLeftAndRight(port, Localize.ForDayReport, _turnOver.Date.ToString("d"), _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
        }

        private void PrintHeader(IPrintLines port)
        {
            foreach (var line in _printerSet.Header.Lines)
            {
                // Each configured header line uses the header's alignment setting, cast to
                // PrintAlign.
                LinePrintHelper.PrintLineAligned(port, line, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign) _printerSet.Header.Alingment);
            }
            LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
        }
    }
}
