// Stand-in helper for Document.BindXml: the XML (through its XSL stylesheet, when given) becomes text laid out on A4 pages with PDFsharp.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using PdfSharp.Drawing;

namespace DraneZo
{
    internal static class XmlLayout
    {
        private const double Margin = 56;
        private const double FontSize = 11;

        internal static void Bind(Document doc, string xmlFile, string xslFile)
        {
            List<string> paragraphs;
            if (string.IsNullOrEmpty(xslFile))
                paragraphs = TextOf(XDocument.Load(xmlFile));
            else
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(xslFile);
                StringWriter output = new StringWriter();
                using (XmlReader input = XmlReader.Create(xmlFile))
                    xslt.Transform(input, null, output);
                string result = output.ToString();
                try
                {
                    paragraphs = TextOf(XDocument.Parse(result));
                }
                catch (XmlException)
                {
                    // Output that is not well-formed XML (HTML, plain text): its text with the tags taken out.
                    paragraphs = Regex.Split(Regex.Replace(result, "<[^>]*>", "\n"), @"\r?\n").Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
                }
            }
            Write(doc, paragraphs);
        }

        /// <summary>
        /// Each element's own text (its text nodes joined) is one paragraph, in document order.
        /// </summary>
        private static List<string> TextOf(XDocument xml)
        {
            return xml.Descendants()
                .Select(e => string.Join(" ", e.Nodes().OfType<XText>().Select(t => t.Value.Trim()).Where(t => t.Length > 0)))
                .Where(t => t.Length > 0)
                .ToList();
        }

        private static void Write(Document doc, List<string> paragraphs)
        {
            XFont font = PageDraw.Font("Helvetica", FontSize, false);
            double lineHeight = font.GetHeight();
            XGraphics gfx = null;
            double y = 0, width = 0, height = 0;
            try
            {
                foreach (string paragraph in paragraphs)
                {
                    foreach (string line in Wrap(paragraph, font, PageSize.A4.Width - 2 * Margin))
                    {
                        if (gfx == null || y + lineHeight > height - Margin)
                        {
                            if (gfx != null)
                                gfx.Dispose();
                            Page page = doc.Pages.Add();
                            page.SetPageSize(PageSize.A4.Width, PageSize.A4.Height);
                            gfx = PageDraw.Open(page.PdfPage, false, out width, out height);
                            y = Margin;
                        }
                        gfx.DrawString(line, font, XBrushes.Black, new XRect(Margin, y, width - 2 * Margin, lineHeight), XStringFormats.TopLeft);
                        y += lineHeight;
                    }
                    y += lineHeight / 2;
                }
            }
            finally
            {
                if (gfx != null)
                    gfx.Dispose();
            }
            if (doc.Pages.Count == 0)
                doc.Pages.Add();
        }

        private static IEnumerable<string> Wrap(string text, XFont font, double width)
        {
            XGraphics measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
            string line = "";
            foreach (string word in text.Split(' '))
            {
                string candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && measure.MeasureString(candidate, font).Width > width)
                {
                    yield return line;
                    line = word;
                }
                else
                    line = candidate;
            }
            if (line.Length > 0)
                yield return line;
        }
    }
}
