using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

namespace DorroNix.Operate
{
    /// <summary>
    /// Splits a Word document into one document per page. The document is laid out to PDF once;
    /// each block of a section body (paragraph or table) belongs to the page whose text holds the
    /// start of the block's text, and a block without text stays on the page before it.
    /// </summary>
    public class WordPageSpilter
    {
        /// <summary>
        /// Number of leading characters of a block that are looked for in the page text.
        /// </summary>
        private const int KeyLength = 20;

        private ZenbeMex.Document _doc;
        private List<int> _blockPages = new List<int>();
        private int _pageCount;

        public WordPageSpilter(ZenbeMex.Document doc)
        {
            _doc = doc;
            List<string> pageTexts = new List<string>();
            MemoryStream stream = new MemoryStream();
            doc.Save(stream, SaveFormat.Pdf);
            using (DraneZo.Document pdf = new DraneZo.Document(stream))
            {
                for (int i = 1; i <= pdf.Pages.Count; i++)
                {
                    DraneZo.Text.TextAbsorber absorber = new DraneZo.Text.TextAbsorber();
                    pdf.Pages[i].Accept(absorber);
                    pageTexts.Add(Squeeze(absorber.Text));
                }
            }
            _pageCount = pageTexts.Count;

            // Blocks are matched in document order, each from where the previous one was found,
            // so a page is never taken back.
            int pageIndex = 0;
            int offset = 0;
            foreach (Node block in GetBlocks(doc))
            {
                string key = Squeeze(block.GetText());
                if (key.Length > KeyLength)
                    key = key.Substring(0, KeyLength);
                for (int p = pageIndex; key.Length > 0 && p < pageTexts.Count; p++)
                {
                    int found = pageTexts[p].IndexOf(key, p == pageIndex ? offset : 0, StringComparison.Ordinal);
                    if (found >= 0)
                    {
                        pageIndex = p;
                        offset = found + key.Length;
                        break;
                    }
                }
                _blockPages.Add(pageIndex + 1);
            }
        }

        /// <summary>
        /// Page numbers are 1-based. The page's document is a copy of the whole document without the
        /// blocks of other pages; page breaks left at the start of a section and at the end of the
        /// page are removed.
        /// </summary>
        public ZenbeMex.Document GetDocumentOfPage(int page)
        {
            if (page < 1 || page > _pageCount)
                throw new ArgumentOutOfRangeException("page");
            MemoryStream stream = new MemoryStream();
            _doc.Save(stream, SaveFormat.Docx);
            ZenbeMex.Document pageDoc = new ZenbeMex.Document(stream);
            List<Node> blocks = GetBlocks(pageDoc);
            Paragraph lastParagraph = null;
            for (int i = 0; i < blocks.Count; i++)
            {
                if (_blockPages[i] != page)
                    blocks[i].Remove();
                else
                    lastParagraph = blocks[i] as Paragraph;
            }
            // A page break that ends the page's last paragraph would start an empty page.
            if (lastParagraph != null && lastParagraph.ChildNodes.Count > 0)
                SplitPageBreakCorrector.ProcessLastParagraph(lastParagraph);
            foreach (Section section in pageDoc.Sections)
            {
                SplitPageBreakCorrector.ProcessSection(section);
            }
            return pageDoc;
        }

        private static List<Node> GetBlocks(ZenbeMex.Document doc)
        {
            List<Node> blocks = new List<Node>();
            foreach (Section section in doc.Sections)
            {
                blocks.AddRange(section.Body.ChildNodes);
            }
            return blocks;
        }

        /// <summary>
        /// Drops white space and control characters, so that text compares the same whether it comes
        /// from the document or from the laid-out page.
        /// </summary>
        private static string Squeeze(string text)
        {
            char[] chars = new char[text.Length];
            int n = 0;
            foreach (char c in text)
            {
                if (!char.IsWhiteSpace(c) && !char.IsControl(c))
                    chars[n++] = c;
            }
            return new string(chars, 0, n);
        }
    }
}
