/*
 * Prints end-of-day cash reports as receipt pages, one page per EndOfDayDto. Each Print call
 * starts a fresh PrintParams and draws the shared header, the report header, the cash diary, the
 * payment-type summary, an optional turnover block and the sections passed to SharedPrints. It
 * then lowers _counter. The private EndOfDayDto property turns _counter into the index of the day
 * being drawn, so HasMorePages and that property rest on the same counter. The store-credit list
 * belongs to the whole report and is printed on every page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EldaRex.Graphic.helpers;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    /// <summary>
    /// A print loop such as GraphicPrinter's calls Print again while HasMorePages is true, and each
    /// call prints the next day's page.
    /// </summary>
    internal class EndOfDayReport : IPosPrint
    {
        private readonly List<EndOfDayDto> _endOfDayDtos;
        private readonly List<StoreCreditSummaryByPaymentDto> _storeCredits;
        private bool _printServicePrdSum;
        /// <summary>
        /// Number of pages still to print: it starts at the list count and drops by one after each
        /// page.
        /// </summary>
        private int _counter;
        /// <summary>
        /// Drawing state for the current page; it is replaced on each Print and released by
        /// Dispose.
        /// </summary>
        private PrintParams _pParams;
        /// <summary>
        /// Labels for cash diary rows, keyed by the integer value of BillsTypes. PrintBillDiary
        /// indexes this table directly, so a BillType that is not listed here throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, string> _billTypeOut = new Dictionary<int, string>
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
        /// Single-day form: the DTO is wrapped in a one-element list, so the report has exactly one
        /// page.
        /// </summary>
        internal EndOfDayReport(EndOfDayDto endOfDayDto, bool printServicePrdSum, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            _endOfDayDtos = new List<EndOfDayDto> {endOfDayDto};
            _counter = _endOfDayDtos.Count;
            _printServicePrdSum = printServicePrdSum;
            _storeCredits = storeCredits;
        }

        /// <summary>
        /// Multi-day form: pages follow list order. An empty list makes HasMorePages false from the
        /// start.
        /// </summary>
        public EndOfDayReport(List<EndOfDayDto> endOfDayDtos, bool printServicePrdSum, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            _endOfDayDtos = endOfDayDtos;
            _storeCredits = storeCredits;
            _counter = endOfDayDtos.Count;
            _printServicePrdSum = printServicePrdSum;
        }

        /// <summary>
        /// Maps the remaining count to an index. With 3 DTOs, _counter 3 reads element 0, 2 reads
        /// element 1 and 1 reads element 2. At 0 the index equals Count and ElementAt throws, so
        /// the property is valid only while HasMorePages is true.
        /// </summary>
        private EndOfDayDto EndOfDayDto => _endOfDayDtos.ElementAt(_endOfDayDtos.Count -_counter);

        public bool PrintServicePrdSum { get => _printServicePrdSum; set => _printServicePrdSum = value; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool HasMorePages => _counter > 0;

        /// <summary>
        /// The decrement comes last, so every section reads the same DTO. Moving it earlier would
        /// print the later sections from the next day's data.
        /// </summary>
        public void Print(Graphics g, PosPrinterSettings printerSet)
        {
            // Releases the previous page's PrintParams before it builds one for this page's
            // Graphics.
            _pParams?.Dispose();
            _pParams = new PrintParams(g, 0, 5, printerSet.PrintWidth,printerSet);
            PosBasics.PrintHeader(printerSet,ref _pParams, printerSet.BoldLines, printerSet.LineAfterHeader);

            _pParams.GoToNextLine();

            PrintReportHeader(_pParams);
            PrintBillDiary(_pParams);
            _pParams.GoToNextLine();
            PrintSummeryByPaymentTypes(_pParams);

            // Turnover split into products and services is printed only when PrintServicePrdSum is
            // set.
            if(_printServicePrdSum)
                PrintTurnOver(_pParams);
            SharedPrints.PrintInvoices(_pParams, EndOfDayDto.Invoices);
            SharedPrints.PrintStockByType(_pParams, EndOfDayDto.StockSumByType);
            SharedPrints.PrintStockByPrds(_pParams, EndOfDayDto.StockSumByPrd);
            SharedPrints.PrintStoreCredits(_pParams, _storeCredits);
            SharedPrints.PrintTaxSummary(_pParams, printerSet, EndOfDayDto.Taxes, null);
            SharedPrints.PrintTax76aSummary(_pParams, printerSet, EndOfDayDto.Taxes76a);

            _counter--;
        }

        /// <summary>
        /// Prints who closed the day and the report title. It then prints the report day on one
        /// line, label on the left and short date on the right, in the invoice-number font, and
        /// restores the normal font.
        /// </summary>
        private void PrintReportHeader(PrintParams pParams)
        {
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.DoneBy + EndOfDayDto.DoneByName, PrintAlign.Left, true);
            pParams.YPos += 3;
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.DayReport, PrintAlign.Left, true);
            pParams.YPos += 3;
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ForDayReport, PrintAlign.Left, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, EndOfDayDto.TurnOver.Date.ToString("d"), PrintAlign.Right, true);
            pParams.UseNormalFont();
            pParams.GoToNextLine();
        }

        /// <summary>
        /// One row per turnover entry: the products or services label, chosen by IsService, with
        /// the quantity in parentheses on the left, and the sum in N2 format on the right, e.g. a
        /// quantity of 12 and a sum of 1234.5 print as 1,234.50 in an English culture.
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

            foreach (InvoicedSummary invSum in EndOfDayDto.TurnOver.Turnover)
            {
                PosPrinterHelpers.PrintTextAlign(ref pParams, !invSum.IsService
                    ? (Localize.Products + "(" + invSum.Quantity.DoFormat() + ")")
                    : (Localize.Services + "(" + invSum.Quantity.DoFormat() + ")"), PrintAlign.Left, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, invSum.Sum.ToString("N2"), PrintAlign.Right, true);
            }
            pParams.YPos += 4;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;
        }

        /// <summary>
        /// Lists bill totals per payment type, their grand total, and any payment-type changes made
        /// to invoices. It prints nothing when ByPaymentType is null.
        /// </summary>
        private void PrintSummeryByPaymentTypes(PrintParams pParams)
        {
            if(EndOfDayDto.ByPaymentType == null)
                return;
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByPaymentType, PrintAlign.Center, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;

            foreach (BillsSummary dpt in EndOfDayDto.ByPaymentType.Bills)
            {
                // Width - 30 leaves room on the right for the amount printed on the same line.
                string text = TextTruncator.TruncateText(
                    dpt.Name + " (" + dpt.Quantity + ")",
                    (int) pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, text, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, dpt.Total.ToString("C2"), PrintAlign.Right, true);
            }
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextLine(ref pParams, Localize.Sum, false);
            // With no bills only the Sum label is printed; the amount and the GoToNextLine call
            // are skipped.
            if (EndOfDayDto.ByPaymentType.Bills.Any())
            {
                // The grand total is the sum of the Total values listed above, formatted as
                // currency.
                PosPrinterHelpers.PrintTextAlign(ref pParams, EndOfDayDto.ByPaymentType.Bills.Sum(x => x.Total).ToString("C2"),
                    PrintAlign.Right, false);
                    pParams.GoToNextLine();
            }
            // Changes are optional: a null or empty list adds nothing more.
            if (EndOfDayDto.ByPaymentType.Changes != null && EndOfDayDto.ByPaymentType.Changes.Any())
            {
                    pParams.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByPaymentTypeChanges, PrintAlign.Center, true);
                    pParams.UseNormalFont();
                    pParams.YPos += 2;
                    PosPrinterHelpers.DrawLine(ref pParams);
                    pParams.YPos += 2;

                    // Each change prints its invoice number and its change time ("g" gives short
                    // date and time). Under it comes one row per payment type, indented by two
                    // spaces, with that type's amount.
                    foreach (PaymentTypeChange dpt in EndOfDayDto.ByPaymentType.Changes)
                {
                        string text = TextTruncator.TruncateText(dpt.InvoiceNum,
                            (int)pParams.Width - 30, pParams);
                        PosPrinterHelpers.PrintTextLine(ref pParams, text, true);
                        PosPrinterHelpers.PrintTextAlign(ref pParams, dpt.TimeOfChange.ToString("g"), PrintAlign.Right, true);
                        pParams.YPos += 2;
                        foreach (Tuple<string, decimal> dpt2 in dpt.PayTypeNameAndAmount)
                        {
                            text = TextTruncator.TruncateText("  " + dpt2.Item1,
                                (int)pParams.Width - 30, pParams);
                            PosPrinterHelpers.PrintTextLine(ref pParams, text, false);
                            PosPrinterHelpers.PrintTextAlign(ref pParams, dpt2.Item2.ToString("C2"), PrintAlign.Right, true);
                        }
                    }
                pParams.YPos += 2;
                    PosPrinterHelpers.DrawLine(ref pParams);
                    pParams.YPos += 5;
            }
        }

        /// <summary>
        /// Cash diary: the opening register amount, one row per bill type with its count and total,
        /// then the closing amount in the invoice-number font. Returns without output when Diary is
        /// null.
        /// </summary>
        private void PrintBillDiary(PrintParams pParams)
        {
            if(EndOfDayDto.Diary == null)
                return;
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.CashReport, PrintAlign.Center, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;

            string text = TextTruncator.TruncateText(Localize.CashAtStart,
                (int) pParams.Width - 30,pParams);
            PosPrinterHelpers.PrintTextLine(ref pParams, text, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, EndOfDayDto.Diary.RegisterAtStart.ToString("C2"), PrintAlign.Right, true);

            foreach (BillsSummary entryItem in EndOfDayDto.Diary.Bills)
            {
                text = TextTruncator.TruncateText(
                    _billTypeOut[entryItem.BillType] + " (" + entryItem.Quantity + ")",
                    (int) pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, text, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, entryItem.Total.ToString("C2"), PrintAlign.Right, true);
            }
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextLine(ref pParams, Localize.CashAtEnd, false);
            // The closing amount is taken from the DTO as it is, not added up from the rows above.
            PosPrinterHelpers.PrintTextAlign(ref pParams, EndOfDayDto.Diary.RegisterAtEnd.ToString("C2"), PrintAlign.Right, false);
            pParams.GoToNextLine();
        }
        /// <summary>
        /// Only the managed PrintParams needs releasing, so nothing runs when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_pParams != null)
                    _pParams.Dispose();
            }
        }
    }
}
