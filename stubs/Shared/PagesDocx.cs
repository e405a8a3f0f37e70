// Shared by the stand-ins beconv and DraneZo: writes pages of text as .docx (Open XML SDK), a paragraph a line and a page break between pages,
// each page's pictures (PNG) after its text.
namespace StandIns
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Wordprocessing;

    internal static class PagesDocx
    {
        internal static byte[] Make(IList<string> pages, IList<IList<byte[]>> pictures = null)
        {
            var stream = new MemoryStream();
            using (var document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = document.AddMainDocumentPart();
                var body = new Body();
                for (int p = 0; p < pages.Count; p++)
                {
                    if (p > 0) body.Append(new Paragraph(new Run(new Break { Type = BreakValues.Page })));
                    foreach (string line in pages[p].Replace("\r\n", "\n").Split('\n'))
                    {
                        string text = Regex.Replace(line, @"[\x00-\x08\x0B\x0C\x0E-\x1F]", "");
                        body.Append(new Paragraph(new Run(new Text(text) { Space = SpaceProcessingModeValues.Preserve })));
                    }
                    if (pictures != null)
                        foreach (byte[] png in pictures[p])
                            body.Append(new Paragraph(new Run(Picture(main, png))));
                }
                main.Document = new Document(body);
            }
            return stream.ToArray();
        }

        // An inline picture at 96 dpi, no wider than the text column (6 inches).
        private static Drawing Picture(MainDocumentPart main, byte[] png)
        {
            ImagePart part = main.AddImagePart(ImagePartType.Png);
            part.FeedData(new MemoryStream(png));
            long cx = (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]) * 9525L, cy = (png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]) * 9525L;
            if (cx > 5486400) { cy = cy * 5486400 / cx; cx = 5486400; }
            int id = main.ImageParts.Count();
            return new Drawing(string.Format(
                "<w:drawing xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><wp:inline xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\">" +
                "<wp:extent cx=\"{0}\" cy=\"{1}\"/><wp:docPr id=\"{2}\" name=\"Picture {2}\"/><a:graphic xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\">" +
                "<a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">" +
                "<pic:nvPicPr><pic:cNvPr id=\"{2}\" name=\"Picture {2}\"/><pic:cNvPicPr/></pic:nvPicPr><pic:blipFill><a:blip r:embed=\"{3}\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"/>" +
                "<a:stretch><a:fillRect/></a:stretch></pic:blipFill><pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"{0}\" cy=\"{1}\"/></a:xfrm><a:prstGeom prst=\"rect\"/></pic:spPr>" +
                "</pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing>", cx, cy, id, main.GetIdOfPart(part)));
        }
    }
}
