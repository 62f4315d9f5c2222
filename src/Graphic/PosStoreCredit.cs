/*
 * Renders a store credit slip onto a GDI+ Graphics surface from a PrintStoreCredit and the POS
 * printer settings. Print moves one PrintParams drawing state down the page: the header, an
 * optional staff line, the title, the number joined with the Id, the date and time, the total,
 * comment lines, the payment type and location, the staff line if it wasn't printed at the top,
 * and the footer. The layout steps match those of the coupon slip, but this slip has no barcode
 * and no validity dates. Dispose releases the PrintParams kept from the last Print.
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
    internal class PosStoreCredit : IPosPrint
    {
        private readonly SettingsManager _settingsManager;
        private readonly PrintStoreCredit _storeCredit;
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        public PosStoreCredit(SettingsManager settingsManager, PrintStoreCredit storeCredit)
        {
            _settingsManager = settingsManager;
            _storeCredit = storeCredit;
        }
        /// <summary>
        /// Replaced on every Print call; Dispose releases whichever instance was created last.
        /// </summary>
        private PrintParams _printParams;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool HasMorePages { get; set; }

        /// <summary>
        /// Any failure while drawing is logged with this class's name and rethrown to the caller
        /// unchanged.
        /// </summary>
        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParams.YPos += 3;
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines);
                _printParams.YPos += 3;

                // Staff prefix setting
                if (string.IsNullOrEmpty(printerSet.StaffPrefix))
                    printerSet.StaffPrefix = Localize.DefaultStaffLinePrefix;

                // The default prefix filled in just above is stored in the shared printerSet. A
                // StaffPrintLoc of 1 prints the staff line here; any other value prints it after
                // the location line.
                if (printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix + " " + _storeCredit.StaffName, (PrintAlign)printerSet.StaffPrintAlign, true);
                    _printParams.YPos += 5;
                }


                _printParams.YPos += 5;
                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosStoreCreditTitle, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                _printParams.YPos += 8;
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                _printParams.UseInvoiceNumFont();
                // The printed number joins Number and Id with a dash. For example, Number "SC1"
                // and Id 42 print as "SC1-42" after the label.
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosStoreCreditNum + ":" + _storeCredit.Number + "-" + _storeCredit.Id, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                _printParams.YPos += 5;
                // Short date and short time follow the current culture. Both calls pass false, and
                // the GoToNextLine below moves past that row.
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosInvoiceDate + _storeCredit.Date.ToShortDateString(), PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosInvoiceTime + _storeCredit.Date.ToShortTimeString(), PrintAlign.Right, false);
                _printParams.YPos += 3;
                _printParams.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextLine(ref _printParams,
                    Localize.PosStoreCreditValue, false);
                // "C2" formats the total as currency with two decimals in the current culture. For
                // example, 12.5 prints as "$12.50" under en-US.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _storeCredit.Total.ToString("C2"),
                    PrintAlign.Right, true);
                _printParams.UseNormalFont();
                _printParams.GoToNextLine();

                if (!string.IsNullOrEmpty(_storeCredit.Comment))
                {
                    // Blank comment lines are dropped. Lines wider than PrintWidth are wrapped,
                    // and the first empty wrapped piece ends that line's output.
                    var lines = _storeCredit.Comment.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (var line in lines)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            if (TextTruncator.TextSize(line, _printParams.PrintFont) > printerSet.PrintWidth)
                            {
                                var lines2 = TextTruncator.SplitIntoLines(line, printerSet.PrintWidth, _printParams.PrintFont);
                                foreach (var line2 in lines2)
                                {
                                    if (string.IsNullOrEmpty(line2))
                                        break;
                                    PosPrinterHelpers.PrintTextAlign(ref _printParams, line2,
                                        PrintAlign.Left, true);
                                }
                            }
                            else
                            {
                                PosPrinterHelpers.PrintTextAlign(ref _printParams, line,
                                    PrintAlign.Left, true);
                            }
                        }
                    }
                }

                // Payment type and location are always printed, even when their values are empty.
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PaymentType + _storeCredit.PaymentTypeName, PrintAlign.Left, true);
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.LocationPrefix + " " + _storeCredit.Location, PrintAlign.Left, true);

                if (printerSet.StaffPrintLoc != 1)
                {
                    var staffDisplay = printerSet.StaffPrefix + " " + _storeCredit.StaffName;
                    // When the prefix and name don't fit within Width, the prefix gets its own row
                    // and the name is truncated to Width below it.
                    if (TextTruncator.TextSize(staffDisplay, _printParams.PrintFont) < _printParams.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, staffDisplay,
                            (PrintAlign)printerSet.StaffPrintAlign, true);

                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix,
                             (PrintAlign)printerSet.StaffPrintAlign, true);
                        staffDisplay = TextTruncator.TruncateText(_storeCredit.StaffName, (int)_printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, staffDisplay,
                            (PrintAlign)printerSet.StaffPrintAlign, true);
                    }
                    _printParams.YPos += 5;
                }

                // Footer lines are printed last, each in the configured footer alignment.
                foreach (var line in printerSet.Footer.Lines)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, line, (PrintAlign)printerSet.Footer.Alingment, true);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Error Print - PosStoreCredit ");
                throw;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _printParams != null)
            {
                _printParams.Dispose();
            }
        }
    }
}
