/*
 * Draws a delivery note for a point-of-sale printer onto a Graphics surface, working from an
 * ETaxInvoice. Print builds a fresh PrintParams and passes it by reference through the PosBasics
 * and PosPrinterHelpers calls, which advance its vertical position as each block is drawn. The
 * blocks are drawn in a fixed order: header, client, number and date, item rows, discounts, total,
 * taxes, payment data, staff name, comment and footer. PrintClient is only meant to run inside
 * Print, because it relies on _printParams already being set. Dispose releases the PrintParams
 * left behind by the last Print call.
 */
using System;
using System.Drawing;
using EldaRex.Graphic.helpers;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using Attribute = PrinterDTO2.Attribute;

namespace EldaRex.Graphic
{
    internal class PosDeliveryNote : IPosPrint
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly ETaxInvoice _inv;
        private readonly bool _multiLine;
        private readonly bool _printQuantities;
        private readonly bool _twoLineCodes;
        /// <summary>
        /// Print assigns this and passes it by ref to every helper, so a helper may replace it;
        /// always read the field after a call rather than keeping a copy.
        /// </summary>
        private PrintParams _printParams;

        public PosDeliveryNote(ETaxInvoice inv, bool multiLine, bool printQuantities, bool twoLineCode = false)
        {
            _inv = inv;
            _multiLine = multiLine;
            _printQuantities = printQuantities;
            _twoLineCodes = twoLineCode;
        }

        /// <summary>
        /// Standard dispose pattern: the work is in Dispose(bool), and finalization is suppressed
        /// because that overload already released the PrintParams.
        /// </summary>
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
                // A new PrintParams is built on every call, so no layout position or font state
                // carries over from an earlier Print.
                _printParams = new PrintParams(g, 0f, 5f,printerSet.PrintWidth,printerSet);

                _printParams.YPos += 3;
                // The 3-unit gap before the header and the 3-unit gap after it are applied to YPos
                // directly, outside the helper.
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);

                _printParams.YPos += 3;

                // PrintClient draws nothing unless the settings and the client pass its checks, so
                // this block may add no height at all.
                PrintClient(printerSet);

                // The staff line is printed here, near the top, only when StaffPrintLoc is 1. A
                // value of -1 prints it near the end instead, and any other value prints it
                // nowhere.
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix + " " + _inv.StaffName, (PrintAlign)printerSet.StaffPrintAlign, true);
                    _printParams.YPos += 5;
                }

                PosPrinterHelpers.PrintTextAlign(ref _printParams,$"{Localize.DeliveryNoteNumber}{_inv.Number}", PrintAlign.Left);
                _printParams.YPos += 5;
                // The date is left-aligned and the time right-aligned. Only the date call passes
                // false as its last argument; the time call uses the helper's default.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + _inv.InvDate.ToShortDateString(), PrintAlign.Left,false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceTime + _inv.InvDate.ToShortTimeString(), PrintAlign.Right);

                _printParams.YPos += 3;

                

                PosPrinterHelpers.DrawLine(ref _printParams);
                
                // Each item gets a quantity or code line, then one or more name lines, then its
                // PriceSum right-aligned.
                foreach (var item in _inv.Items)
                {
                    // QuabenixInvoiceItem rows always show the unit price and format the quantity
                    // with N2, for example 2.5 becomes "2.50". They ignore _printQuantities.
                    var quabenixItem = item as QuabenixInvoiceItem;
                    if (quabenixItem != null)
                    {
                        var unit = quabenixItem.Unit;


                        if (printerSet.PrintProductNumbers)
                        {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, $"{quabenixItem.ProductNumber}({quabenixItem.Quantity.ToString("N2")} {unit}){Localize.CashPerUnit}{quabenixItem.Price.ToString("C2")}/{unit}");
                        }
                        else
                        {
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, $"{quabenixItem.Quantity.ToString("N2")} {unit}({quabenixItem.Price.ToString("C2")}/{unit})");
                        }

                    }
                    else
                    {
                        // For other items, a set PrintProductNumbers wins over _printQuantities.
                        // When Unit is null or empty, the first and third branches fall back to
                        // Localize.PosQuantity.
                        if (printerSet.PrintProductNumbers)
                        {
                            PosPrinterHelpers.PrintTextLine(ref _printParams, item.ProductNumber + "(" + item.Quantity.DoFormat() + " " + (string.IsNullOrEmpty(item.Unit) ? Localize.PosQuantity : item.Unit) + ")", true);
                        }
                        else if (_printQuantities)
                        {
                            // This branch has no fallback for an empty Unit, so "/" may be
                            // followed by nothing.
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, $"{item.Quantity.DoFormat()} {item.Unit} ({item.Price.ToString("C2")}/{item.Unit})");
                        }
                        else
                        {
                            PosPrinterHelpers.PrintTextLine(ref _printParams, item.Quantity.DoFormat() + " " + (string.IsNullOrEmpty(item.Unit) ? Localize.PosQuantity : item.Unit), true);
                        }
                    }


                    if (_multiLine)
                    {
                        // StringSplitOptions.None keeps empty lines, so "A\n\nB" produces three
                        // name lines, the middle one empty.
                        string[] lines = item.ProductName.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for (var line = 0; line < lines.Length; line++)
                        {
                            // The name is truncated to 30 units less than the print width; with a
                            // width of 280 the limit is 250.
                            var txt = TextTruncator.TruncateText(lines[line], (int)(_printParams.Width - 30), _printParams);
                            // Every name line except the last passes true. The last one passes
                            // false, the same as the single-line branch, so the PriceSum call that
                            // follows sees the same state in both modes.
                            PosPrinterHelpers.PrintTextLine(ref _printParams, txt, line != lines.Length - 1);
                        }
                    }
                    else
                    {
                        var txt = TextTruncator.TruncateText(item.ProductName, (int)(_printParams.Width - 30), _printParams);

                        PosPrinterHelpers.PrintTextLine(ref _printParams, txt, false);
                    }

                    PosPrinterHelpers.PrintTextAlign(ref _printParams, item.PriceSum.ToString("C2"), PrintAlign.Right);
                }
                // This runs once after the loop and closes the row the last PriceSum was printed
                // on before the separator line.
                _printParams.GoToNextLine();

                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;

                // The discount block and its closing separator appear only when at least one
                // discount amount is positive.
                if (_inv.PopByProduct > 0 || _inv.TotalPopOnInvoice > 0)
                {
                    if (_inv.PopByProduct > 0)
                    {
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosDiscountProduct, false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.PopByProduct.ToString("C2"), PrintAlign.Right);
                    }

                    if (_inv.TotalPopOnInvoice > 0)
                    {
                        // The percentage is appended only when it is positive; 10 gives " (10%)".
                        PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosDiscountInvoice + (_inv.DiscountOnInvInPercent > 0 ? " (" + _inv.DiscountOnInvInPercent + "%)" : ""), false);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.TotalPopOnInvoice.ToString("C2"), PrintAlign.Right);
                    }
                    _printParams.YPos += 5;
                    PosPrinterHelpers.DrawLine(ref _printParams);
                }

                // Only the "total to pay" label and amount use the total font; the normal font is
                // restored before the next line.
                _printParams.UseTotalFont();
                PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosTotalToPay, false);

                PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Total.ToString("C2"), PrintAlign.Right);
                _printParams.UseNormalFont();
                _printParams.GoToNextLine();

                if (_inv.Taxed)
                {
                    // The call is passed whether the total is exactly zero and whether the print
                    // width is above SmallBigDelimiter.
                    PosBasics.PrintTaxes(ref _printParams, _inv.Taxes, _inv.Total == 0, printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, false);
                    _printParams.GoToNextLine();
                }

                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PaymentType + _inv.PaymentTypeName, PrintAlign.Left);
  
                // The IBAN line is skipped when IBAN is null or empty; the payment type and
                // location lines are always printed.
                if (!string.IsNullOrEmpty(_inv.IBAN))
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.IBAN, PrintAlign.Left);
                }

                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.LocationPrefix + " " + _inv.Location, PrintAlign.Left);

                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == -1)
                {
                    var s = printerSet.StaffPrefix + " " + _inv.StaffName;
                    // When the prefix and name fit within the width, they go on one line.
                    // Otherwise the prefix gets its own line and the name is truncated to the full
                    // width on the next.
                    if (TextTruncator.TextSize(s, _printParams.PrintFont) < _printParams.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, s, (PrintAlign)printerSet.StaffPrintAlign);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix, (PrintAlign)printerSet.StaffPrintAlign);
                        s = TextTruncator.TruncateText(_inv.StaffName, (int)_printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, s, (PrintAlign)printerSet.StaffPrintAlign);
                    }
                    _printParams.YPos += 5;
                }

                if (!string.IsNullOrEmpty(_inv.Comment))
                {
                    // Only a comment wider than PrintWidth is split into lines.
                    if (TextTruncator.TextSize(_inv.Comment, _printParams.PrintFont) > printerSet.PrintWidth)
                    {
                        foreach (string part in TextTruncator.SplitIntoLines(_inv.Comment, printerSet.PrintWidth, _printParams.PrintFont))
                        {
                            // The loop stops at the first empty part, so any text after it is not
                            // printed.
                            if (string.IsNullOrEmpty(part))
                                break;
                            else
                            {
                                PosPrinterHelpers.PrintTextAlign(ref _printParams, part, PrintAlign.Left);
                            }
                        }
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Comment);
                    }
                }


                // Footer lines are printed in order, all with the same footer alignment.
                foreach (var line in printerSet.Footer.Lines)
                {

                    PosPrinterHelpers.PrintTextAlign(ref _printParams, line, (PrintAlign)printerSet.Footer.Alingment);
                }
            }
            catch (Exception ex)
            {
                // The error is logged with this class's tag, and `throw;` rethrows it with its
                // original stack trace intact.
                Log.Error(ex, "Error Print - PosDeliveryNote ");
                throw;
            }
        }

        private void PrintClient(PosPrinterSettings printerSet)
        {
            // The client block is skipped when PrintClient is off, when Client is null, or when
            // ClientID is 1.
            if (printerSet.PrintClient && _inv.Client != null && (_inv.Client.ClientID != 1))
            {
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.ForClient);
                _printParams.YPos += 2;
                // Firms print name, address, postal line and tax number. Other clients print only
                // first and last name.
                if (_inv.Client.IsFirm)
                {
                    // A firm name wider than PrintWidth is split into lines, and printing stops at
                    // the first empty part. A name that fits is printed with a leading space, like
                    // the address lines.
                    if (TextTruncator.TextSize(_inv.Client.Name, _printParams.PrintFont) > printerSet.PrintWidth)
                    {
                        foreach (string part in TextTruncator.SplitIntoLines(_inv.Client.Name, printerSet.PrintWidth, _printParams.PrintFont))
                        {
                            if (string.IsNullOrEmpty(part))
                                break;
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, part);
                        }
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams," " + _inv.Client.Name);
                    }

                    PosPrinterHelpers.PrintTextAlign(ref _printParams," " + _inv.Client.Address);
                    PosPrinterHelpers.PrintTextAlign(ref _printParams," " + _inv.Client.PostNum + " " + _inv.Client.PostName);

                    PosPrinterHelpers.PrintTextAlign(ref _printParams,Localize.TaxIdNumber + _inv.Client.TaxNumber);

                }
                else
                {
                    // When "first last" is too wide, the two names go on separate lines and are
                    // not truncated.
                    if (TextTruncator.TextSize(_inv.Client.FirstName + " " + _inv.Client.LastName, _printParams.PrintFont) > printerSet.PrintWidth)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.FirstName);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.LastName);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Client.FirstName + " " + _inv.Client.LastName);
                    }
                }
                // This gap is added only when the client block was printed.
                _printParams.YPos += 3;
            }
        }

        /// <summary>
        /// Only the PrintParams is released; the invoice is supplied by the caller and is not
        /// disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_printParams != null) _printParams.Dispose();
            }
        }
    }

  
}
