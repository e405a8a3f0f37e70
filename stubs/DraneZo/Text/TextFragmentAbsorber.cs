// Stand-in for the DraneZo PDF library's text search and replace: PdfPig finds the letters, PDFsharp writes the replacement over them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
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
                    TextFragments.Add(new TextFragment(page, match.Value, letters, p.Letters));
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
        private readonly IReadOnlyList<Letter> _pageLetters;
        private string _text;

        internal TextFragment(DraneZo.Page page, string text, List<Letter> letters, IReadOnlyList<Letter> pageLetters)
        {
            _page = page;
            _text = text;
            _letters = letters;
            _pageLetters = pageLetters;
        }

        /// <summary>
        /// Setting it takes the found glyphs out of their text operators (the rest of the line keeps its place)
        /// and writes the new text on the same baseline, in the nearest font to the original at its size. Where
        /// the operators cannot be matched to the glyphs, the found text is painted over in white instead.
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
                bool removed = RemoveGlyphs();
                double flip = _page.PdfPage.Height.Point;
                using (XGraphics gfx = XGraphics.FromPdfPage(_page.PdfPage, XGraphicsPdfPageOptions.Append))
                {
                    if (!removed)
                        gfx.DrawRectangle(XBrushes.White, new XRect(left - 0.5, flip - baseline - size * 0.9, right - left + 1, size * 1.15));
                    if (!string.IsNullOrEmpty(value))
                        gfx.DrawString(value, PageDraw.Font(font, size, bold), XBrushes.Black, new XPoint(left, flip - baseline), XStringFormats.BaseLineLeft);
                }
                _text = value;
            }
        }
    
        /// <summary>
        /// The letters' text operators are found by PdfPig's count of text-showing operators on the page; each
        /// becomes a TJ whose removed glyphs are replaced by a move of their width. False when an operator's
        /// string does not hold one or two bytes a glyph for its letters.
        /// </summary>
        private bool RemoveGlyphs()
        {
            CSequence content = ContentReader.ReadContent(_page.PdfPage);
            List<COperator> shows = new List<COperator>();
            List<CSequence> parents = new List<CSequence>();
            Collect(content, shows, parents);
            foreach (IGrouping<int, Letter> group in _letters.GroupBy(l => l.TextSequence))
            {
                if (group.Key < 1 || group.Key > shows.Count)
                    return false;
                COperator op = shows[group.Key - 1];
                if (op.OpCode.OpCodeName != OpCodeName.Tj && op.OpCode.OpCodeName != OpCodeName.TJ)
                    return false;
                List<Letter> all = _pageLetters.Where(l => l.TextSequence == group.Key).ToList();
                List<CObject> items = op.OpCode.OpCodeName == OpCodeName.Tj ? new List<CObject> { op.Operands[0] } : ((CArray)op.Operands[0]).ToList();
                int length = items.OfType<CString>().Sum(c => c.Value.Length);
                if (all.Count == 0 || length % all.Count != 0 || length / all.Count > 2)
                    return false;
                int width = length / all.Count;
                CArray array = new CArray();
                int glyph = 0;
                double gap = 0;
                foreach (CObject item in items)
                {
                    CString text = item as CString;
                    if (text == null)
                    {
                        array.Add(item);
                        continue;
                    }
                    StringBuilder kept = new StringBuilder();
                    for (int i = 0; i < text.Value.Length; i += width, glyph++)
                    {
                        if (group.Contains(all[glyph]))
                        {
                            if (kept.Length > 0)
                                array.Add(new CString { Value = kept.ToString(), CStringType = text.CStringType });
                            kept.Clear();
                            gap -= all[glyph].Width / Math.Max(1, all[glyph].PointSize) * 1000;
                            continue;
                        }
                        if (gap != 0)
                            array.Add(new CReal { Value = gap });
                        gap = 0;
                        kept.Append(text.Value, i, width);
                    }
                    if (kept.Length > 0)
                        array.Add(new CString { Value = kept.ToString(), CStringType = text.CStringType });
                }
                if (gap != 0)
                    array.Add(new CReal { Value = gap });
                COperator tj = OpCodes.OperatorFromName("TJ");
                tj.Operands.Add(array);
                CSequence parent = parents[group.Key - 1];
                parent[parent.IndexOf(op)] = tj;
            }
            _page.PdfPage.Contents.ReplaceContent(content);
            return true;
        }

        private static void Collect(CSequence sequence, List<COperator> shows, List<CSequence> parents)
        {
            foreach (CObject item in sequence)
            {
                COperator op = item as COperator;
                if (op != null && (op.OpCode.Flags & OpCodeFlags.TextOut) != 0)
                {
                    shows.Add(op);
                    parents.Add(sequence);
                }
                else if (item is CSequence && !(item is CArray))
                    Collect((CSequence)item, shows, parents);
            }
        }
}
}
