/*
 * Holds the text alignment choices and shared constant separators and .NET format strings.
 */
namespace EldaRex
{
    /// <summary>
    ///     הגדרת יישור טקסטים בהדפסה
    /// </summary>
    public enum PrintAlign
    {
        /// <summary>
        /// Negative means left, zero means centre and positive means right.
        /// </summary>
        Left = -1,

        Center = 0,

        Right = 1
    }

    /// <summary>
    ///     מחלקה שמכילה רשימת מחרוזות להקלת השימוש.
    /// </summary>
    public static class PrinterStrings
    {
        #region Consts Value

        public const char LineDrawChar = '-';

        public const string OpenParentheses = "(";

        public const string WhiteSpace = " ";

        public const string FormatN2 = "N2";

        public const string ClosedParentheses = ")";

        public const string Separator = "/";

        public const string PrecentSymbol = "%";

        /// <summary>
        /// N0 rounds to a whole number with group separators.
        /// </summary>
        public const string FormatN0 = "N0";

        /// <summary>
        /// C2 is currency with two decimals in the current culture.
        /// </summary>
        public const string Format = "C2";

        /// <summary>
        /// Pads with leading zeros to at least four digits, so 7 becomes 0007.
        /// </summary>
        public const string InvoiceIdFormat = "0000";

        public const string FormatDate = "d";

        public const string FormatTime = "g";

        public const string NegativeNumSymbol = "-";

        public const string SeparatorLine = "-";

        public const string SeparatorLineWtihSpace = " - ";

        public const string SeparatorColon = ":";


        #endregion
    }
}
