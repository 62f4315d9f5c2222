/*
 * Draws one cash bill onto a Graphics surface for a POS printer. Print builds a fresh PrintParams
 * from the Graphics and the printer settings. It then lays out, from top to bottom, the shop
 * header, an optional staff line, the bill heading and number, the date and time, the bill type
 * label and the cash total, with an optional staff line at the bottom. Every helper takes the
 * PrintParams by ref and moves its vertical cursor YPos down, so the order of the calls decides
 * the layout. Dispose releases the PrintParams made by the latest Print call.
 */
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

        /// <summary>
        /// Shared class logger, written to only from Print's catch block.
        /// </summary>
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private readonly PrintBill _bill;
        /// <summary>
        /// Maps bill type IDs to localized labels for Print to look up with _bill.BillTypeID; a
        /// type with no entry here throws KeyNotFoundException, which Print logs and rethrows.
        /// </summary>
        private readonly Dictionary<int, string> _billTypeOut = new Dictionary<int, string>()
                                                                {
                                                                    {(int) BillsTypes.CashFromInvoices, Localize.CashFromInvoicesEnum},
                                                                    {(int) BillsTypes.CashDeposit, Localize.CashDepositEnum},
                                                                    {(int) BillsTypes.CashWithdrawal, Localize.CashWithdrawalEnum},
                                                                    {(int) BillsTypes.CashReturn, Localize.CashReturnEnum},
                                                                    {(int) BillsTypes.PresonalWithdrawal, Localize.PresonalWithdrawalEnum},
                                                                    {(int) BillsTypes.InvoiceReversal, Localize.InvoiceReversalEnum},
                                                                    {(int) BillsTypes.StoreCreditSale, Localize.BillStoreCreditSale},
                                                                    {(int) BillsTypes.CreditFromSoldStoreCredit, Localize.BillCreditFromSoldStoreCredit},
                                                                    {(int) BillsTypes.CreditMoveIntoNewYear, Localize.CreditMoveIntoNewYear},
                                                                    {(int) BillsTypes.StoreCreditReversal, Localize.StoreCreditReversal}

                                                                };

        /// <summary>
        /// Rebuilt on each Print call; it carries the Graphics, the print width and font, and the
        /// YPos cursor that the helpers share.
        /// </summary>
        private PrintParams _printParams;

        #endregion



        #region Constructors
        /// <summary>
        /// Only stores the bill; nothing is measured or drawn until Print is called.
        /// </summary>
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
        /// <summary>
        /// This class never sets it, so it stays false unless a caller assigns it.
        /// </summary>
        public bool HasMorePages { get; set; }
        #endregion

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            try
            {
                _printParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
                // Moves the cursor down 3 units before the header is drawn.
                _printParams.YPos += 3;

            #region Header
                PosBasics.PrintHeader(printerSet, ref _printParams, printerSet.BoldLines, printerSet.LineAfterHeader);
                _printParams.YPos += 5;
                // StaffPrintLoc 1 puts the staff line under the header and -1 puts it at the
                // bottom; any other value prints no staff line.
                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == 1)
                {
                    PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix + " " + _bill.StaffName, (PrintAlign)printerSet.StaffPrintAlign, true);
                    _printParams.YPos += 5;
                }
            #endregion





                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.BillHeading, PrintAlign.Left, true);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.BillNumber+ _bill.Number, PrintAlign.Left, true);
                _printParams.YPos += 5;
                // The date goes left with false and the time goes right with true, so both are
                // placed on one row before the cursor moves on.
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceDate + _bill.DateBill.ToShortDateString(), PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, Localize.PosInvoiceTime + _bill.DateBill.ToShortTimeString(), PrintAlign.Right, true);
                _printParams.YPos += 3;
                PosPrinterHelpers.DrawLine(ref _printParams);

                _printParams.GoToNextLine();

                // The label is cut to the print width minus 30 units, with the width cast to int.
                var billType = TextTruncator.TruncateText(_billTypeOut[(int)_bill.BillTypeID], (int)(_printParams.Width - 30), _printParams);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, billType, PrintAlign.Left, true);
                PosPrinterHelpers.DrawLine(ref _printParams);


                // The label is printed without advancing, then the amount is right-aligned on the
                // same row; "C2" formats it as currency with two decimals in the current culture.
                PosPrinterHelpers.PrintTextLine(ref _printParams, Localize.PosTotalToPay, false);
                PosPrinterHelpers.PrintTextAlign(ref _printParams, _bill.Cash.ToString("C2"), PrintAlign.Right, true);
                _printParams.GoToNextLine();

                if (printerSet.StaffPrint && printerSet.StaffPrintLoc == -1)
                {
                    var staffLine = printerSet.StaffPrefix + " " + _bill.StaffName;
                    // When prefix plus name fits the print width they share one line; otherwise
                    // the prefix gets its own line and the name, cut to the full width, goes on
                    // the next.
                    if (TextTruncator.TextSize(staffLine, _printParams.PrintFont) < _printParams.Width)
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, staffLine, (PrintAlign) printerSet.StaffPrintAlign,true);
                    }
                    else
                    {
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, printerSet.StaffPrefix, (PrintAlign)printerSet.StaffPrintAlign, true);
                        staffLine = TextTruncator.TruncateText(_bill.StaffName,(int) _printParams.Width, _printParams);
                        PosPrinterHelpers.PrintTextAlign(ref _printParams, staffLine, (PrintAlign)printerSet.StaffPrintAlign, true);
                    }


                    _printParams.YPos += 5;
                }
            }
            catch (Exception ex)
            {
                // Logged and then rethrown, so the caller still sees the failure.
                Log.Error(ex, "Error Print - BillPrinter ");
                throw;
            }
        }

        /// <summary>
        /// With disposing false nothing happens; PrintParams is disposed only if Print has run and
        /// created it.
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
