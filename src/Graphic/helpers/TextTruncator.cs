/*
 * Measures text character by character, then shortens or wraps it to fit a pixel width. Each
 * character's width is cached in a static per-font table keyed by font name, size, style and unit,
 * so each character is measured once per key, and every method here shares that table. Widths come
 * either from a caller's Graphics or from a hidden 1x1 bitmap's Graphics. A text's width is taken
 * as the plain sum of its character widths. SplitIntoLines uses TextSize to pack words into lines
 * and hyphenate lines that are still too wide.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace EldaRex.Graphic.helpers
{
    public static class TextTruncator
    {
        /// <summary>
        /// The outer key comes from FontKey, and the inner table maps a character to its measured
        /// width; entries are added and never removed.
        /// </summary>
        private static Dictionary<string, Dictionary<char, float>> _fontDict;

        private static Dictionary<string, Dictionary<char, float>> FontDict => _fontDict ??
                                                                              (_fontDict =
                                                                                  new Dictionary<string, Dictionary<char, float>>());

        private static Image _fakeImage;

        /// <summary>
        /// The 1x1 bitmap only gives GraphicsToM a surface, so widths can be measured without a
        /// print page; both are created on first use and then reused.
        /// </summary>
        private static Image FakeImage => _fakeImage ?? (_fakeImage = new Bitmap(1, 1));
        private static Graphics _graphics;
        private static Graphics GraphicsToM => _graphics ?? (_graphics = Graphics.FromImage(FakeImage));

        private static string FontKey(string name, float size, FontStyle style, GraphicsUnit unit)
        {
            // Example: Arial, 12, Bold, Pixel gives "Arial 12 Bold Pixel"; a change in any of the
            // four values makes a separate cache entry.
            return name + " " + size + " " + style + " " + unit;
        }

        public static string TruncateText(string text, int textMaxWidth, string fontName, float fontSizeInPixels,
            PrintPageEventArgs ev)
        {
            return TruncateText(text, textMaxWidth, fontName, fontSizeInPixels, false, ev);
        }
        /// <summary>
        /// Extension form that measures with the Graphics held in PrintParams; the font's Size is
        /// passed as the pixel size, and bold is not applied.
        /// </summary>
        internal static string TruncateText(this string text, int textMaxWidth, PrintParams pParams)
        {
            return TruncateText(text, textMaxWidth, pParams.PrintFont.Name, pParams.PrintFont.Size, false, pParams.Graphics);
        }

        public static string TruncateText(string text, int textMaxWidth, string fontName, float fontSizeInPixels,
            bool isFontBold, PrintPageEventArgs ev)
        {
            // Null or empty text is returned unchanged before the arguments are checked; otherwise
            // a width or size below 1, or a missing font name, throws.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (textMaxWidth < 1 || string.IsNullOrEmpty(fontName) || fontSizeInPixels < 1)
            {
                throw new ArgumentException();
            }

            var fontKey = FontKey(fontName, fontSizeInPixels, isFontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            // Other methods that build an equal key share this table, so whichever measures a
            // character first fixes its cached width.
            if (!FontDict.TryGetValue(fontKey, out var charDict))
            {
                FontDict.Add(fontKey, new Dictionary<char, float>());
                charDict = FontDict[fontKey];
            }

            using (var font = new Font(fontName, fontSizeInPixels, isFontBold ? FontStyle.Bold : FontStyle.Regular,
                GraphicsUnit.Pixel))
            {
                // Room kept for the three-dot ellipsis that replaces the cut tail.
                var dotLength = GetCharWidth('.', font, charDict, ev) * 3;

                var textLength = text.Length;
                float width = 0;

                var lastIndex = 0;


                // lastIndex tracks the last character after which the ellipsis still fits, and a
                // cut keeps only the characters before it. Example with 10 px characters, a 9 px
                // ellipsis and a 50 px limit: lastIndex reaches 3 at width 40, the fifth character
                // ends at exactly 50 and is allowed, and the sixth overflows at 60, giving three
                // characters plus "...". A five-character text is returned whole.
                for (var i = 0; i < textLength; i++)
                {
                    width += GetCharWidth(text[i], font, charDict, ev);

                    if (width > textMaxWidth)
                        return text.Substring(0, lastIndex) + "...";

                    if (width + dotLength <= textMaxWidth)
                    {
                        lastIndex = i;
                    }
                }

                return text;
            }
        }
        /// <summary>
        /// Same algorithm as the PrintPageEventArgs overload, but it measures with the given
        /// Graphics directly.
        /// </summary>
        public static string TruncateText(string text, int textMaxWidth, string fontName, float fontSizeInPixels,
            bool isFontBold, Graphics ev)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (textMaxWidth < 1 || string.IsNullOrEmpty(fontName) || fontSizeInPixels < 1)
            {
                throw new ArgumentException();
            }

            var fontKey = FontKey(fontName, fontSizeInPixels, isFontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            if (!FontDict.TryGetValue(fontKey, out var charDict))
            {
                FontDict.Add(fontKey, new Dictionary<char, float>());
                charDict = FontDict[fontKey];
            }

            using (var font = new Font(fontName, fontSizeInPixels, isFontBold ? FontStyle.Bold : FontStyle.Regular,
                GraphicsUnit.Pixel))
            {
                var dotLength = GetCharWidth('.', font, charDict, ev) * 3;

                var textLength = text.Length;
                float width = 0;

                var lastIndex = 0;


                for (var i = 0; i < textLength; i++)
                {
                    width += GetCharWidth(text[i], font, charDict, ev);

                    if (width > textMaxWidth)
                        return text.Substring(0, lastIndex) + "...";

                    if (width + dotLength <= textMaxWidth)
                    {
                        lastIndex = i;
                    }
                }

                return text;
            }



        }
        /// <summary>
        /// Cuts text to fit without adding an ellipsis, measuring on the internal bitmap Graphics,
        /// so no print context is needed.
        /// </summary>
        public static string TextToSize(string text, int textMaxWidth, string fontName, float fontSizeInPixels)
        {
            return TextToSize(text, textMaxWidth, fontName, fontSizeInPixels, false);
        }

        public static string TextToSize(string text, int textMaxWidth, string fontName, float fontSizeInPixels
            , bool isFontBold)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (textMaxWidth < 1 || string.IsNullOrEmpty(fontName) || fontSizeInPixels < 1)
            {
                throw new ArgumentException();
            }

            var fontKey = FontKey(fontName, fontSizeInPixels, isFontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            if (!FontDict.TryGetValue(fontKey, out var charDict))
            {
                FontDict.Add(fontKey, new Dictionary<char, float>());
                charDict = FontDict[fontKey];
            }

            using (var font = new Font(fontName, fontSizeInPixels, isFontBold ? FontStyle.Bold : FontStyle.Regular,
                GraphicsUnit.Pixel))
            {
                var textLength = text.Length;
                float width = 0;

                var lastIndex = 0;


                // Reaching the second check means the width still fits, so lastIndex is the last
                // fitting index, yet the cut keeps lastIndex - 1 characters. Example: with 10 px
                // characters and a 35 px limit, indexes 0 to 2 fit, the fourth character overflows
                // at 40, and one character is returned.
                for (var i = 0; i < textLength; i++)
                {
                    width += GetCharWidthNoEv(text[i], font, charDict);

                    if (width > textMaxWidth)
                        return text.Substring(0, Math.Max(lastIndex - 1, 0));

                    if (width <= textMaxWidth)
                    {
                        lastIndex = i;
                    }
                }

                return text;
            }
        }

        private static float GetCharWidth(char c, Font f, Dictionary<char, float> d, PrintPageEventArgs ev)
        {
            if (!d.TryGetValue(c, out var len))
            {
                // Measured with the default string format, unlike GetCharWidthNoEv.
                var measureString = ev.Graphics.MeasureString(c.ToString(), f);
                d.Add(c, measureString.Width);

                return measureString.Width;
            }

            return len;
        }
        private static float GetCharWidth(char c, Font f, Dictionary<char, float> d, System.Drawing.Graphics ev)
        {
            if (!d.TryGetValue(c, out var len))
            {
                var measureString = ev.MeasureString(c.ToString(), f);
                d.Add(c, measureString.Width);

                return measureString.Width;
            }

            return len;
        }

        private static float GetCharWidthNoEv(char c, Font f, Dictionary<char, float> d)
        {
            if (!d.TryGetValue(c, out var len))
            {
                // Cloned so that setting FormatFlags leaves the shared GenericTypographic instance
                // untouched.
                using (var format =
                    (StringFormat)StringFormat.GenericTypographic
                        .Clone()) // (That's for removing the spacing in-between the text characters)
                {
                    // Without MeasureTrailingSpaces, a lone space would measure as zero width.
                    format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                    var measureString = GraphicsToM.MeasureString(c.ToString(), f, 200, format);
                    d.Add(c, measureString.Width);

                    return measureString.Width;
                }
            }

            return len;
        }
        /// <summary>
        /// Keys the cache by the font's own name, size, style and unit, then measures on the bitmap
        /// Graphics.
        /// </summary>
        public static float GetCharWidth(char c, Font f)
        {
            var fontKey = FontKey(f.Name, f.Size, f.Style, f.Unit);
            if (!FontDict.TryGetValue(fontKey, out var d))
            {
                FontDict.Add(fontKey, new Dictionary<char, float>());
                d = FontDict[fontKey];
            }
            return GetCharWidthNoEv(c, f, d);
        }

        /// <summary>
        /// Sums cached character widths, so spacing between pairs of characters is not counted;
        /// null text throws on Length.
        /// </summary>
        public static float TextSize(string text, Font f)
        {
            var fontKey = FontKey(f.Name, f.Size, f.Style, f.Unit);
            if (!FontDict.TryGetValue(fontKey, out var d))
            {
                FontDict.Add(fontKey, new Dictionary<char, float>());
                d = FontDict[fontKey];
            }

            var textLength = text.Length;
            float width = 0;
            for (var i = 0; i < textLength; i++)
            {
                width += GetCharWidthNoEv(text[i], f, d);
            }

            return width;
        }

        /// <summary>
        /// The first pass splits on whitespace and packs greedily. A piece narrower than printWidth
        /// keeps joining the following pieces while the joined line stays narrower, and a piece at
        /// least as wide becomes a line of its own. A line left empty is dropped.
        /// </summary>
        public static string[] SplitIntoLines(string name, float printWidth, Font printFont)
        {
            var words = new List<string>();
            var arr = name.Split();
            var i = 0;
            while (i < arr.Length)
            {
                var word = arr[i];
                if (TextSize(arr[i], printFont) < printWidth)
                {
                    i++;
                    while (i < arr.Length && TextSize(word + " " + arr[i], printFont) < printWidth)
                    {
                        word = word + " " + arr[i];
                        i++;
                    }
                }
                else
                {
                    i++;
                }

                if (word.Length > 0) words.Add(word);
            }

            var ret = new List<string>();
            foreach (var word in words)
            {
                var wordLen = TextSize(word, printFont);
                // A line whose width reaches printWidth is cut by character count, as if all its
                // characters were equally wide.
                if (wordLen >= printWidth)
                {
                    var word2 = word;
                    //cut in the middle:
                    var lineCount = wordLen / printWidth;
                    // Example: 30 characters measuring 250 px against 100 px give lineCount 2.5
                    // and 30 / 2.5 - 4 = 8 characters per piece. Two pieces of 8 plus a hyphen are
                    // taken, which leaves 14 characters; the 4 spare characters make room for the
                    // hyphen.
                    var charSplitInH = (int)Math.Truncate(word.Length / lineCount) - 4;


                    //add the 'big' parts:
                    for (i = 0; i < (int)Math.Truncate(lineCount); i++)
                    {
                        ret.Add(word2.Substring(0, charSplitInH) + @"-");
                        word2 = word2.Substring(charSplitInH);
                    }

                    //add the last and smallest part:
                    if (!string.IsNullOrEmpty(word2))
                    {
                        // The remainder is checked only once. If it is still too wide, it is cut
                        // again at the same count, and the tail is added unchecked; in the
                        // example, 14 characters of about 117 px become 8 plus a hyphen and a
                        // final 6.
                        if (TextSize(word2, printFont) < printWidth)
                        {
                            ret.Add(word2);
                        }
                        else
                        {
                            ret.Add(word2.Substring(0, charSplitInH) + @"-");
                            ret.Add(word2.Substring(charSplitInH));
                        }
                    }
                }
                else
                {
                    ret.Add(word);
                }
            }

            return ret.ToArray();
        }
    }
}
