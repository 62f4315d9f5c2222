/*
 * Static layout routines that draw recurring receipt blocks onto a shared PrintParams cursor:
 * header, tax tables, simple rows, staff totals, payment-type totals and payment changes. Each
 * routine draws at the cursor's current YPos and leaves it below what it printed, so callers chain
 * them in paper order. Label-and-amount rows follow one pattern. A label truncated to the width
 * minus 30 is drawn at the left without moving down, then the amount is right-aligned on the same
 * line and the cursor advances. Sections with no data return before drawing anything, headings
 * included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrinterDTO2;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic.helpers
{
    static class PosBasics
    {
        /// <summary>
        /// Prints the configured header lines in the header's alignment. The first boldSmallLines
        /// lines use the invoice-number font and the rest use the normal font. Two extra units of
        /// space separate the two groups once; linesPrinted is bumped past boldSmallLines so the
        /// gap is not repeated. With four lines and boldSmallLines 1, line one is bold, then comes
        /// the gap, then three normal lines. With boldSmallLines 0 the gap comes before the first
        /// line. If every line is bold, the invoice-number font stays selected on return.
        /// </summary>
        internal static void PrintHeader(PosPrinterSettings printerSet, ref PrintParams pParams, int boldSmallLines, bool lineAfterHeader = false)
        {
            var linesPrinted = 0;
            foreach (string headerLine in printerSet.Header.Lines)
            {
                if (linesPrinted < boldSmallLines)
                {
                    linesPrinted++;
                    pParams.UseInvoiceNumFont();
                    PosPrinterHelpers.PrintTextAlign(ref pParams, headerLine, (PrintAlign)printerSet.Header.Alingment, true);
                }
                else
                {
                    if (linesPrinted == boldSmallLines)
                    {
                        linesPrinted++;
                        pParams.YPos += 2;
                    }
                    pParams.UseNormalFont();
                    PosPrinterHelpers.PrintTextAlign(ref pParams, headerLine, (PrintAlign)printerSet.Header.Alingment, true);
                }
            }
            if (lineAfterHeader)
            {
                PosPrinterHelpers.DrawLine(ref pParams);
            }
        }

        /// <summary>
        /// Draws a tax table with rate, base, tax and total columns. Unless printHeaderAlways is
        /// set, a null or empty array draws nothing; with it set, the header can appear with no
        /// rows under it. The rate sits at the current XPos, and the other three columns are
        /// right-aligned to end at half, three quarters and all of the width. For a width of 280
        /// they end at 140, 210 and 280.
        /// </summary>
        internal static void PrintTaxesInFourColumns(ref PrintParams pParams, Taxes[] taxes, bool printTableAnyWay = false, bool printHeader = true, bool printHeaderAlways = false)
        {
            if (!printHeaderAlways)
            {
                if ((taxes == null) || (!taxes.Any()))
                {
                    return;
                }
            }
            if (printHeader)
            {
                PosPrinterHelpers.PrintTextLine(ref pParams, Localize.PosDDvStopnja, false);
                pParams.XPos = (pParams.Width / 4) * 2;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.PosOsnova, false);
                pParams.XPos = (pParams.Width / 4) * 3;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.PosDDV, false);
                pParams.XPos = pParams.Width;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Total, true);
                pParams.XPos = 0;
                pParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref pParams);
            }

            if ((taxes == null) || (!taxes.Any()))
            {
                return;
            }
            // Without printTableAnyWay only rows with a non-zero base appear. With it, every row
            // with a non-zero rate appears, even if its base is zero.
            foreach (Taxes tax in taxes.Where(x => !printTableAnyWay && x.TaxBase != 0 || (printTableAnyWay && x.TaxRate != 0)))
            {
                //zacetek vrstice
                PosPrinterHelpers.PrintTextLine(ref pParams, tax.TaxRate.ToString("N2") + "%", false);
                pParams.XPos = (pParams.Width / 4) * 2;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, tax.TaxBase.ToString("N2"), false);
                pParams.XPos = (pParams.Width / 4) * 3;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, tax.TaxAmount.ToString("N2"), false);
                pParams.XPos = pParams.Width;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, tax.Total.ToString("N2"), true);
                // XPos goes back to 0 so the next row's rate starts at the left edge.
                pParams.XPos = 0;
            }
        }

        /// <summary>
        /// Narrower variant of the tax table. Each tax gets a line naming its rate, followed by a
        /// line with the base on the left, the tax centred and the total right-aligned, which
        /// leaves room for long amounts. The rules for empty input and for the header match the
        /// four-column table.
        /// </summary>
        internal static void PrintTaxesInThreeColumns(ref PrintParams pParams, Taxes[] taxes, bool printTableAnyWay = false, bool printHeader = true, bool printHeaderAlways = false)
        {
            if (!printHeaderAlways)
            {
                if ((taxes == null) || (!taxes.Any()))
                {
                    return;
                }
            }

            if (printHeader)
            {
                PosPrinterHelpers.PrintTextLine(ref pParams, Localize.PosOsnova, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.PosDDV, PrintAlign.Center, false);
                pParams.XPos = pParams.Width;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, Localize.Total, true);
                pParams.XPos = 0;
                pParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref pParams);
            }

            if ((taxes == null) || (!taxes.Any()))
            {
                return;
            }

            foreach (Taxes tax in taxes.Where(x => (!printTableAnyWay && x.TaxBase != 0) || (printTableAnyWay && x.TaxRate != 0)))
            {
                PosPrinterHelpers.PrintTextLine(ref pParams, Localize.PosDDvStopnja + " " + tax.TaxRate.ToString("N2") + "%", true);
                PosPrinterHelpers.PrintTextLine(ref pParams, tax.TaxBase.ToString("N2"), false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, tax.TaxAmount.ToString("N2"), PrintAlign.Center, false);
                pParams.XPos = pParams.Width;
                PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, tax.Total.ToString("N2"), true);
                pParams.XPos = 0;
            }
        }

        /// <summary>
        /// Draws one row of cells. The first cell is left-aligned at x 0, and each later cell is
        /// right-aligned to end at Width / count × (index + 1). With three cells and a width of
        /// 300, the second cell ends at 200 and the third at 300. Null or empty input prints
        /// nothing; otherwise the cursor moves down one line afterwards.
        /// </summary>
        internal static void PrintTable(ref PrintParams pParams, string[] strings)
        {
            if (strings == null || !strings.Any())
            {
                return;
            }
            var numOfRows = strings.Length;
            pParams.XPos = 0;
            for (var i = 0; i < strings.Length; i++)
            {
                if (i == 0)
                {
                    pParams.XPos = (pParams.Width / numOfRows) * i;
                    PosPrinterHelpers.PrintTextLine(ref pParams, strings[i], false);
                }
                else
                {
                    pParams.XPos = (pParams.Width / numOfRows) * (i + 1);
                    PosPrinterHelpers.PrintTextLineRightToLeft(ref pParams, strings[i], false);
                }
                pParams.XPos = 0;
            }
            pParams.GoToNextLine();
        }

        /// <summary>
        /// Formats with two decimals and group separators in the current culture. When the printed
        /// decimals are 00 it returns the rounded whole number without separators instead. So 12.00
        /// gives 12 and 1234.00 gives 1234, while 12.50 stays 12.50.
        /// </summary>
        public static string DoFormat(this decimal myNumber)
        {
            var s = myNumber.ToString("N2");

            if (s.EndsWith("00"))
            {
                return ((int)Math.Round(myNumber)).ToString();
            }

            return s;
        }

        public static void PrintStaffSummery(ref PrintParams printParams, StaffPeriodSummary staffPeriodSummary)
        {
            // Skips the whole block when the summary is null or has neither staff totals nor
            // per-item totals. Because && binds tighter than ||, a summary with only one of the
            // two lists still prints.
            if (staffPeriodSummary == null || (staffPeriodSummary.StaffSummaries == null || !staffPeriodSummary.StaffSummaries.Any()) && ((staffPeriodSummary.ByItem == null || !staffPeriodSummary.ByItem.Any())))
            {
                return;
            }
            printParams.GoToNextLine();
            printParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref printParams, Localize.TurnOverByStaff, PrintAlign.Left, true);
            printParams.UseNormalFont();
            printParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref printParams);
            printParams.YPos += 2;
            // Each staff member gets a line with name and total. An indented line per payment type
            // follows when that list is non-empty.
            if (staffPeriodSummary.StaffSummaries != null)
            {
                foreach (StaffSummary staffSum in staffPeriodSummary.StaffSummaries)
                {
                    var name = TextTruncator.TruncateText(staffSum.StaffDisplayName, (int)(printParams.Width - 30), printParams);
                    PosPrinterHelpers.PrintTextLine(ref printParams, name, false);
                    PosPrinterHelpers.PrintTextAlign(ref printParams, staffSum.Total.ToString("C2"), PrintAlign.Right, true);
                    if (staffSum.StaffSumByPaymentTypes != null && staffSum.StaffSumByPaymentTypes.Any())
                    {
                        foreach (StaffSumByPaymentType paymentTypeSum in staffSum.StaffSumByPaymentTypes)
                        {
                            var paymentTypeSumDisplayValue = TextTruncator.TruncateText("   " + paymentTypeSum.PaymentTypeName, (int)(printParams.Width - 30), printParams);
                            PosPrinterHelpers.PrintTextLine(ref printParams, paymentTypeSumDisplayValue, false);
                            PosPrinterHelpers.PrintTextAlign(ref printParams, paymentTypeSum.Total.ToString("C2"), PrintAlign.Right, true);
                        }
                    }
                }
            }

            #region PrintStaffSumByItem
            // Per-item totals get their own heading and rule, and show only the name and total for
            // each staff member.
            if (staffPeriodSummary.ByItem != null && staffPeriodSummary.ByItem.Any())
            {
                printParams.GoToNextLine();
                printParams.UseInvoiceNumFont();
                PosPrinterHelpers.PrintTextAlign(ref printParams, Localize.TurnOverByStaffByInvoicedItems, PrintAlign.Left, true);
                printParams.UseNormalFont();
                printParams.YPos += 2;
                PosPrinterHelpers.DrawLine(ref printParams);
                printParams.YPos += 2;
                foreach (StaffSummary staffSum in staffPeriodSummary.ByItem)
                {
                    var name = TextTruncator.TruncateText(staffSum.StaffDisplayName, (int)(printParams.Width - 30), printParams);
                    PosPrinterHelpers.PrintTextLine(ref printParams, name, false);
                    PosPrinterHelpers.PrintTextAlign(ref printParams, staffSum.Total.ToString("C2"), PrintAlign.Right, true);
                }
            }
            #endregion
        }

        /// <summary>
        /// Lists each payment type as its name with the count in parentheses, followed by its
        /// amount. After a rule comes a grand total, computed here as the sum of the listed
        /// amounts.
        /// </summary>
        public static void PrintSummeryByPaymentTypes(ref PrintParams pParams, List<PaymentTypeSum> list)
        {
            if (list == null || !list.Any())
            {
                return;
            }

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByPaymentType, PrintAlign.Left, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;
            foreach (PaymentTypeSum ptSum in list)
            {
                var name = TextTruncator.TruncateText(ptSum.Name + " (" + ptSum.Count + ")", (int)pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, name, false);
                PosPrinterHelpers.PrintTextAlign(ref pParams, ptSum.Amount.ToString("C2"), PrintAlign.Right, true);
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;
            // The sum row uses the invoice-number font, and that font is still selected when the
            // method returns.
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextLine(ref pParams, Localize.Sum, false);
            PosPrinterHelpers.PrintTextAlign(ref pParams, list.Sum(x => x.Amount).ToString("C2"), PrintAlign.Right, false);
            pParams.GoToNextLine();
        }

        /// <summary>
        /// Lists payment-type changes. For each change it prints the invoice number on one line,
        /// then the change time right-aligned on the line below, since the first call already moved
        /// the cursor down. An indented line per payment type with its amount follows.
        /// PayTypeNameAndAmount is enumerated directly, so each change needs a non-null list.
        /// </summary>
        public static void PrintPaymentTypesChanges(ref PrintParams pParams, List<PaymentTypeChange> list)
        {
            if (list == null || !list.Any())
            {
                return;
            }

            pParams.GoToNextLine();
            pParams.UseInvoiceNumFont();
            PosPrinterHelpers.PrintTextAlign(ref pParams, Localize.ByPaymentTypeChanges, PrintAlign.Left, true);
            pParams.UseNormalFont();
            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 2;
            foreach (PaymentTypeChange ptChange in list)
            {
                var name = TextTruncator.TruncateText(ptChange.InvoiceNum, (int)pParams.Width - 30, pParams);
                PosPrinterHelpers.PrintTextLine(ref pParams, name, true);
                PosPrinterHelpers.PrintTextAlign(ref pParams, ptChange.TimeOfChange.ToString("g"), PrintAlign.Right, true);
                pParams.YPos += 2;
                foreach (Tuple<string, decimal> payTypeNameAmount in ptChange.PayTypeNameAndAmount)
                {
                    var name2 = TextTruncator.TruncateText("  " + payTypeNameAmount.Item1, (int)pParams.Width - 30, pParams);
                    PosPrinterHelpers.PrintTextLine(ref pParams, name2, false);
                    PosPrinterHelpers.PrintTextAlign(ref pParams, payTypeNameAmount.Item2.ToString("C2"), PrintAlign.Right, true);
                }
            }

            pParams.YPos += 2;
            PosPrinterHelpers.DrawLine(ref pParams);
            pParams.YPos += 5;
            pParams.GoToNextLine();
        }

        /// <summary>
        /// Chooses a tax table layout: four columns when fourColumns is set, otherwise three
        /// columns only if some total exceeds 999, else four. Compact selects the small font for
        /// the table and the normal font afterwards, which replaces whatever font was selected
        /// before the call.
        /// </summary>
        public static void PrintTaxes(ref PrintParams printParams, Taxes[] taxes, bool printTableAnyWay, bool fourColumns, bool printHeader = true, bool printHeaderAlways = false, bool compact = false)
        {
            if (compact)
            {
                printParams.UseSmallFont();
            }
            if (fourColumns)
            {
                PrintTaxesInFourColumns(ref printParams, taxes, printTableAnyWay, printHeader, printHeaderAlways);
            }
            else if (taxes != null && taxes.Any(x => x.Total > 999)) // some naj bi natisnilo na dve vrstici tako da je treba skrajšati format stolpcev
            {
                PrintTaxesInThreeColumns(ref printParams, taxes, printTableAnyWay, printHeader, printHeaderAlways);
            }
            else
            {
                PrintTaxesInFourColumns(ref printParams, taxes, printTableAnyWay, printHeader, printHeaderAlways);
            }
            if (compact)
            {
                printParams.UseNormalFont();
            }
        }
    }
}
