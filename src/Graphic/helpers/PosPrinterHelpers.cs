/*
 * Low-level drawing primitives over PrintParams: text at the cursor, aligned text, wrapped text,
 * rules and images. Text calls draw with the selected font at YPos and move down a line only when
 * newline is true, which lets a left label and a right-aligned value share one line. The aligned
 * variants set XPos for the draw and restore it afterwards, so the caller's horizontal position is
 * kept. When the printer lacks Slovenian character support, caron letters are replaced by plain
 * ones before text is drawn.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using PrinterDTO2;

namespace EldaRex.Graphic.helpers
{
    internal class PosPrinterHelpers
    {
        /// <summary>
        /// Prints line text and centers it
        /// </summary>
        private static void PrintTextLineCenter(ref PrintParams printParams, string text, bool newline = false)
        {
            var posOld = printParams.XPos;
            // Half the width minus half the measured text width in the selected font. A width of
            // 280 and a text 100 wide put XPos at 90.
            printParams.XPos = (printParams.Width / 2) - (printParams.Graphics.MeasureString(text, printParams.PrintFont).Width / 2);
            PrintTextLine(ref printParams, text, newline);
            printParams.XPos = posOld;
        }

        /// <summary>
        /// Prints line text at the current XPos
        /// </summary>
        internal static void PrintTextLine(ref PrintParams printParams, string text, bool newline = false)
        {
            if (!printParams.SlovenianCharSupport)
            {
                RemoveSloChars(ref text);
            }
            using (var format = new StringFormat())
            {
                // The default StringFormat places the text's left edge at XPos and its top at
                // YPos.
                printParams.Graphics.DrawString(text, printParams.PrintFont, Brushes.Black, printParams.XPos, printParams.YPos, format);
            }

            if (newline)
            {
                printParams.GoToNextLine();
            }
        }

        /// <summary>
        /// Draws text centred and wrapped across the full width, inside a box twenty line heights
        /// tall starting at YPos. YPos then moves down by the number of lines used. If measuring
        /// shows that not every character fits, it throws before drawing anything.
        /// </summary>
        internal static void PrintTextLineWrap(ref PrintParams printParams, string text)
        {
            if (!printParams.SlovenianCharSupport)
            {
                RemoveSloChars(ref text);
            }
            using (var format = new StringFormat { Alignment = StringAlignment.Center })
            {
                printParams.Graphics.MeasureString(text, printParams.PrintFont, new SizeF(printParams.Width, printParams.GetLineHeight() * 20), format, out int chars, out int lines);
                if (chars != text.Length)
                {
                    throw new Exception(Localize.PrintTextLineWrap____Could_not_fit_EOR_and_ZOI_in_space_given);
                }
                printParams.Graphics.DrawString(text, printParams.PrintFont, Brushes.Black, new RectangleF(0, printParams.YPos, printParams.Width, printParams.GetLineHeight() * 20), format);
                // The advance uses the normal font's line height, whichever font drew the text.
                printParams.YPos += printParams.GetLineHeight() * lines;
            }
        }

        /// <summary>
        /// Prints a line and uses reverse orientation.
        /// The text is printed from the current XPos to the left edge of the paper
        /// </summary>
        internal static void PrintTextLineRightToLeft(ref PrintParams printParams, string text, bool newline)
        {
            // Far alignment makes XPos the right edge of the text, so the text extends leftward
            // from it.
            using (var format = new StringFormat { Alignment = StringAlignment.Far })
            {
                if (!printParams.SlovenianCharSupport)
                {
                    RemoveSloChars(ref text);
                }
                printParams.Graphics.DrawString(text, printParams.PrintFont, Brushes.Black, printParams.XPos, printParams.YPos, format);
                if (newline)
                {
                    printParams.GoToNextLine();
                }
            }
        }

        /// <summary>
        /// Prints a text on the right side of the paper
        /// </summary>
        private static void PrintTextLineRightToLeftFromEnd(ref PrintParams printParams, string text, bool newline)
        {
            // Right-aligns to the full width and restores XPos afterwards.
            var xOld = printParams.XPos;
            printParams.XPos = printParams.Width;
            PrintTextLineRightToLeft(ref printParams, text, newline);
            printParams.XPos = xOld;
        }

        /// <summary>
        /// Prints a text according to the align parameter
        /// </summary>
        internal static void PrintTextAlign(ref PrintParams printParams, string text, PrintAlign align = PrintAlign.Left, bool newline = true)
        {
            if (align == PrintAlign.Left)
            {
                PrintTextLineLeft(ref printParams, text, newline);
            }
            else if (align == PrintAlign.Center)
            {
                PrintTextLineCenter(ref printParams, text, newline);
            }
            else if (align == PrintAlign.Right)
            {
                PrintTextLineRightToLeftFromEnd(ref printParams, text, newline);
            }
        }

        /// <summary>
        /// Prints a text at the far left side of the paper
        /// </summary>
        private static void PrintTextLineLeft(ref PrintParams printParams, string text, bool newline)
        {
            // Draws from the left edge and puts the caller's XPos back afterwards.
            var xOld = printParams.XPos;
            printParams.XPos = 0;
            PrintTextLine(ref printParams, text, newline);
            printParams.XPos = xOld;
        }
        /// <summary>
        /// Replaces the six caron letters with their unaccented forms, keeping their case. Null or
        /// empty text is left as it is.
        /// </summary>
        private static void RemoveSloChars(ref string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            var re = new Regex(@"[ČŽŠžčš]");
            MatchEvaluator mEval = m =>
            {
                switch (m.Value)
                {
                    case "Č":
                        {
                            return "C";
                        }

                    case "Ž":
                        {
                            return "Z";
                        }

                    case "Š":
                        {
                            return "S";
                        }

                    case "ž":
                        {
                            return "z";
                        }

                    case "č":
                        {
                            return "c";
                        }

                    case "š":
                        {
                            return "s";
                        }

                    default:
                        {
                            throw new Exception("Unexpected match!");
                        }
                }
            };
            text = re.Replace(text, mEval);
        }

        internal static void DrawLine(ref PrintParams printParams)
        {
            // Draws a thin rule from the current XPos to the right edge at YPos without moving the
            // cursor. Callers add the spacing around it themselves.
            using (var p = new Pen(Brushes.Black, 0.5f))
            {
                printParams.Graphics.DrawLine(p, printParams.XPos, printParams.YPos, printParams.Width, printParams.YPos);
            }
        }


        /// <summary>
        /// Draws an image at the left edge, centred, or right-aligned four units in from the edge,
        /// shifted down by topMargin. When moveY is set only the image height is added to YPos;
        /// topMargin is not.
        /// </summary>
        public static void Draw(ref PrintParams printParams, Image img, PrintAlign align, bool moveY = true, float topMargin = 0)
        {
            var xPos = 0f;
            if (align == PrintAlign.Center)
            {
                xPos = (printParams.Width / 2) - (img.Width / 2f);
            }
            else if (align == PrintAlign.Right)
            {
                xPos = printParams.Width - (img.Width + 4);
            }
            printParams.Graphics.DrawImage(img, xPos, printParams.YPos + topMargin);
            if (moveY)
            {
                printParams.YPos += img.Height;
            }
        }

        /// <summary>
        /// Same as DrawLine but with a pen of width 1.
        /// </summary>
        internal static void DrawThickLine(ref PrintParams printParams)
        {
            using (var p = new Pen(Brushes.Black, 1f))
            {
                printParams.Graphics.DrawLine(p, printParams.XPos, printParams.YPos, printParams.Width, printParams.YPos);
            }
        }
    }
}
