/*
 * Draws one invoice receipt onto a GDI+ Graphics surface for a POS printer, from top to bottom:
 * header, client, staff, invoice number and date, items, discounts, total, tax or exemption
 * wording, comment, payment, location, loyalty or credit blocks, EOR/ZOI codes, a QR code and the
 * footer. Print creates a fresh PrintParams cursor and passes it by ref to every helper, so each
 * helper can move YPos. The small YPos increments between calls set the gaps between sections.
 * PrintClient reads that same cursor, so it may only run after Print has created it. Dispose
 * releases the cursor, and any exception is logged and then rethrown.
 */
using System;
using System.Drawing;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using ZXing;
using ZXing.QrCode;

namespace EldaRex.Graphic
{
    /// <summary>
    /// Holds one invoice and its layout flags, which are all fixed in the constructor. Only the
    /// drawing cursor changes, and Print replaces it on every call.
    /// </summary>
    internal class PosInvoice : IPosPrint
    {
        /// <summary>
        /// The drawing cursor shared by Print and PrintClient. It stays null until Print runs, and
        /// Dispose checks for that null.
        /// </summary>
        private PrintParams _printParams;

        private readonly ETaxInvoice _inv;
        /// <summary>
        /// When true, ProductName is split at line breaks and each piece is printed on its own row;
        /// otherwise the name is printed as one truncated row.
        /// </summary>
        private readonly bool _multiLine;
        /// <summary>
        /// Used only for items that are not QuabenixInvoiceItem, and only when product numbers are
        /// off. It adds the unit price to the quantity line.
        /// </summary>
        private readonly bool _printQuantities;
        private readonly bool _twoLineCodes;
        /// <summary>
        /// When true, both the payment type line and the IBAN line are left out.
        /// </summary>
        private readonly bool _noPaymentTypePrint;

        /// <summary>
        /// twoLineCode and noPaymentTypePrint default to false, so callers passing three arguments
        /// get payment lines printed.
        /// </summary>
        public PosInvoice(ETaxInvoice inv, bool multiLine,bool printQuantities, bool twoLineCode = false, bool noPaymentTypePrint = false)
        {
            _inv = inv;
            _multiLine = multiLine;
            _printQuantities = printQuantities;
            _twoLineCodes = twoLineCode;
            _noPaymentTypePrint = noPaymentTypePrint;
        }


        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try {



                // A new cursor is made for each print, with a width taken from PrintWidth. Every
                // later width check reads either this Width or PrintWidth directly.
                _printParams = new PrintParams(g,
                                               0,
                                               5,
                                               printerSet.PrintWidth,
                                               printerSet);

                _printParams.YPos += 3;
                // Print header
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);

                _printParams.YPos += 3;


                PrintClient(printerSet);


                // The default prefix is written back into the shared settings object. It persists
                // for later prints with the same settings and is reused by the bottom staff block.
                if (string.IsNullOrEmpty(printerSet.StaffPrefix)) {
                    printerSet.StaffPrefix = Localize.DefaultStaffLinePrefix;
                }
                // StaffPrintLoc 1 puts the staff line here, under the client block. Any other
                // value moves it below the loyalty blocks. StaffPrintAlign is cast straight to
                // PrintAlign.
                if (printerSet.StaffPrintLoc == 1) {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix + " " + _inv.StaffName, (PrintAlign)printerSet.StaffPrintAlign);
                    _printParams.YPos += 5;
                }

                // A Copy of 0 or less prints nothing. A Copy of 2 prints the Copy label directly
                // followed by "2", centred.
                if(_inv.Copy > 0) {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.Copy + _inv.Copy, PrintAlign.Center, true);
                    _printParams.YPos += 5;
                }


                // The advance heading uses the large total font. The font is switched back
                // straight away so that the invoice number and later rows use the normal font.
                if (_inv.IsAvans) {
                    _printParams.YPos += 5;
                    _printParams.UseTotalFont();
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.AvansInvoiceHeader, PrintAlign.Center, true);
                    _printParams.UseNormalFont();
                    _printParams.YPos += 8;
                }


                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceNumber + _inv.Number, PrintAlign.Left, true);
                _printParams.YPos += 5;
                // The date call passes no trailing true, so the time is drawn on the same row at
                // the right edge. The true on the time call then ends that row.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + _inv.InvDate.ToShortDateString(), PrintAlign.Left);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceTime + _inv.InvDate.ToShortTimeString(), PrintAlign.Right, true);
                _printParams.YPos += 3;
                PosPrinterHelpers.DrawLine(ref _printParams);
                // Each item produces a quantity line, then one or more name rows, and finally
                // PriceSum right-aligned on the last name row.
                foreach (var item in _inv.Items) {
                    // Quabenix items always show quantity with two decimals and price per unit in
                    // currency format. For example, 1.5 kg at 2 gives "1.50 kg(2.00/kg)", with the
                    // currency symbol taken from the current culture.
                    var itemQuabenix = item as QuabenixInvoiceItem;
                    if (itemQuabenix != null) {
                        var unit = itemQuabenix.Unit;
                        if (printerSet.PrintProductNumbers) {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, itemQuabenix.ProductNumber + "(" + (itemQuabenix.Quantity).ToString("N2") + " " + unit + ")" + Localize.CashPerUnit + (itemQuabenix.Price.ToString("C2")) + "/" + unit, PrintAlign.Left, true);
                        } else {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, (itemQuabenix.Quantity).ToString("N2") + " " + unit + "(" + (itemQuabenix.Price.ToString("C2")) + "/" + unit + ")", PrintAlign.Left, true);
                        }
                    } else {
                        // Product numbers take precedence over _printQuantities. An empty Unit
                        // falls back to Localize.PosQuantity in the first and last branches, but
                        // not in the price branch, which prints the empty unit as it is.
                        if (printerSet.PrintProductNumbers) {
                            PosPrinterHelpers.PrintTextLine(ref _printParams, item.ProductNumber + "(" + PosBasics.DoFormat(item.Quantity) + " " + (string.IsNullOrEmpty(item.Unit) ? Localize.PosQuantity : item.Unit)   + ")", true); 
                        } else if (_printQuantities ) {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, PosBasics.DoFormat(item.Quantity) + " " + item.Unit + " (" + item.Price.ToString("C2") + "/" + item.Unit + ")", PrintAlign.Left, true);
                        } else {
                            PosPrinterHelpers.PrintTextLine(ref _printParams, PosBasics.DoFormat(item.Quantity) + " " + (string.IsNullOrEmpty(item.Unit) ? Localize.PosQuantity : item.Unit),  true);
                        }
                    }

                    // Pieces are split on CRLF or LF and truncated to Width minus 30, which keeps
                    // them out of the right strip where the price goes. Only the last piece is
                    // printed without ending its row, so PriceSum shares that row. For
                    // "Pizza\nlarge", "Pizza" ends its row and "large" is followed by the price.
                    if (_multiLine) {
                        var lines = item.ProductName.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for (var i = 0; i < lines.Length; i++) {
                            var txt = TextTruncator.TruncateText(lines[i], (int)(_printParams.Width - 30), _printParams);
                            PosPrinterHelpers.PrintTextLine(ref _printParams, txt, i != lines.Length - 1);
                        }
                    } else {
                        // The name is truncated to the same Width minus 30 as in multi-line mode,
                        // and PriceSum is then drawn right-aligned.
                        var txt = TextTruncator.TruncateText(item.ProductName, (int)(_printParams.Width - 30), _printParams);
                        PosPrinterHelpers.PrintTextLine(ref _printParams, txt);
                    }
                   

                    PosPrinterHelpers.PrintTextAlign(ref _printParams, item.PriceSum.ToString("C2"), PrintAlign.Right, true);
                   
                }
                // Moves the cursor down past the last item row before drawing the separator.
                _printParams.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParams);


                _printParams.YPos += 5;


                // Togalja Totals
                if (_inv.PopByProduct > 0 || _inv.TotalPopOnInvoice > 0)
                {
                    // This block is entered only if at least one discount is positive, and each
                    // row appears only for its own positive amount. The separator is drawn only
                    // when a discount was printed.
                    if (_inv.PopByProduct > 0) {
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosDiscountProduct);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.PopByProduct.ToString("C2"), PrintAlign.Right, true);
                    } 

                    if (_inv.TotalPopOnInvoice > 0) {
                        // The percentage is appended only when it is positive. For example, 10
                        // adds " (10%)" after the label; 0 adds nothing.
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosDiscountInvoice + (_inv.DiscountOnInvInPercent > 0 ? " (" + _inv.DiscountOnInvInPercent + "%)" : ""));
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.TotalPopOnInvoice.ToString("C2"), PrintAlign.Right, true);
                    }

                    _printParams.YPos += 5;
                    PosPrinterHelpers.DrawLine(ref _printParams);
                }



                // The total uses the large font, and the font is restored so that the tax lines
                // print in normal size.
                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosTotalToPay);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Total.ToString("C2"), PrintAlign.Right, true);
                _printParams.UseNormalFont();



                _printParams.GoToNextLine();


                if (_inv.Taxed) {
                    // The arguments tell PrintTaxes whether the total is zero and whether the
                    // paper counts as wide, meaning PrintWidth is greater than SmallBigDelimiter.
                    PosBasics.PrintTaxes(ref _printParams, _inv.Taxes, _inv.Total == 0, printerSet.PrintWidth > printerSet.SmallBigDelimiter,true);
                    _printParams.GoToNextLine();
                } else {
                    // Without taxes, exactly one statement is printed. Article101 wins over
                    // Article42, and the three-part statement is used when neither flag is set.
                    if (_inv.IsArticle101) {
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.Article101Statment, true);
                        _printParams.YPos += 3;
                    } else if (_inv.IsArticle42) {
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.Article42Statment1, true);
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.Article42Statment2, true);
                        _printParams.YPos += 3;
                    } else {
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart1, true);
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart2, true);
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart3, true);
                        _printParams.YPos += 3;
                    }
                   

                }

                if (!string.IsNullOrEmpty(_inv.Comment)) {
                    // Splits only on Environment.NewLine, so a line ending that differs from it
                    // stays inside one segment. Empty segments are skipped, which drops blank
                    // lines from the comment.
                    var lineBreakSplits = _inv.Comment.Split(new []{Environment.NewLine}, StringSplitOptions.None);

                    foreach (var s in lineBreakSplits) {
                        if(string.IsNullOrEmpty(s))
                            continue;
                        // A segment wider than PrintWidth is wrapped by SplitIntoLines. Printing
                        // stops at the first empty wrapped line, and any later lines are not
                        // printed.
                        if (TextTruncator.TextSize(s, _printParams.PrintFont) > printerSet.PrintWidth) {
                            var lines = TextTruncator.SplitIntoLines(s,
                                printerSet.PrintWidth,
                                _printParams.PrintFont);
                            foreach (var line in lines) {
                                if (string.IsNullOrEmpty(line)) {
                                    // All lines are printed (i.e. every line is empty)
                                    break;
                                }
                                PosPrinterHelpers.PrintTextAlign(ref _printParams, line, PrintAlign.Left, true);
                            }
                        }
                        else
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, s, PrintAlign.Left, true);
                    }
                   
                }

                if (!_noPaymentTypePrint) {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PaymentType + _inv.PaymentTypeName, PrintAlign.Left, true);
                    if (!string.IsNullOrEmpty(_inv.IBAN))
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.IBAN, PrintAlign.Left, true);
                }

                // The location line is printed for every invoice, whatever the payment flag.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.LocationPrefix + " " + _inv.Location, PrintAlign.Left, true);


                // Daltatia specifika
                if (_inv is DaltatiaInvoice daltatia) {
                    // The loyalty block appears only when ClientID is greater than 1, so IDs 0 and
                    // 1 print nothing. Each points row is drawn as a left label with the N0 value
                    // at the right of the same row.
                    if (daltatia.Bonuses.ClientID > 1) {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, daltatia.Bonuses.Heading, PrintAlign.Center, true);
                        _printParams.YPos += 3;
                        PosPrinterHelpers.DrawLine(ref _printParams);
                        _printParams.YPos += 2;
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.DaltatiaMember + daltatia.Bonuses.ClientName, PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PointsBefore, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, daltatia.Bonuses.PointsBefore.ToString("N0"), PrintAlign.Right, true);

                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PointsAfter, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, daltatia.Bonuses.PointsAfter.ToString("N0"), PrintAlign.Right, true);
                        _printParams.YPos += 3;
                        foreach (var x in daltatia.Bonuses.BonusLines) {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, x, PrintAlign.Left, true);
                        }
                    }
                }

                // Quabenix specifika
                if (_inv is QuabenixInvoice quabenix) {
                    // Uses the same ClientID greater than 1 rule as the Daltatia block. Credit
                    // values are printed in currency format as label/value pairs on one row.
                    if (quabenix.ClientID > 1) {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, quabenix.Heading, PrintAlign.Center, true);
                        _printParams.YPos += 3;
                        PosPrinterHelpers.DrawLine(ref _printParams);
                        _printParams.YPos += 2;

                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.QuabenixWorker + quabenix.ClientName, PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CardNumber + quabenix.CardNumber, PrintAlign.Left, true);

                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CreditBefore, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, quabenix.CreditBefor.ToString("C2"), PrintAlign.Right, true);

                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.CreditAfter, PrintAlign.Left, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, quabenix.CreditAfter.ToString("C2"), PrintAlign.Right, true);

                        if (quabenix.CompletedReservation != null) {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.QuabenixReservationClosed + quabenix.CompletedReservation.Id, PrintAlign.Left, true);
                            // A SelectedMeal of 5 prints the cold meal label; any other value
                            // prints the meal label and the number. For example, 2 gives the meal
                            // label followed by " 2".
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForDay + quabenix.CompletedReservation.ForDay.ToShortDateString() + Localize.QuabenixShift + quabenix.CompletedReservation.SelectedTime +
                                " " + (quabenix.CompletedReservation.SelectedMeal == 5 ? Localize.QuabenixColdMeal : Localize.QuabenixMeal + " " + quabenix.CompletedReservation.SelectedMeal), PrintAlign.Left, true);
                        }

                        if (quabenix.AddedReservation != null) {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.QuabenixNewReservation + quabenix.AddedReservation.Id, PrintAlign.Left, true);
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForDay + quabenix.AddedReservation.ForDay.ToShortDateString() + Localize.QuabenixShift + quabenix.AddedReservation.SelectedTime +
                                " " + (quabenix.AddedReservation.SelectedMeal == 5 ? Localize.QuabenixColdMeal : Localize.QuabenixMeal + " " + quabenix.AddedReservation.SelectedMeal), PrintAlign.Left, true);
                        }

                        _printParams.YPos += 3;
                    }
                }


                // If the prefix plus the name fits within Width, it is printed on one row.
                // Otherwise the prefix gets its own row and the name is truncated to the full
                // Width on the next row.
                if(printerSet.StaffPrintLoc != 1) {
                    string txt = printerSet.StaffPrefix + " " + _inv.StaffName;


                    if(TextTruncator.TextSize(txt, _printParams.PrintFont) < _printParams.Width) {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, txt, (PrintAlign)printerSet.StaffPrintAlign, true);
                    } else {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix, (PrintAlign)printerSet.StaffPrintAlign, true);
                        txt = TextTruncator.TruncateText(_inv.StaffName, (int)_printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, txt, (PrintAlign)printerSet.StaffPrintAlign, true);
                    }

                    _printParams.YPos += 5;
                }


                if (_inv != null) {
                    // Print EOR and ZOI
                    if (printerSet.PrintWidth > printerSet.SmallBigDelimiter) {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.EorPrefix + _inv.EOR, PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ZoiPrefix + _inv.ZOI, PrintAlign.Left, true);
                    } else {
                        if (!string.IsNullOrEmpty(_inv.EOR)) {
                            var eorFirstLineLength = _inv.EOR.Length/2;

                            var eor = _inv.EOR.Substring(0, eorFirstLineLength);
                            var eor2 = _inv.EOR.Substring(eorFirstLineLength, eorFirstLineLength);

                            PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.EorPrefix + eor, PrintAlign.Left, true);
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, eor2, PrintAlign.Left, true);                           

                        }

                        var zoiFirstLineLength = _inv.ZOI.Length/2;

                        var zoi = _inv.ZOI.Substring(0, zoiFirstLineLength);
                        var zoi2 = _inv.ZOI.Substring(zoiFirstLineLength, zoiFirstLineLength);

                        PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ZoiPrefix + zoi, PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, zoi2, PrintAlign.Left, true);

                    }

                    // Print the barcode
                    if (!printerSet.BigQR) {
                        // No size is set here, so the QR code uses ZXing's default dimensions.
                        var write = new BarcodeWriter {
                            Format = BarcodeFormat.QR_CODE,

                        };

                        // The encoded bitmap is copied into a new Bitmap before drawing, and both
                        // are disposed when the using statements end.
                        using (var qrBitmap = write.Write(_inv.QR))
                        using (var barcodeBitmap = new Bitmap(qrBitmap))
                            PosPrinterHelpers.Draw(ref _printParams,barcodeBitmap , PrintAlign.Center,true);


                    } else {

                        // Large QR mode uses BigQrSize for both sides, or 148 when the setting is
                        // null, so the code is always square.
                        var write = new BarcodeWriter {
                            Format = BarcodeFormat.QR_CODE,
                            Options = new QrCodeEncodingOptions() {
                                Width = printerSet.BigQrSize ?? 148,
                                Height = printerSet.BigQrSize ?? 148,
                            }
                        }; 

                        using (var qrBitmap = write.Write(_inv.QR))
                        using (var barcodeBitmap = new Bitmap(qrBitmap))
                            PosPrinterHelpers.Draw(ref _printParams, barcodeBitmap, PrintAlign.Center, true);


                    }
                }

                // Footer lines are printed last, each with Footer.Alingment cast to PrintAlign.
                foreach (var s in printerSet.Footer.Lines) {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, s, (PrintAlign)printerSet.Footer.Alingment, true);
                }

            }
            catch (Exception ex)
            {
                // The error is logged through NLog with the exception, and throw rethrows it with
                // its stack trace intact, so the caller still sees the failure.
                Log.Error(ex, "Error Print - PosInvoice ");
                throw;
            }
        }





        /// <summary>
        /// Prints the buyer block only when the setting is on, Client is not null and ClientID is
        /// not 1. ClientID 0 is printed here, unlike the ClientID greater than 1 rule in the
        /// loyalty blocks. It writes through _printParams, so Print must have created the cursor
        /// first.
        /// </summary>
        private void PrintClient(PosPrinterSettings printerSet)
        {
            // Print client


        
            if(printerSet.PrintClient && _inv.Client != null && _inv.Client.ClientID != 1) {
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForClient, PrintAlign.Left,true);
                _printParams.YPos += 2;
                if (_inv.Client.IsFirm) {


                    // A name wider than PrintWidth is wrapped and printed without the leading
                    // space that a short name gets.
                    if(TextTruncator.TextSize(_inv.Client.Name, _printParams.PrintFont) > printerSet.PrintWidth) {
                        // Biznis kupuvac so dolgo ime
                        var lines = TextTruncator.SplitIntoLines(_inv.Client.Name,
                            printerSet.PrintWidth,
                            _printParams.PrintFont);

                        foreach(var line in lines) {
                            if(string.IsNullOrEmpty(line)) {
                                // All lines are printed (i.e. every line is empty)
                                break;
                            }
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, line, PrintAlign.Left, true);
                        }
                    } else {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, " " + _inv.Client.Name, PrintAlign.Left, true);
                    }

                    

                    PosPrinterHelpers.PrintTextAlign(ref _printParams, " " + _inv.Client.Address, PrintAlign.Left, true);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, " " + _inv.Client.PostNum + " " + _inv.Client.PostName, PrintAlign.Left, true);
                    // The tax number label depends on IsTaxable, and the number is appended
                    // directly after it.
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, (_inv.Client.IsTaxable ? Localize.TaxIdNumberTaxed : Localize.TaxIdNumber) + _inv.Client.TaxNumber, PrintAlign.Left, true);
                } else {
                    // If the full name is too wide, first and last name go on separate rows, each
                    // printed untruncated.
                    if (TextTruncator.TextSize(_inv.Client.FirstName + " " + _inv.Client.LastName, _printParams.PrintFont) > printerSet.PrintWidth) {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.FirstName, PrintAlign.Left, true);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.LastName, PrintAlign.Left, true);
                    } else {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.FirstName + " " + _inv.Client.LastName, PrintAlign.Left, true);
                    }                    
                }
                _printParams.YPos += 3;
            }
        }

        #region IPosPrint implementation


        /// <summary>
        /// A single NLog logger shared by all instances, used only by Print's error handler.
        /// </summary>
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public bool HasMorePages { get; set; }

        /// <summary>
        /// Standard dispose pattern; the work is done in Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        /// <summary>
        /// Releases the cursor only on explicit disposal and only if Print has created it. An
        /// instance that never printed has nothing to release.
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
