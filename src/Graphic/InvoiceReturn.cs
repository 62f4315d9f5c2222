/*
 * Prints one receipt page for an invoice return. Print lays out, in order: the shared header, an
 * optional staff line, the return and source invoice numbers, date and time, one block per
 * returned item, the returned total, tax lines or a no-tax statement, payment type, an optional
 * staff line at the bottom, the comment and the footer. Exceptions are logged and rethrown so the
 * print loop sees them.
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
    internal class InvoiceReturn : IPosPrint
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly PrintInvoiceReturn _inv;
        private readonly SettingsManager _settingsManager;
        private PrintParams _printParams;

        public InvoiceReturn(SettingsManager settingsManager, PrintInvoiceReturn inv)
        {
            _settingsManager = settingsManager;
            _inv = inv;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Never set in this class, so it stays false and printing stops after one page.
        /// </summary>
        public bool HasMorePages { get; set; }

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                // A fresh PrintParams for each call, kept in a field so Dispose can release it.
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParams.YPos += 3;
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines,printerSet.LineAfterHeader);
                _printParams.GoToNextLine();

                _printParams.GoToNextLine();

                // StaffPrintLoc 1 puts the staff name above the invoice numbers, and -1 puts it
                // after the payment type. Any other value prints no staff line.
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix + " " + _inv.StaffName, (PrintAlign) printerSet.StaffPrintAlign, true);
                    _printParams.YPos += 5;
                }
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceReturnNumber + _inv.Number, PrintAlign.Left, true);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceReturnSourceNumber + _inv.SourceInvoiceNumber, PrintAlign.Left, true);
              
                _printParams.YPos += 5;
                // Date on the left and time on the right share one line; only the time call moves
                // to the next line.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + _inv.InvReturnDate.ToShortDateString(),
                    PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceTime + _inv.InvReturnDate.ToShortTimeString(),
                    PrintAlign.Right, true);

                _printParams.YPos += 3;
                PosPrinterHelpers.DrawLine(ref _printParams);

                foreach (PrintInvoiceReturnItem itm in _inv.Items)
                {
                    // A Pos2InvoiceReturnItem brings its own Unit, and the generic quantity label
                    // is used when that Unit is empty. Other items always use the generic label.
                    // With PrintProductNumbers the line reads "number (qty unit)", otherwise "qty
                    // unit".
                    if (itm is Pos2InvoiceReturnItem v2Prod)
                    {
                        if (printerSet.PrintProductNumbers)
                            PosPrinterHelpers.PrintTextLine(ref _printParams, v2Prod.ProductNumber + " (" + v2Prod.Quantity + " " + (string.IsNullOrEmpty(v2Prod.Unit)?Localize.PosQuantity:v2Prod.Unit) + ")",true);
                        else
                        PosPrinterHelpers.PrintTextLine(ref _printParams, v2Prod.Quantity + " " +
                                                  (string.IsNullOrEmpty(v2Prod.Unit)
                                                      ? Localize.PosQuantity
                                                      : v2Prod.Unit), true);
                    }
                    else
                    {
                        if (printerSet.PrintProductNumbers)
                            PosPrinterHelpers.PrintTextLine(ref _printParams, itm.ProductNumber + " (" + itm.Quantity + " " + Localize.PosQuantity + ")", true);
                        else
                            PosPrinterHelpers.PrintTextLine(ref _printParams, itm.Quantity + " " + Localize.PosQuantity, true);
                    }
                    

                    // The name is cut to Width - 30 so the price fits on its right.
                    var text = TextTruncator.TruncateText(itm.ProductName, (int) (_printParams.Width - 30), _printParams);
                    PosPrinterHelpers.PrintTextLine(ref _printParams, text, false);

                    decimal itemPriceSum;
                    // Taxed returns show the gross price: PriceSum plus Ddv percent of it, e.g.
                    // 10.00 at a Ddv of 22 gives 10.00 + 2.20 = 12.20. Untaxed returns show
                    // PriceSum as it is.
                    if (_inv.Taxed)
                    {
                        itemPriceSum = itm.PriceSum + itm.PriceSum*(itm.Ddv/100);
                    }
                    else
                    {
                        itemPriceSum = itm.PriceSum;
                    }
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, itemPriceSum.ToString("C2"), PrintAlign.Right, true);
                }
                _printParams.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParams);
                _printParams.YPos += 5;
                PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosTotalReturned, false);
                // The total comes from _inv.Total, not from the item rows above.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Total.ToString("C2"), PrintAlign.Right, true);
                _printParams.GoToNextLine();
                // Taxed returns get their tax breakdown from PosBasics.PrintTaxes. It is passed
                // whether the total is zero and whether the print width exceeds SmallBigDelimiter.
                // Untaxed returns get the three-part statement instead.
                if (_inv.Taxed)
                {
                    PosBasics.PrintTaxes(ref _printParams, _inv.Taxes, _inv.Total == 0, printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, false);
                    _printParams.GoToNextLine();
                }
                else
                {
                    PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart1, true);
                    PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart2, true);
                    PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.NoDDVStatmentPart3, true);
                    _printParams.YPos += 3;
                }

                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PaymentType + _inv.PaymentTypeName, PrintAlign.Left, true);
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == -1)
                {
                    var termLine = printerSet.StaffPrefix + " " + _inv.StaffName;
                    // If the prefix and the name fit the print width they share one line.
                    // Otherwise the prefix goes on its own line and the name follows, cut to the
                    // full width.
                    if (TextTruncator.TextSize(termLine, _printParams.PrintFont) < _printParams.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, termLine, (PrintAlign) printerSet.StaffPrintAlign, true);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix, (PrintAlign) printerSet.StaffPrintAlign, true);
                        termLine = TextTruncator.TruncateText(_inv.StaffName, (int) _printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, termLine, (PrintAlign) printerSet.StaffPrintAlign, true);
                    }
                    _printParams.YPos += 5;
                }
                if (!string.IsNullOrEmpty(_inv.Comment))
                {
                    // A comment wider than PrintWidth is split into lines, and printing stops at
                    // the first empty line that comes back.
                    if (TextTruncator.TextSize(_inv.Comment,_printParams.PrintFont)>printerSet.PrintWidth)
                    {
                       var coms= TextTruncator.SplitIntoLines(_inv.Comment, printerSet.PrintWidth,_printParams.PrintFont);
                        foreach (var com in coms)
                        {
                            if (String.IsNullOrEmpty(com))
                                break;
                            PosPrinterHelpers.PrintTextAlign(ref _printParams, com,PrintAlign.Left,true); 
                        }
                    }
                    else
                    {
                      PosPrinterHelpers.PrintTextAlign(ref _printParams, _inv.Comment,PrintAlign.Left,true);  
                    }
                }

                // Footer lines, each using the footer alignment from settings.
                foreach (string s in printerSet.Footer.Lines)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, s, (PrintAlign) printerSet.Footer.Alingment, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Print - PosInvoiceReturn ");
                throw;
            }
        }
        /// <summary>
        /// Only the PrintParams from the last Print call is released.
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
