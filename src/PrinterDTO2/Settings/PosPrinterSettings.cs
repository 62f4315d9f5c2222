/*
 * Holds a receipt printer's layout and font choices: width, header and footer blocks, separate
 * fonts for totals, invoice numbers and small text, and staff and QR options. Header, Footer and
 * AsyncPrinters are created empty on a new instance, so code can add to them before anything is
 * set.
 */
using System.Collections.Generic;

namespace PrinterDTO2.Settings
{
    public class PosPrinterSettings
    {
        public string PrinterName { get; set; }
        public int PrintWidth { get; set; }
        public int SmallBigDelimiter { get; set; }
        public int BoldLines { get; set; }
        public bool LineAfterHeader { get; set; }
        public PrintTextBlock Header { get; set; } = new PrintTextBlock();
        public PrintTextBlock Footer { get; set; } = new PrintTextBlock();
        /// <summary>
        /// Treated as an on/off switch only; nothing here picks a code page.
        /// </summary>
        public bool SlovenianCharSupport { get; set; }
        public bool CustomFontSettings { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public string TotalFontName { get; set; }
        public float TotalFontSize { get; set; }
        public bool TotalFontBold { get; set; }
        public string InvoiceNumberFontName { get; set; }
        public float InvoiceNumberFontSize { get; set; }
        public bool InvoiceNumberFontBold { get; set; }
        public string SmallFontName { get; set; }
        public float SmallFontSize { get; set; }
        public bool PrintToSerial { get; set; }
        public bool StaffPrint { get; set; }
        public int StaffPrintLoc { get; set; }
        public string StaffPrefix { get; set; }
        public int StaffPrintAlign { get; set; }
        public bool PrintProductNumbers { get; set; }
        public bool TwoLinePrdName { get; set; }
        public bool PrintClient { get; set; }
        public bool BigQR { get; set; }
        /// <summary>
        /// Nullable, so "not set" stays distinct from a size of 0.
        /// </summary>
        public int? BigQrSize { get; set; }
        public bool NoPaymentTypePrint { get; set; }
        public string ForceCulture { get; set; }
        /// <summary>
        /// A setter can still replace this list with null, so the empty initial list only covers
        /// new instances.
        /// </summary>
        public List<string> AsyncPrinters { get; set; } = new List<string>();
    }
}
