// Stand-in for the DraneZo PDF library's TextAbsorber and TextExtractionOptions: page text read with PdfPig.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace DraneZo.Text
{
    public class TextExtractionOptions
    {
        /// <summary>
        /// Pure: the words in reading order, one line of text a line on the page; Raw: the text in the order the
        /// page's content draws it.
        /// </summary>
        public enum TextFormattingMode
        {
            Pure,
            Raw
        }

        public TextExtractionOptions(TextFormattingMode formattingMode)
        {
            FormattingMode = formattingMode;
        }

        public TextFormattingMode FormattingMode { get; set; }
    }

    public class TextAbsorber
    {
        private readonly TextExtractionOptions.TextFormattingMode _mode;
        private readonly StringBuilder _text = new StringBuilder();

        public TextAbsorber()
            : this(new TextExtractionOptions(TextExtractionOptions.TextFormattingMode.Pure))
        {
        }

        public TextAbsorber(TextExtractionOptions extractionOptions)
        {
            _mode = extractionOptions.FormattingMode;
        }

        /// <summary>
        /// The text of every page this absorber visited, in the order visited.
        /// </summary>
        public string Text
        {
            get { return _text.ToString(); }
        }

        internal void Visit(DraneZo.Page page)
        {
            UglyToad.PdfPig.Content.Page p = page.Owner.TextCopy().GetPage(page.Number);
            if (_text.Length > 0)
                _text.Append("\r\n");
            _text.Append(_mode == TextExtractionOptions.TextFormattingMode.Raw ? ContentOrderTextExtractor.GetText(p, true) : Lines(p));
        }

        private static string Lines(UglyToad.PdfPig.Content.Page page)
        {
            List<List<Word>> lines = new List<List<Word>>();
            foreach (Word word in page.GetWords().OrderByDescending(w => w.BoundingBox.Bottom))
            {
                double tolerance = System.Math.Max(1, word.BoundingBox.Height * 0.4);
                List<Word> line = lines.FirstOrDefault(l => System.Math.Abs(l[0].BoundingBox.Bottom - word.BoundingBox.Bottom) <= tolerance);
                if (line == null)
                    lines.Add(line = new List<Word>());
                line.Add(word);
            }
            return string.Join("\r\n", lines.Select(l => string.Join(" ", l.OrderBy(w => w.BoundingBox.Left).Select(w => w.Text))));
        }
    }
}
