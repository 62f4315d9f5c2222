/*
 * Holds the drawing state that every print helper shares: the Graphics target, a cursor of XPos
 * and YPos, the printable width and four fonts. One font is selected at a time and exposed as
 * PrintFont. Helpers read the font and move the cursor, and line advances always use the normal
 * font's height. The owner disposes the object to release the fonts.
 */
using System;
using System.Drawing;

namespace EldaRex.Graphic.helpers
{
    class PrintParams : IDisposable
    {
        /// <summary>
        /// Normal is the first member and so the default value, which means a new instance starts
        /// with the normal font selected.
        /// </summary>
        enum SelectedFont
        {
            Normal, Total, InvoiceNum, Small,
        }

        private readonly Font _printFont;
        private SelectedFont _selectedFont;

        internal PrintParams(Graphics graphics, float xPos, float yPos, float width, PrinterDTO2.Settings.PosPrinterSettings settings)
        {
            Graphics = graphics;
            XPos = xPos;
            YPos = yPos;
            Width = width;
            SlovenianCharSupport = settings.SlovenianCharSupport;
            // Custom settings supply the name and size of each font, plus bold for the total and
            // invoice-number fonts. Without them, fixed Arial fonts are used.
            if (settings.CustomFontSettings)
            {
                _printFont = new Font(settings.FontName, settings.FontSize);
                TotalFont = new Font(settings.TotalFontName, settings.TotalFontSize, settings.TotalFontBold ? FontStyle.Bold : FontStyle.Regular);
                InvoiceNumberFont = new Font(settings.InvoiceNumberFontName, settings.InvoiceNumberFontSize, settings.InvoiceNumberFontBold ? FontStyle.Bold : FontStyle.Regular);
                SmallFont = new Font(settings.SmallFontName, settings.SmallFontSize);
            }
            else
            {
                _printFont = new Font("Arial", 9);
                SmallFont = new Font("Arial", 9);
                TotalFont = new Font("Arial", 10, FontStyle.Bold);
                InvoiceNumberFont = new Font("Arial", 9, FontStyle.Bold);
            }
        }

        internal bool SlovenianCharSupport { get; set; }

        internal Graphics Graphics { get; set; }

        internal Font PrintFont
        {
            get
            {
                switch (_selectedFont)
                {
                    case SelectedFont.Normal:
                        return _printFont;
                    case SelectedFont.Total:
                        return TotalFont;
                    case SelectedFont.InvoiceNum:
                        return InvoiceNumberFont;
                    case SelectedFont.Small:
                        return SmallFont;
                    default:
                        return _printFont;
                }
            }
        }

        internal Font TotalFont { get; set; }

        internal Font InvoiceNumberFont { get; set; }

        internal Font SmallFont { get; set; }

        internal float XPos { get; set; }

        internal float YPos { get; set; }

        internal float Width { get; set; }

        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        internal void UseSmallFont()
        {
            _selectedFont = SelectedFont.Small;
        }

        /// <summary>
        /// The line height comes from the normal font measured on this Graphics, whatever font is
        /// selected.
        /// </summary>
        public float GetLineHeight()
        {
            return _printFont.GetHeight(Graphics);
        }

        /// <summary>
        /// Moves down one normal-font line, even when a larger font is selected.
        /// </summary>
        internal void GoToNextLine()
        {
            YPos += _printFont.GetHeight(Graphics);
        }

        internal void UseNormalFont()
        {
            _selectedFont = SelectedFont.Normal;
        }

        internal void UseTotalFont()
        {
            _selectedFont = SelectedFont.Total;
        }

        internal void UseInvoiceNumFont()
        {
            _selectedFont = SelectedFont.InvoiceNum;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Releases all four fonts; the Graphics object is left to its owner.
            if (disposing)
            {
                if (_printFont != null)
                    _printFont.Dispose();
                TotalFont?.Dispose();
                InvoiceNumberFont?.Dispose();
                SmallFont?.Dispose();
            }
        }
    }
}
