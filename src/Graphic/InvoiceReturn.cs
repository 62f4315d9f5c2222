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
        private PrintParams _printParms;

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

        public bool HasMorePages { get; set; }

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                _printParms = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParms.YPos = (_printParms.YPos + 3);
                PosBasics.PrintHeader(printerSet, ref _printParms, printerSet.BoldLines,printerSet.LineAfterHeader);
                _printParms.GoToNextLine();

                _printParms.GoToNextLine();

                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParms, printerSet.StaffPrefix + " " + _inv.StaffName, (PrintAlign) printerSet.StaffPrintAlign, true);
                    _printParms.YPos += 5;
                }
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PosInvoiceReturnNumber + _inv.Number, PrintAlign.Left, true);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PosInvoiceReturnSourceNumber + _inv.SourceInvoiceNumber, PrintAlign.Left, true);
              
                _printParms.YPos += 5;
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PosInvoiceDate + _inv.InvReturnDate.ToShortDateString(),
                    PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PosInvoiceTime + _inv.InvReturnDate.ToShortTimeString(),
                    PrintAlign.Right, true);

                _printParms.YPos += 3;
                PosPrinterHelpers.DrawLine(ref _printParms);

                foreach (PrintInvoiceReturnItem itm in _inv.Items)
                {
                    if (itm is Pos2InvoiceReturnItem)
                    {
                        var v2Prod = itm as Pos2InvoiceReturnItem;
                        if (printerSet.PrintProductNumbers)
                            PosPrinterHelpers.PrintTextLine(ref _printParms, v2Prod.ProductNumber + " (" + v2Prod.Quantity + " " + (string.IsNullOrEmpty(v2Prod.Unit)?Localize.PosQuantity:v2Prod.Unit) + ")",true);
                        else
                        PosPrinterHelpers.PrintTextLine(ref _printParms, v2Prod.Quantity + " " +
                                                  (string.IsNullOrEmpty(v2Prod.Unit)
                                                      ? Localize.PosQuantity
                                                      : v2Prod.Unit), true);
                    }
                    else
                    {
                        if (printerSet.PrintProductNumbers)
                            PosPrinterHelpers.PrintTextLine(ref _printParms, itm.ProductNumber + " (" + itm.Quantity + " " + Localize.PosQuantity + ")", true);
                        else
                            PosPrinterHelpers.PrintTextLine(ref _printParms, itm.Quantity + " " + Localize.PosQuantity, true);
                    }
                    

                    var text = TextTruncator.TruncateText(itm.ProductName, (int) (_printParms.Width - 30), _printParms);
                    PosPrinterHelpers.PrintTextLine(ref _printParms, text, false);

                    decimal itemPriceSum;
                    if (_inv.Taxed)
                    {
                        itemPriceSum = itm.PriceSum + itm.PriceSum*(itm.Ddv/100);
                    }
                    else
                    {
                        itemPriceSum = itm.PriceSum;
                    }
                    PosPrinterHelpers.PrintTextAlign(ref _printParms, itemPriceSum.ToString("C2"), PrintAlign.Right, true);
                }
                _printParms.GoToNextLine();
                PosPrinterHelpers.DrawLine(ref _printParms);
                _printParms.YPos += 5;
                PosPrinterHelpers.PrintTextLine(ref _printParms, Localize.PosTotalReturned, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, _inv.Total.ToString("C2"), PrintAlign.Right, true);
                _printParms.GoToNextLine();
                if (_inv.Taxed)
                {
                    PosBasics.PrintTaxes(ref _printParms, _inv.Taxes, _inv.Total == 0, printerSet.PrintWidth > printerSet.SmallBigDelimiter, true, false);
                    _printParms.GoToNextLine();
                }
                else
                {
                    PosPrinterHelpers.PrintTextLine(ref _printParms, Localize.NoDDVStatmentPart1, true);
                    PosPrinterHelpers.PrintTextLine(ref _printParms, Localize.NoDDVStatmentPart2, true);
                    PosPrinterHelpers.PrintTextLine(ref _printParms, Localize.NoDDVStatmentPart3, true);
                    _printParms.YPos = (_printParms.YPos + 3);
                }

                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PaymentType + _inv.PaymentTypeName, PrintAlign.Left, true);
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == -1)
                {
                    var termLine = printerSet.StaffPrefix + " " + _inv.StaffName;
                    if (TextTruncator.TextSize(termLine, _printParms.PrintFont) < _printParms.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParms, termLine, (PrintAlign) printerSet.StaffPrintAlign, true);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParms, printerSet.StaffPrefix, (PrintAlign) printerSet.StaffPrintAlign, true);
                        termLine = TextTruncator.TruncateText(_inv.StaffName, (int) _printParms.Width, _printParms);
                        PosPrinterHelpers.PrintTextAlign(ref _printParms, termLine, (PrintAlign) printerSet.StaffPrintAlign, true);
                    }
                    _printParms.YPos = (_printParms.YPos + 5);
                }
                if (!string.IsNullOrEmpty(_inv.Comment))
                {
                    if (TextTruncator.TextSize(_inv.Comment,_printParms.PrintFont)>printerSet.PrintWidth)
                    {
                       var coms= TextTruncator.SplitIntoLines(_inv.Comment, printerSet.PrintWidth,_printParms.PrintFont);
                        foreach (var com in coms)
                        {
                            if (String.IsNullOrEmpty(com))
                                break;
                            PosPrinterHelpers.PrintTextAlign(ref _printParms, com,PrintAlign.Left,true); 
                        }
                    }
                    else
                    {
                      PosPrinterHelpers.PrintTextAlign(ref _printParms, _inv.Comment,PrintAlign.Left,true);  
                    }
                }

                foreach (string s in printerSet.Footer.Lines)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParms, s, (PrintAlign) printerSet.Footer.Alingment, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Print - PosInvoiceReturn ");
                throw;
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_printParms != null)
                    _printParms.Dispose();
            }
        }
    }
}
