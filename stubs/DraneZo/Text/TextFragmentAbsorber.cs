// Stand-in for the DraneZo PDF library's text search and replace: PdfPig finds the letters, PDFsharp writes the replacement over them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using UglyToad.PdfPig.Content;

namespace DraneZo.Text
{
    public class TextSearchOptions
    {
        public TextSearchOptions(bool isRegularExpressionUsed)
        {
            IsRegularExpressionUsed = isRegularExpressionUsed;
        }

        public bool IsRegularExpressionUsed { get; set; }
    }

    /// <summary>
    /// Finds a phrase (or, with TextSearchOptions(true), a regular expression) in the text of the pages visited.
    /// </summary>
    public class TextFragmentAbsorber
    {
        private readonly string _phrase;

        public TextFragmentAbsorber(string phrase)
        {
            _phrase = phrase;
            TextSearchOptions = new TextSearchOptions(false);
            TextFragments = new TextFragmentCollection();
        }

        public TextSearchOptions TextSearchOptions { get; set; }

        public TextFragmentCollection TextFragments { get; private set; }

        internal void Visit(DraneZo.Page page)
        {
            UglyToad.PdfPig.Content.Page p = page.Owner.TextCopy().GetPage(page.Number);
            StringBuilder text = new StringBuilder();
            List<Letter> map = new List<Letter>();
            Letter previous = null;
            foreach (Letter letter in p.Letters)
            {
                if (previous != null)
                {
                    double size = Math.Max(1, previous.PointSize);
                    if (Math.Abs(letter.StartBaseLine.Y - previous.StartBaseLine.Y) > size * 0.3)
                    {
                        text.Append('\n');
                        map.Add(null);
                    }
                    else if (letter.StartBaseLine.X - previous.EndBaseLine.X > size * 0.2 && letter.Value != " " && previous.Value != " ")
                    {
                        text.Append(' ');
                        map.Add(null);
                    }
                }
                text.Append(letter.Value);
                for (int i = 0; i < letter.Value.Length; i++)
                    map.Add(letter);
                previous = letter;
            }
            Regex regex = new Regex(TextSearchOptions != null && TextSearchOptions.IsRegularExpressionUsed ? _phrase : Regex.Escape(_phrase));
            foreach (Match match in regex.Matches(text.ToString()))
            {
                List<Letter> letters = map.Skip(match.Index).Take(match.Length).Where(l => l != null).Distinct().ToList();
                if (letters.Count > 0)
                    TextFragments.Add(new TextFragment(page, match.Value, letters));
            }
        }
    }

    public class TextFragmentCollection : IEnumerable<TextFragment>
    {
        private readonly List<TextFragment> _items = new List<TextFragment>();

        public int Count
        {
            get { return _items.Count; }
        }

        public TextFragment this[int index]
        {
            get { return _items[index - 1]; }
        }

        internal void Add(TextFragment fragment)
        {
            _items.Add(fragment);
        }

        public IEnumerator<TextFragment> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TextFragment
    {
        private readonly DraneZo.Page _page;
        private readonly List<Letter> _letters;
        private string _text;

        internal TextFragment(DraneZo.Page page, string text, List<Letter> letters)
        {
            _page = page;
            _text = text;
            _letters = letters;
        }

        /// <summary>
        /// Setting it paints the found text over in white and writes the new text on its baseline, in the nearest
        /// font to the original at its size. The old glyphs stay in the content stream under the cover.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                Letter first = _letters[0];
                double size = Math.Max(1, first.PointSize);
                double baseline = first.StartBaseLine.Y;
                double left = _letters.Min(l => Math.Min(l.StartBaseLine.X, l.GlyphRectangle.Left));
                double right = _letters.Max(l => Math.Max(l.EndBaseLine.X, l.GlyphRectangle.Right));
                string font = first.FontName ?? "";
                int plus = font.IndexOf('+');
                if (plus >= 0)
                    font = font.Substring(plus + 1);
                bool bold = font.IndexOf("Bold", StringComparison.OrdinalIgnoreCase) >= 0;
                font = font.Split('-', ',')[0];
                _page.Owner.Touch();
                double flip = _page.PdfPage.Height.Point;
                using (XGraphics gfx = XGraphics.FromPdfPage(_page.PdfPage, XGraphicsPdfPageOptions.Append))
                {
                    gfx.DrawRectangle(XBrushes.White, new XRect(left - 0.5, flip - baseline - size * 0.9, right - left + 1, size * 1.15));
                    if (!string.IsNullOrEmpty(value))
                        gfx.DrawString(value, PageDraw.Font(font, size, bold), XBrushes.Black, new XPoint(left, flip - baseline), XStringFormats.BaseLineLeft);
                }
                _text = value;
            }
        }
    }
}
