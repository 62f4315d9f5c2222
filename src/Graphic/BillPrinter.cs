using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using NLog;
using EldaRex.Graphic.helpers;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    public class BillPrinter : IPosPrint, IDisposable
    {
        #region Fields

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private readonly PrintBill _bill;
        private readonly Dictionary<int, string> _billTypeOut = new Dictionary<int, string>()
                                                                {
                                                                    {1, Localize.CashFromInvoicesEnum},
                                                                    {2, Localize.CashDepositEnum},
                                                                    {3, Localize.CashWithdrawalEnum},
                                                                    {4, Localize.CashReturnEnum},
                                                                    {5, Localize.PresonalWithdrawalEnum},
                                                                    {6, Localize.InvoiceReversalEnum},
                                                                    {7, Localize.BillStoreCreditSale},
                                                                    {8, Localize.BillCreditFromSoldStoreCredit},
                                                                    {9, Localize.CreditMoveIntoNewYear},
                                                                    {10, Localize.StoreCreditReversal}

                                                                };

        private PrintParams _printParms;

        #endregion



        #region Constructors
        public BillPrinter(PrintBill bill)
        {
            _bill = bill;
        }
        #endregion

        #region Destructors
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties
        public bool HasMorePages { get; set; }
        #endregion

        #region Public Methods



        #endregion

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                _printParms = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                _printParms.YPos += 3;

            #region Header
                PosBasics.PrintHeader(printerSet, ref _printParms, printerSet.BoldLines, printerSet.LineAfterHeader);
                _printParms.YPos += 5;
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParms, printerSet.StaffPrefix + " " + _bill.StaffName, (PrintAlign)printerSet.StaffPrintAlign, true);
                    _printParms.YPos += 5;
                }
            #endregion





                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.BillHeading, PrintAlign.Left, true);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.BillNumber+ _bill.Number, PrintAlign.Left, true);
                _printParms.YPos += 5;
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PosInvoiceDate + _bill.DateBill.ToShortDateString(), PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, Localize.PosInvoiceTime + _bill.DateBill.ToShortTimeString(), PrintAlign.Right, true);
                _printParms.YPos += 3;
                PosPrinterHelpers.DrawLine(ref _printParms);

                _printParms.GoToNextLine();

                var temp = TextTruncator.TruncateText(_billTypeOut[(int)_bill.BillTypeID], (int)(_printParms.Width - 30), _printParms);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, temp, PrintAlign.Left, true);
                PosPrinterHelpers.DrawLine(ref _printParms);


                PosPrinterHelpers.PrintTextLine(ref _printParms, Localize.PosTotalToPay, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParms, _bill.Cash.ToString("C2"), PrintAlign.Right, true);
                _printParms.GoToNextLine();

                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == -1)
                {
                    var zap = printerSet.StaffPrefix + " " + _bill.StaffName;
                    if (TextTruncator.TextSize(zap, _printParms.PrintFont) < _printParms.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParms, zap, (PrintAlign) printerSet.StaffPrintAlign,true);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParms, printerSet.StaffPrefix, (PrintAlign)printerSet.StaffPrintAlign, true);
                        zap = TextTruncator.TruncateText(_bill.StaffName,(int) _printParms.Width, _printParms);
                        PosPrinterHelpers.PrintTextAlign(ref _printParms, zap, (PrintAlign)printerSet.StaffPrintAlign, true);
                    }


                    _printParms.YPos += 5;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Print - BillPrinter ");
                throw;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _printParms != null)
            {
                _printParms.Dispose();
            }
        }
    }
}
