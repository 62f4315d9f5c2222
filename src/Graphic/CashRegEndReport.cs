/*
 * Draws a cash-register end-of-day report onto a Graphics surface in one pass. Print builds a
 * PrintParams cursor from the printer settings and then draws, in order, the header, the cash
 * diary, the payment-type summary and the optional turnover block. After those come shared
 * sections for invoices, stock, store credits and taxes. Every section draws by moving the shared
 * vertical position in that PrintParams, so the order of calls in Print is the order on paper. The
 * cursor is kept in a field so Dispose can release it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EldaRex.Graphic.helpers;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    internal class CashRegEndReport : IPosPrint
    {
        private readonly CashRegisterEndDto _cashRegisterEndDto;
        private readonly bool _printServicePrdSum;
        private readonly List<StoreCreditSummaryByPaymentDto> _storeCredits;
        private PrintParams _pParams;

        /// <summary>
        /// Maps diary bill-type codes to localized labels. PrintBillDiary looks labels up with the
        /// indexer, so a bill whose BillType is not one of these keys throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, string> _billTypeOut = new Dictionary<int, string> {
            { (int) BillsTypes.CashFromInvoices, Localize.CashFromInvoicesEnum },
            { (int) BillsTypes.CashDeposit, Localize.CashDepositEnum },
            { (int) BillsTypes.CashWithdrawal, Localize.CashWithdrawalEnum },
            { (int) BillsTypes.CashReturn, Localize.CashReturnEnum },
            { (int) BillsTypes.PresonalWithdrawal, Localize.PresonalWithdrawalEnum },
            { (int) BillsTypes.InvoiceReversal, Localize.BillReversalEnum },
            { (int) BillsTypes.StoreCreditSale, Localize.BillStoreCreditSale },
            { (int) BillsTypes.CreditFromSoldStoreCredit, Localize.BillCreditFromSoldStoreCredit },
            { (int) BillsTypes.CreditMoveIntoNewYear, Localize.CreditMoveIntoNewYear },
            { (int) BillsTypes.StoreCreditReversal, Localize.StoreCreditReversal }
        };

        /// <summary>
        /// Only stores the data; nothing is drawn until Print. storeCredits is passed unchanged to
        /// SharedPrints.PrintStoreCredits.
        /// </summary>
        internal CashRegEndReport(CashRegisterEndDto cashRegisterEndDto, bool printServicePrdSum, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            _cashRegisterEndDto = cashRegisterEndDto;
            _printServicePrdSum = printServicePrdSum;
            _storeCredits = storeCredits;
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public bool HasMorePages { get; set; }

        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            // A new cursor starts at X 0, Y 5 across the printer's print width and replaces the
            // field that Dispose later releases.
            _pParams = new PrintParams(g, 0, 5, printerSet.PrintWidth, printerSet);
            PosBasics.PrintHeader(printerSet, ref _pParams, boldSmallLines: printerSet.BoldLines, lineAfterHeader: printerSet.LineAfterHeader);
            _pParams.GoToNextLine();
            // bigPrint is true only when the print width exceeds SmallBigDelimiter, and it lets
            // the time range fit on one line.
            PrintReportHeader(_pParams, printerSet.PrintWidth > printerSet.SmallBigDelimiter);
            PrintBillDiary(_pParams);
            _pParams.GoToNextLine();
            PrintSummeryByPaymentTypes(_pParams);
            // The services/products turnover block appears only when the constructor flag was set.
            if (_printServicePrdSum)
                PrintTurnOver(_pParams);
            SharedPrints.PrintInvoices(_pParams, _cashRegisterEndDto.Invoices);
            SharedPrints.PrintStockByType(_pParams, _cashRegisterEndDto.StockSumByType);
            SharedPrints.PrintStockByPrds(_pParams, _cashRegisterEndDto.StockSumByPrd);
            SharedPrints.PrintStoreCredits(_pParams, _storeCredits);
            SharedPrints.PrintTaxSummary(_pParams, printerSet, _cashRegisterEndDto.Taxes, null);
            SharedPrints.PrintTax76aSummary(_pParams, printerSet, _cashRegisterEndDto.Taxes76a);
        }

        /// <summary>
        /// Prints who made the report, the day-report label, the report number and the covered time
        /// span. Each step adds a few pixels of spacing between rows.
        /// </summary>
        private void PrintReportHeader(PrintParams pParams, bool bigPrint)
        {
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.DoneBy + _cashRegisterEndDto.DoneByName, PrintAlign.Left, true);
            pParams.YPos += 3;
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.DayReport, PrintAlign.Left, true);
            pParams.YPos += 3;
            pParams.UseInvoiceNumFont();
            // In every left/right pair in this file the left call passes false and the right call
            // passes true. The label and the value therefore share one row, and the cursor moves
            // on only after the value.
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.CashRegEndReport, PrintAlign.Left, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, _cashRegisterEndDto.Number, PrintAlign.Right, true);
            pParams.UseNormalFont();
            pParams.YPos += 3;
            if (bigPrint)
            {
                // The "g" format gives the current culture's short date plus short time for both
                // ends of the range.
                PosPrinterHelpers.PrintTextAlign(ref pParams, _cashRegisterEndDto.FromTime.ToString("g") + " - " + _cashRegisterEndDto.ToTime.ToString("g"), PrintAlign.Left, true);
            }
            else
            {
                // On narrow paper the range is split, with the dash ending the first line and the
                // end time on the second.
                PosPrinterHelpers.PrintTextAlign(ref pParams, _cashRegisterEndDto.FromTime.ToString("g") + " - ", PrintAlign.Left, true);
                PosPrinterHelpers.PrintTextAlign(ref pParams, _cashRegisterEndDto.ToTime.ToString("g"), PrintAlign.Left, true);
            }
            pParams.GoToNextLine();
        }

        /// <summary>
        /// Each turnover row is labelled as services or products by IsService, with the quantity in
        /// parentheses. The sum is right-aligned with N2, so 120.5 prints as 120.50 in the current
        /// culture. The block is framed by lines above and below.
        /// </summary>
        private void PrintTurnOver(PrintParams pParams)
        {
            pParams.YPos += 16;
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByTurnoverType, PrintAlign.Center, true);
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 4;
            pParams.UseNormalFont();

            foreach (var line in _cashRegisterEndDto.TurnOver.Turnover)
            {
                PosPrinterHelpers.PrintTextAlign(ref pParams, line.IsService ? Localize.Services + "(" + PosBasics.DoFormat(line.Quantity) + ")" : Localize.Products + "(" + PosBasics.DoFormat(line.Quantity) + ")", PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, line.Sum.ToString("N2"), PrintAlign.Right, true);
            }

            pParams.YPos += 4;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;
        }

        /// <summary>
        /// Does nothing when ByPaymentType is null. Otherwise it prints one row per bill, a total,
        /// and then any payment-type changes.
        /// </summary>
        private void PrintSummeryByPaymentTypes(PrintParams pParams)
        {
            if (_cashRegisterEndDto.ByPaymentType == null)
                return;

            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByPaymentType, PrintAlign.Center, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;

            foreach (var line in _cashRegisterEndDto.ByPaymentType.Bills)
            {
                // Truncation uses the paper width minus 30 to leave room for the right-aligned
                // amount on the same row.
                var name = TextTruncator.TruncateText((line.Name + " (" + line.Quantity + ")"),
                    (int)pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, name, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, line.Total.ToString("C2"), PrintAlign.Right, true);
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;

            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextLine(ref pParams, Localize.Sum, false);
            // The Sum label is always drawn, but the amount and the line advance happen only when
            // Bills has entries. With no bills the cursor stays on the Sum row.
            if (_cashRegisterEndDto.ByPaymentType.Bills.Any())
            {
                // The total is computed here from the rows, so bills of 10.00 and 5.50 print 15.50
                // formatted as currency with C2.
                PosPrinterHelpers.PrintTextAlign(ref pParams,
                    _cashRegisterEndDto.ByPaymentType.Bills.Sum(x => x.Total).ToString("C2"), PrintAlign.Right, false);
                pParams.GoToNextLine();
            }

            // The changes block is skipped when Changes is null or empty.
            if (_cashRegisterEndDto.ByPaymentType.Changes == null || !_cashRegisterEndDto.ByPaymentType.Changes.Any())
                return;

            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByPaymentTypeChanges, PrintAlign.Center, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;

            foreach (var paymentTypeChange in _cashRegisterEndDto.ByPaymentType.Changes)
            {
                // Each change prints its invoice number on the left and its change time on the
                // right. One indented row per payment type follows.
                var inv = TextTruncator.TruncateText(paymentTypeChange.InvoiceNum, (int)pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, inv, true);
                PosPrinterHelpers.PrintTextAlign(ref pParams, paymentTypeChange.TimeOfChange.ToString("g"), PrintAlign.Right, true);
                pParams.YPos += 2;
                foreach (var payType in paymentTypeChange.PayTypeNameAndAmount)
                {
                    // Item1 supplies the row text and Item2 the amount shown in currency format.
                    // The two leading spaces indent these rows under their invoice.
                    var name = TextTruncator.TruncateText("  " + payType.Item1, (int)pParams.Width - 30, pParams);
                    PosPrinterHelpers.PrintTextLine(ref pParams, name, false);
                    PosPrinterHelpers.PrintTextAlign(ref pParams, payType.Item2.ToString("C2"), PrintAlign.Right, true);
                }
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;
        }

        /// <summary>
        /// Prints the cash at start, one row per bill type with its count and total, and then the
        /// cash at end. Does nothing when Diary is null.
        /// </summary>
        private void PrintBillDiary(PrintParams pParams)
        {
            if (_cashRegisterEndDto.Diary == null)
                return;

            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.CashReport, PrintAlign.Center, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;

            var name = TextTruncator.TruncateText(Localize.CashAtStart, (int)pParams.Width - 30, pParams);
            PosPrinterHelpers.PrintTextLine(ref pParams, name, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, _cashRegisterEndDto.Diary.RegisterAtStart.ToString("C2"), PrintAlign.Right, true);

            foreach (var bill in _cashRegisterEndDto.Diary.Bills)
            {
                // The label comes from _billTypeOut, so an unmapped BillType throws here.
                name = TextTruncator.TruncateText(
                    (_billTypeOut[bill.BillType] + " (" + bill.Quantity + ")"),
                    (int)pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, name, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, bill.Total.ToString("C2"), PrintAlign.Right, true);
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;

            // RegisterAtEnd is printed as supplied by the DTO and is not computed from the rows
            // above.
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextLine(ref pParams, Localize.CashAtEnd, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, _cashRegisterEndDto.Diary.RegisterAtEnd.ToString("C2"), PrintAlign.Right, false);
            pParams.GoToNextLine();
        }

        /// <summary>
        /// Releases the cursor only when called with disposing true, which Dispose() always passes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_pParams != null) _pParams.Dispose();
            }
        }
    }
}
