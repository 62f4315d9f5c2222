/*
 * Renders a printed coupon slip onto a GDI+ Graphics surface from a PrintCoupon and the POS
 * printer settings. Print fills one PrintParams drawing state from top to bottom: the header, an
 * optional staff line, the title, the number, the date and time, the value, the name text, the
 * optional validity dates, an optional EAN barcode, the staff line if it wasn't printed at the
 * top, and the footer lines. Every helper call takes that PrintParams by ref and moves its YPos,
 * so the order of the calls sets the layout. Dispose releases the PrintParams kept from the last
 * Print.
 */
using System;
using System.Drawing;
using EldaRex.Graphic.helpers;
using EldaRex.Settings;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using ZXing;

namespace EldaRex.Graphic
{
    class PosCoupon : IPosPrint
    {
        private readonly SettingsManager _settingsManager;
        /// <summary>
        /// Source of all coupon text; it is read but never modified while printing.
        /// </summary>
        private readonly PrintCoupon _coupon;
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        public PosCoupon(SettingsManager settingsManager, PrintCoupon coupon)
        {
            _settingsManager = settingsManager;
            _coupon = coupon;
        }
        /// <summary>
        /// Created anew on each Print call and kept in a field so Dispose can release it.
        /// </summary>
        private PrintParams _printParams;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool HasMorePages { get; set; }

        /// <summary>
        /// Draws the whole slip in one pass; any exception is logged and then rethrown with throw,
        /// which keeps the original stack trace for the caller.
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

                // The default prefix set just above is written into the shared printerSet, so
                // later prints see it too. A StaffPrintLoc of 1 puts the staff line right under
                // the header; any other value prints it near the end, just before the footer.
                if (printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix + " " + _coupon.StaffName, (PrintAlign)printerSet.StaffPrintAlign, true);
                    _printParams.YPos += 5;
                }


                _printParams.YPos += 5;
                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosCouponTitle, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                _printParams.YPos += 8;
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                // The coupon number is printed in its own font and restored to the normal font
                // right after, so the later lines keep the usual size.
                _printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosCouponNum + ":" + _coupon.Number, PrintAlign.Left, true);
                _printParams.UseNormalFont();
                _printParams.YPos += 5;
                // Date and time are both drawn with false, one left-aligned and one right-aligned,
                // and the GoToNextLine that follows moves past the pair.
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosInvoiceDate + _coupon.CreatedOn.ToString("d"), PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams,
                    Localize.PosInvoiceTime + _coupon.CreatedOn.ToString("T"), PrintAlign.Right, false);
                _printParams.YPos += 3;
                _printParams.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                _printParams.UseTotalFont();
                // The label is drawn without advancing, so the right-aligned discount that follows
                // can share its row.
                PosPrinterHelpers.PrintTextLine(ref _printParams,
                    Localize.PosCouponValue, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _coupon.Discount,
                    PrintAlign.Right, true);
                _printParams.UseNormalFont();
                _printParams.GoToNextLine();

                if (!string.IsNullOrEmpty(_coupon.Name))
                {
                    // The name is split on Environment.NewLine, and blank lines are skipped rather
                    // than printed as empty rows. For example, "A" + NewLine + NewLine + "B"
                    // prints two rows.
                    var lines = _coupon.Name.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (var line in lines)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            // Only a line wider than PrintWidth, measured in the current print
                            // font, is wrapped by SplitIntoLines. Among the wrapped pieces, the
                            // first empty one ends the loop, so no piece after it is printed.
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

                if (_coupon.Expires)
                {
                    // Validity dates are printed only for coupons marked as expiring; a null
                    // ValidFrom or ValidTo prints as an empty string after its label.
                    _printParams.GoToNextLine();

                    // Small PrintWidth -> show one below the other
                    if (_settingsManager.PosPrinterSettings.PrintWidth < _settingsManager.PosPrinterSettings.SmallBigDelimiter)
                    {
                        // This width check reads the settings manager's own PosPrinterSettings
                        // rather than printerSet. Below SmallBigDelimiter, the from and to dates
                        // each get a row. Spaces are removed from each formatted short date.
                        PosPrinterHelpers.PrintTextAlign(ref _printParams,
                            Localize.CouponValidFrom + " " + (_coupon.ValidFrom?.ToString("d").Replace(" ", string.Empty) ?? ""),
                            PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams,
                            Localize.CouponValidTo + " " + (_coupon.ValidTo?.ToString("d").Replace(" ", string.Empty) ?? ""),
                            PrintAlign.Left, true);
                    }
                    else
                    {
                        // We've plenty of space, show 'em next to one another
                        PosPrinterHelpers.PrintTextAlign(ref _printParams,
                            Localize.CouponValidFrom + " " + (_coupon.ValidFrom?.ToString("d").Replace(" ", string.Empty) ?? "")
                            + " " + Localize.CouponValidTo + " " + (_coupon.ValidTo?.ToString("d").Replace(" ", string.Empty) ?? ""),
                            PrintAlign.Left, true);
                    }
                }

                if (_coupon.BarCode)
                {

                    // The symbology is chosen from the number length alone. For example,
                    // "12345678" (8 characters) gives EAN-8, and any other length is encoded as
                    // EAN-13.
                    _printParams.GoToNextLine();
                    // BARCODE PRINT

                    var barcodeWriter = new BarcodeWriter
                    {
                        Format = _coupon.Number.Length == 8  ? BarcodeFormat.EAN_8 : BarcodeFormat.EAN_13,
                        Options = new ZXing.Common.EncodingOptions
                        {
                            GS1Format = true,//important for find codes with FNC1
                            Height = 96,
                            Width = 192
                        }
                    };
                    // The bitmap ZXing returns is copied into a new Bitmap before drawing, and
                    // both bitmaps are disposed by the using blocks once the image is centered on
                    // the slip.
                    using (var eanBitmap = barcodeWriter.Write(_coupon.Number))
                    using (var barcodeBitmap = new Bitmap(eanBitmap))
                        PosPrinterHelpers.Draw(ref _printParams, barcodeBitmap, PrintAlign.Center, true);
                    _printParams.GoToNextLine();
                }

                // If the prefix and name fit within Width, they print on one row. Otherwise the
                // prefix gets a row to itself and the name is truncated to Width on the row below.
                if (printerSet.StaffPrintLoc != 1)
                {
                    var staffDisplay = printerSet.StaffPrefix + " " + _coupon.StaffName;
                    if (TextTruncator.TextSize(staffDisplay, _printParams.PrintFont) < _printParams.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, staffDisplay,
                            (PrintAlign)printerSet.StaffPrintAlign, true);

                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix,
                             (PrintAlign)printerSet.StaffPrintAlign, true);
                        staffDisplay = TextTruncator.TruncateText(_coupon.StaffName, (int)_printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, staffDisplay,
                            (PrintAlign)printerSet.StaffPrintAlign, true);
                    }
                    _printParams.YPos += 5;
                }

                // Each configured footer line is printed in the footer's alignment and advances
                // one row.
                foreach (var line in printerSet.Footer.Lines)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, line, (PrintAlign)printerSet.Footer.Alingment, true);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Error Print - PosCoupon ");
                throw;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released if Print was never called, because _printParams is still null
            // then.
            if (disposing && _printParams != null)
            {
                _printParams.Dispose();
            }
        }
    }
}
