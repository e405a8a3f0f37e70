// Shared by the stand-ins beconv and DraneZo: writes pages of text as .docx (Open XML SDK), a paragraph a line and a page break between pages.
namespace StandIns
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Wordprocessing;

    internal static class PagesDocx
    {
        internal static byte[] Make(IList<string> pages)
        {
            var stream = new MemoryStream();
            using (var document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                var body = new Body();
                for (int p = 0; p < pages.Count; p++)
                {
                    if (p > 0) body.Append(new Paragraph(new Run(new Break { Type = BreakValues.Page })));
                    foreach (string line in pages[p].Replace("\r\n", "\n").Split('\n'))
                    {
                        string text = Regex.Replace(line, @"[\x00-\x08\x0B\x0C\x0E-\x1F]", "");
                        body.Append(new Paragraph(new Run(new Text(text) { Space = SpaceProcessingModeValues.Preserve })));
                    }
                }
                document.AddMainDocumentPart().Document = new Document(body);
            }
            return stream.ToArray();
        }
    }
}
