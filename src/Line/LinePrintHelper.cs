/*
 * Turns strings into fixed-width text lines and writes them to an IPrintLines, with a WaitPerLine
 * pause after each line. Alignment pads with spaces up to a character width. Column layouts divide
 * the width evenly, and multi-line output wraps at word boundaries. When Slovenian character
 * support is off, each line passes through RemoveSloChars before it is written. Text longer than
 * the width is written as it is, without truncation.
 */
using NLog;
using PrinterDTO2.Settings;

namespace EldaRex.Line
{
    public static class LinePrintHelper
    {
        public static void PrintLineAligned(IPrintLines port, string str, int width, bool slovenianCharSupport, PrintAlign align = PrintAlign.Left)
        {
            switch (align)
            {
                case PrintAlign.Left:
                    PrintLine(port, str, slovenianCharSupport);
                    break;

                case PrintAlign.Center:
                    PrintLine(port, CenterText(str, width), slovenianCharSupport);
                    break;

                case PrintAlign.Right:
                    PrintLine(port, AlignTextRight(str, width), slovenianCharSupport);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Prepends width minus length spaces. For example, "abc" at width 10 gets 7 spaces; a
        /// string longer than the width gets none.
        /// </summary>
        private static string AlignTextRight(string str, int width)
        {
            var sb = new System.Text.StringBuilder(str);
            var middle = width - str.Length;

            for (var i = 0; i < middle; i++)
                sb.Insert(0, " ");

            return sb.ToString();
        }

        private static string CenterText(string str, int width)
        {
            var sb = new System.Text.StringBuilder(str);
            var middle = width - str.Length;
            // With an odd spare count the extra space is dropped. For example, "abc" at width 10
            // has 7 spare, giving 3 leading spaces and no trailing padding.
            if (middle % 2 == 0)
                middle /= 2;
            else
                middle = (middle - 1) / 2;
            for (var i = 0; i < middle; i++)
                sb.Insert(0, " ");

            return sb.ToString();
        }

        public static void DrawLine(IPrintLines port, int width, char c, bool slovenianCharSupport)
        {
            // For example, a width of 42 with '-' gives a row of 42 dashes.
            PrintLine(port, "".PadRight(width, c), slovenianCharSupport);
        }

        public static void GoToNextLine(IPrintLines port)
        {
            port.WriteLine("");
            // Blank lines get the same per-line pause as text lines.
            port.WaitPerLine();
        }

        public static string TruncateText(string str, int maxWidth)
        {
            if (str.Length <= maxWidth) return str;
            // A maxWidth below 3 with a longer string makes Substring throw. For example,
            // "ABCDEFGHIJ" at 8 becomes "ABCDE...".
            return str.Substring(0, maxWidth - 3).PadRight(maxWidth, '.');
        }

        public static void PrintLeftAndRight(IPrintLines port, string sLeft, string sRight, int width, bool slovenianCharSupport)
        {
            // The left text is padded so that the right text ends at the width. For example, at
            // width 42 a 5-character right part pads the left part to 37; a longer left part is
            // not cut.
            var middle = width - sRight.Length;
            PrintLine(port, sLeft.PadRight(middle) + sRight, slovenianCharSupport);
        }

        public static void PrintTab(IPrintLines port, string col1, string col2, string col3, string col4, int width, bool slovenianCharSupport, PrintAlign col1Align = PrintAlign.Left, PrintAlign col2Align = PrintAlign.Right, PrintAlign col3Align = PrintAlign.Right, PrintAlign col4Align = PrintAlign.Right)
        {
            var colWidth = width / 4;
            var line = TextAlign(col1, colWidth, col1Align, true);
            line += TextAlign(col2, colWidth, col2Align, true);
            line += TextAlign(col3, colWidth, col3Align, true);
            // The last column takes whatever the first three leave, so the line totals exactly the
            // width when no column overflows.
            line += TextAlign(col4, width - line.Length, col4Align, true);
            PrintLine(port, line, slovenianCharSupport);
        }

        private static string TextAlign(string str, int width, PrintAlign align = PrintAlign.Left, bool paddIfLeftAligned = false)
        {
            switch (align)
            {
                case PrintAlign.Left:
                    // Padding left-aligned columns keeps the following columns at fixed offsets.
                    if (paddIfLeftAligned) return str.PadRight(width);
                    return str;

                case PrintAlign.Center:
                    return CenterText(str, width);

                case PrintAlign.Right:
                    return AlignTextRight(str, width);

                default:
                    // Unknown alignments yield null, which adds nothing when the columns are
                    // concatenated.
                    return null;
            }
        }

        private static void PrintLine(IPrintLines port, string str, bool slovenianCharSupport)
        {
            if (!slovenianCharSupport) RemoveSloChars(ref str);
            port.WriteLine(str);
            port.WaitPerLine();
        }


        public static void CutPaper(IPrintLines port, PrinterCutCodes useCutCode)
        {
            if (useCutCode != PrinterCutCodes.None && port.CanCutPaper()) port.CutPaper();
        }

        private static void RemoveSloChars(ref string text)
        {
            // Only the six listed letters can match, so each match has a case and is replaced by
            // its plain ASCII letter.
            var regEx = new System.Text.RegularExpressions.Regex("[ČŽŠžčš]");
            System.Text.RegularExpressions.MatchEvaluator me = new System.Text.RegularExpressions.MatchEvaluator(match =>
            {
                switch (match.Value)
                {
                    case "Č": return "C";
                    case "Ž": return "Z";
                    case "Š": return "S";
                    case "ž": return "z";
                    case "č": return "c";
                    case "š": return "s";
                    default: throw new System.Exception("Unexpected match!");
                }
            });
            text = regEx.Replace(text, me);
        }

        public static void PrintTab(IPrintLines port, string col1, string col2, string col3, int width, bool slovenianCharSupport, PrintAlign col1Align = PrintAlign.Left, PrintAlign col2Align = PrintAlign.Right, PrintAlign col3Align = PrintAlign.Right)
        {
            var colWidth = width / 3;
            // The last column absorbs the remainder. For example, width 40 gives columns of 13, 13
            // and 14.
            var remainder = colWidth + (width % 3);
            var line = TextAlign(col1, colWidth, col1Align, true);
            line += TextAlign(col2, colWidth, col2Align, true);
            line += TextAlign(col3, remainder, col3Align, true);
            PrintLine(port, line, slovenianCharSupport);
        }

        public static void AddSpace(IPrintLines port, int endLines)
        {
            // Unlike GoToNextLine, these feed lines do not call WaitPerLine.
            for (var i = 0; i < endLines; i++) port.WriteLine("");
        }

        public static void PrintLineAlignedMulti(IPrintLines port, string strToPrint, int width, bool slovenianCharSupport)
        {
            if (string.IsNullOrEmpty(strToPrint)) return;
            var splitOnWords = strToPrint.Split();
            // One slot per word is the most lines the text can need.
            var resultString = new string[splitOnWords.Length];
            var strIndex = 0;
            var index = 0;

            while (index < resultString.Length)
            {
                // A word is added while the candidate line stays shorter than the width. A word
                // that alone is too long still fills an empty line, since the slot is null. For
                // example, at width 10, "aa bbb cccc" becomes " aa bbb" and " cccc", each with a
                // leading space.
                while (strIndex < splitOnWords.Length && resultString[index] + " " + splitOnWords[strIndex] is string str && (str.Length < width || resultString[index] == null))
                {
                    resultString[index] += " " + splitOnWords[strIndex];
                    strIndex++;
                }
                index++;
            }

            foreach (var item in resultString)
            {
                // Slots after the last used line are still null, so the first empty one ends the
                // output.
                if (string.IsNullOrEmpty(item)) break;
                PrintLineAligned(port, item, width, slovenianCharSupport);
            }
        }
    }
}
