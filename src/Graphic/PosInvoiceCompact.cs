/*
 * Draws a compact point-of-sale invoice receipt onto a Graphics surface, top to bottom, in one
 * Print call. Print builds a new PrintParams and passes it by ref to every helper, so the vertical
 * position each helper advances is shared across the receipt, and the order of calls is the order
 * of the printed sections. The sections run as follows: header, optional client block, a band with
 * the QR code on the right and invoice details on the left, item rows, discounts, total, then the
 * tax block or tax statement. After that come the optional blocks for two invoice subtypes, the
 * staff name, the comment, the EOR and ZOI line and the footer. Dispose releases the PrintParams
 * kept from the last Print.
 */
using System;
using System.Drawing;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using ZXing;
using ZXing.Common;

namespace EldaRex.Graphic
{
    class PosInvoiceCompact : IPosPrint
    {
        /// <summary>
        /// Invoice data read by every section; it is dereferenced throughout Print without a null
        /// check.
        /// </summary>
        readonly ETaxInvoice _inv;
        /// <summary>
        /// When true, PrintItemName prints each newline-separated part of a product name on its own
        /// line instead of one truncated line.
        /// </summary>
        readonly bool _multiLine;
        readonly bool _printQuantities;
        /// <summary>
        /// Rebuilt at the start of each Print; its YPos is the running cursor that every helper
        /// call moves down the page.
        /// </summary>
        PrintParams _printParams;
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public PosInvoiceCompact(ETaxInvoice inv, bool multiLine, bool printQuantities)
        {
            _inv = inv;
            _multiLine = multiLine;
            _printQuantities = printQuantities;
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
                // A fresh PrintParams per call means the layout always starts from the same origin
                // regardless of earlier prints.
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParams.YPos += 3;

                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines,
                    printerSet.LineAfterHeader);

                _printParams.YPos += 3;

                // The client block sits between the header and the first rule, and may print
                // nothing at all (see PrintClient).
                PrintClient(printerSet);

                // 1st line
                PosPrinterHelpers.DrawLine(ref _printParams);

                // One extra detail row is counted when the invoice is a copy, because the copy
                // label is printed only in that case.
                var lines = _inv.Copy > 0 ? 5 : 4;
                // Spreads what remains of 81 units, after the text rows take their height, into an
                // equal gap per row. For example, with 4 rows and a line height of 12, the gap is
                // (81 - 48) / 4 = 8.25. The IBAN line is not part of this count.
                var lineHeight = (81f - (lines * _printParams.GetLineHeight())) / lines;

                _printParams.YPos += lineHeight;
                
                // The big-QR setting uses BigQrSize, or 75 when that is null; otherwise the code
                // is 60 square. Margin 0 below keeps the bitmap exactly this size.
                var size = printerSet.BigQR ? printerSet.BigQrSize ?? 75 : 60;

                var bw = new BarcodeWriter
                {
                    Format = BarcodeFormat.QR_CODE,
                    Options = new EncodingOptions
                    {
                        Width = size,
                        Height = size,
                        Margin = 0
                    }
                };
                // Both bitmaps are disposed once drawn. The last argument to Draw centres the code
                // in a 75-wide slot: for size 60 it is (75 - 60) / 2 = 7.5, and for 75 it is 0.
                using (var qrBitmap = bw.Write(_inv.QR))
                using (var komerc = new Bitmap(qrBitmap))
                    PosPrinterHelpers.Draw(ref _printParams, komerc, PrintAlign.Right, false, (75 - size) / 2f);

                if (_inv.Copy > 0)
                {
                    // Copy label plus the copy number, printed only for copies, which matches the
                    // extra row counted above.
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.Copy + _inv.Copy, PrintAlign.Left);
                    _printParams.YPos += lineHeight;
                }
                // The "g" format gives the short date and short time of the current culture.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + _inv.InvDate.ToString("g"), PrintAlign.Left);
                _printParams.YPos += lineHeight;
                // The number label depends on IsAvans; the number text itself is the same in both
                // cases.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, (_inv.IsAvans ? Localize.PosAvansNumberCompact : Localize.PosInvoiceNumberCompact) + _inv.Number, PrintAlign.Left);
                _printParams.YPos += lineHeight;
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.LocationPrefix + " " + _inv.Location, PrintAlign.Left);
                _printParams.YPos += lineHeight;
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PaymentType + _inv.PaymentTypeName, PrintAlign.Left);
                // The IBAN is printed only when present, with no extra gap after it before the
                // payment row gap.
                if (!string.IsNullOrEmpty(_inv.IBAN))
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.IBAN, PrintAlign.Left);
                }
                _printParams.YPos += lineHeight;

                PosPrinterHelpers.DrawLine(ref _printParams);

                // 2nd line 
                _printParams.YPos += 2;
                foreach (var item in _inv.Items)
                {
                    // Narrow printers (PrintWidth below SmallBigDelimiter) get the product number
                    // on its own line above the name. Wider printers get it as a "(number)" prefix
                    // on the name line.
                    if (printerSet.PrintProductNumbers)
                    {
                        if (printerSet.PrintWidth < printerSet.SmallBigDelimiter)
                        {
                            PosPrinterHelpers.PrintTextLine(ref _printParams, item.ProductNumber, true);
                            PrintItemName(item);
                        }
                        else
                        {
                            PrintItemName(item, item.ProductNumber);
                        }
                    }
                    else
                    {
                        PrintItemName(item);
                    }

                    // Four-cell row: quantity with a trailing "x", unit price per unit, item.Pop
                    // as given, and the line sum. Currency values use the current culture's format
                    // with two decimals.
                    PosBasics.PrintTable(ref _printParams, new[]
                    {
                        PosBasics.DoFormat(item.Quantity) + "x",
                        item.Price.ToString("C2") + "/" + item.Unit, 
                        item.Pop,
                        item.PriceSum.ToString("C2")
                    });
                }
                _printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref _printParams);

                _printParams.YPos += 2;
                // The discount block and its closing rule appear only when at least one discount
                // is positive, so a receipt without discounts goes straight to the total.
                if (_inv.PopByProduct > 0 || _inv.TotalPopOnInvoice > 0)
                {
                    if (_inv.PopByProduct > 0)
                    {
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosDiscountProduct, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.PopByProduct.ToString("C2"), PrintAlign.Right);
                    }
                    if (_inv.TotalPopOnInvoice > 0)
                    {
                        // The percent suffix is added only when positive: a DiscountOnInvInPercent
                        // of 10 gives " (10%)", and 0 gives nothing.
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosDiscountInvoice + (_inv.DiscountOnInvInPercent > 0 ? " (" + _inv.DiscountOnInvInPercent + "%)" : ""), false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.TotalPopOnInvoice.ToString("C2"), PrintAlign.Right);
                    }
                    _printParams.YPos += 2;

                    PosPrinterHelpers.DrawLine(ref _printParams);
                }

                // za platat
                _printParams.UseTotalFont();
                // The label is printed with false and the amount right-aligned after it, all in
                // the total font, which is switched back to normal before the gap.
                PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosTotalToPay, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Total.ToString("C2"), PrintAlign.Right);
                _printParams.UseNormalFont();


                _printParams.YPos += 6;
                PosPrinterHelpers.DrawLine(ref _printParams);


                // Taxed invoices print the tax breakdown, passing whether the total is zero and
                // whether the printer is wider than SmallBigDelimiter. Untaxed invoices print the
                // three-part statement instead.
                if (_inv.Taxed)
                {
                    // ddv
                    PosBasics.PrintTaxes(ref _printParams, _inv.Taxes, _inv.Total == 0, printerSet.PrintWidth > printerSet.SmallBigDelimiter, compact: true);
                    PosPrinterHelpers.DrawLine(ref _printParams);

                    _printParams.YPos += 2;
                }
                else
                {
                    PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart1, true);
                    PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart2, true);
                    PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart3, true);

                    _printParams.YPos += 3;
                }

                // This block is printed only for a DaltatiaInvoice whose Bonuses.ClientID is above
                // 1: heading, rule, member name, points before and after formatted with group
                // separators and no decimals, then each bonus line.
                if (_inv is DaltatiaInvoice daltatiaInvoice)
                {
                    if (daltatiaInvoice.Bonuses.ClientID > 1)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, daltatiaInvoice.Bonuses.Heading, PrintAlign.Center);
                        _printParams.YPos += 3;

                        PosPrinterHelpers.DrawLine(ref _printParams);

                        _printParams.YPos += 2;
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.DaltatiaMember + daltatiaInvoice.Bonuses.ClientName, PrintAlign.Left);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PointsBefore, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, daltatiaInvoice.Bonuses.PointsBefore.ToString("N0"), PrintAlign.Right);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PointsAfter, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, daltatiaInvoice.Bonuses.PointsAfter.ToString("N0"), PrintAlign.Right);

                        _printParams.YPos += 3;
                        foreach (var line in daltatiaInvoice.Bonuses.BonusLines)
                        {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, line, PrintAlign.Left);
                        }
                    }
                }

                // This block is printed only for a QuabenixInvoice whose ClientID is above 1. It
                // shows the worker, the card, credit before and after, and then any completed or
                // added reservation.
                if (_inv is QuabenixInvoice quabenixInvoice)
                {
                    if (quabenixInvoice.ClientID > 1)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, quabenixInvoice.Heading , PrintAlign.Center);
                        _printParams.YPos += 3;

                        PosPrinterHelpers.DrawLine(ref _printParams);

                        _printParams.YPos += 2;
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.QuabenixWorker + quabenixInvoice.ClientName, PrintAlign.Left);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CardNumber + quabenixInvoice.CardNumber, PrintAlign.Left);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CreditBefore, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, quabenixInvoice.CreditBefor.ToString("C2"), PrintAlign.Right);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CreditAfter, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, quabenixInvoice.CreditAfter.ToString("C2"), PrintAlign.Right);

                        if (quabenixInvoice.CompletedReservation != null)
                        {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.QuabenixReservationClosed+ quabenixInvoice.CompletedReservation.Id, PrintAlign.Left);
                            // The date uses the short date format. A SelectedMeal of 5 prints the
                            // cold-meal label instead of the meal label followed by the number.
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForDay + quabenixInvoice.CompletedReservation.ForDay.ToShortDateString() + Localize.QuabenixShift + quabenixInvoice.CompletedReservation.SelectedTime + " " + (quabenixInvoice.CompletedReservation.SelectedMeal == 5 ? Localize.QuabenixColdMeal : Localize.QuabenixMeal + " "+quabenixInvoice.CompletedReservation.SelectedMeal) , PrintAlign.Left);
                        }
                        if (quabenixInvoice.AddedReservation != null)
                        {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.QuabenixNewReservation + quabenixInvoice.AddedReservation.Id, PrintAlign.Left);
                            PosPrinterHelpers.PrintTextAlign(ref _printParams,  Localize.ForDay + quabenixInvoice.AddedReservation.ForDay.ToShortDateString() + Localize.QuabenixShift + quabenixInvoice.AddedReservation.SelectedTime + " " + (quabenixInvoice.AddedReservation.SelectedMeal == 5 ? Localize.QuabenixColdMeal : Localize.QuabenixMeal + " " + quabenixInvoice.AddedReservation.SelectedMeal), PrintAlign.Left);
                        }
                     
                        _printParams.YPos += 3;
                    }
                }

                // The staff name is printed here only when StaffPrintLoc is -1. Staff printing
                // with any other StaffPrintLoc value does not happen in this method.
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == -1)
                {
                    var prefix = printerSet.StaffPrefix + " " + _inv.StaffName;
                    // If prefix and name fit in one line they are printed together. Otherwise the
                    // prefix gets its own line and the name is truncated to the print width on the
                    // next line.
                    if (TextTruncator.TextSize(prefix, _printParams.PrintFont) < _printParams.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, prefix, (PrintAlign)printerSet.StaffPrintAlign);
                    }
                    else
                    {

                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix, (PrintAlign)printerSet.StaffPrintAlign);
                        var name = TextTruncator.TruncateText(_inv.StaffName, (int)_printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, name, (PrintAlign)printerSet.StaffPrintAlign);
                    }

                    _printParams.YPos += 2;
                }

                if (!string.IsNullOrEmpty(_inv.Comment))
                {
                    // A comment wider than PrintWidth is split into lines, and printing stops at
                    // the first empty line the split returns.
                    if (TextTruncator.TextSize(_inv.Comment, _printParams.PrintFont) > printerSet.PrintWidth)
                    {
                        foreach (var line in TextTruncator.SplitIntoLines(_inv.Comment, printerSet.PrintWidth,
                            _printParams.PrintFont))
                        {
                            if (string.IsNullOrEmpty(line))
                                break;
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, line, PrintAlign.Left);
                        }
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Comment, PrintAlign.Left);
                    }
                }

                if (_inv != null)
                {
                    // The EOR and ZOI line is printed in the small font with wrapping, then the
                    // normal font is restored for the footer.
                    _printParams.UseSmallFont();
                    PosPrinterHelpers.PrintTextLineWrap(ref _printParams, Localize.EorPrefix + _inv.EOR + " " +
                                                                       Localize.ZoiPrefix + _inv.ZOI);
                    _printParams.UseNormalFont();
                }

                _printParams.YPos += 3;
                // Each footer line uses the footer's alignment setting, cast to PrintAlign.
                foreach (var f in printerSet.Footer.Lines)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, f, (PrintAlign)printerSet.Footer.Alingment);
                }
            }
            catch (Exception e)
            {
                // Logs and rethrows with the original stack, so the caller still sees the failure
                // after logging.
                Log.Error(e, "Error Print - PosInvoiceCompact ");
                throw;
            }
        }

        /// <summary>
        /// Prints one item's name, with an optional product number wrapped in parentheses when it
        /// is not empty. Every printed line is truncated to the print width minus 2.
        /// </summary>
        private void PrintItemName(PrinterDTO2.PrintInvoiceItem item, string productNumber = "")
        {
            if (!string.IsNullOrEmpty(productNumber))
                productNumber = "(" + productNumber + ")";

            if (_multiLine)
            {
                // Splits on CRLF or LF. Only the first part gets the number prefix: the name
                // "A\nB" with number "42" prints "(42)A" and then "B".
                var lines = item.ProductName.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                for (int i = 0; i < lines.Length; i++)
                {
                    // prvo pisi iz product id, potem se oz;
                    var l = TextTruncator.TruncateText(((i == 0 ? productNumber : "") + lines[i]), (int)_printParams.Width - 2, _printParams);
                    // The last name line passes false, and every earlier line passes true.
                    PosPrinterHelpers.PrintTextLine(ref _printParams, l, i != lines.Length - 1);
                }
            }
            else
            {
                var l = TextTruncator.TruncateText(productNumber + item.ProductName, (int)_printParams.Width - 2, _printParams);
                PosPrinterHelpers.PrintTextLine(ref _printParams, l, true);
            }
        }

        /// <summary>
        /// Prints the buyer block only when the setting is on, a client exists and its ClientID is
        /// not 1.
        /// </summary>
        void PrintClient(PosPrinterSettings printerSet)
        {
            if (!printerSet.PrintClient || _inv.Client == null || _inv.Client.ClientID == 1) return;

            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForClient, PrintAlign.Left);
            _printParams.YPos += 2;

            if (_inv.Client.IsFirm)
            {
                // Firm names wider than PrintWidth are split into lines and stop at the first
                // empty one. Names that fit get a leading space like the address lines below.
                if (TextTruncator.TextSize(_inv.Client.Name, _printParams.PrintFont) > printerSet.PrintWidth)
                {
                    foreach (var line in TextTruncator.SplitIntoLines(_inv.Client.Name, printerSet.PrintWidth,
                        _printParams.PrintFont))
                    {
                        if (string.IsNullOrEmpty(line))
                            break;
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, line, PrintAlign.Left);
                    }
                }
                else
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, " " + _inv.Client.Name, PrintAlign.Left);
                }

                PosPrinterHelpers.PrintTextAlign(ref _printParams, " " + _inv.Client.Address, PrintAlign.Left);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, " " + _inv.Client.PostNum + " " + _inv.Client.PostName,
                    PrintAlign.Left);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.TaxIdNumber + _inv.Client.TaxNumber, PrintAlign.Left);
            }
            else
            {
                // A private person's full name stays on one line when it fits, otherwise first and
                // last name go on separate lines.
                if (TextTruncator.TextSize(_inv.Client.FirstName + " " + _inv.Client.LastName, _printParams.PrintFont) > printerSet.PrintWidth)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.FirstName, PrintAlign.Left);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.LastName, PrintAlign.Left);
                }
                else
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.FirstName + " " + _inv.Client.LastName, PrintAlign.Left);
                }
            }

            // The gap is added after either branch, so the first rule is spaced the same for firms
            // and persons.
            _printParams.YPos += 3;
        }


        /// <summary>
        /// Releases the PrintParams from the last Print when called with disposing true. Before any
        /// Print the field is null and nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _printParams != null)
            {
                _printParams.Dispose();
            }
        }
    }
}
