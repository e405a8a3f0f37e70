// Stand-in helper: writes a PDF as Word (the pages' text and pictures as .docx, .doc through LibreOffice), PowerPoint (LibreOffice headless PDF import), a workbook of the pages' text (flat ODS through LibreOffice) or MobiXml (the pages' text as XML).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using StandIns;

namespace DraneZo
{
    internal static class Exporter
    {
        /// <summary>
        /// A page of the document a page of .docx, its text a paragraph a line in reading order, then the pictures it draws; .doc is LibreOffice's
        /// conversion of that .docx.
        /// </summary>
        internal static void Word(Document doc, string outputFile, bool doc97)
        {
            byte[] docx = PagesDocx.Make(doc.Pages.Select(p => string.Join("\n", PageText(p))).ToList(),
                doc.Pages.Select(p => (IList<byte[]>)p.Resources.Images.All().Select(Png).ToList()).ToList());
            if (!doc97)
            {
                File.WriteAllBytes(outputFile, docx);
                return;
            }
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string input = Path.Combine(dir, "document.docx");
                File.WriteAllBytes(input, docx);
                File.Copy(OfficeTools.Convert(input, "doc:MS Word 97", dir), outputFile, true);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        private static byte[] Png(XImage image)
        {
            var png = new MemoryStream();
            image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            return png.ToArray();
        }

        /// <summary>
        /// LibreOffice opens the PDF with the import filter (impress_pdf_import) and saves it in the format
        /// ("ext:Filter name").
        /// </summary>
        internal static void Office(byte[] pdf, string outputFile, string importFilter, string format)
        {
            string dir = OfficeTools.NewTempFolder();
            string profile = OfficeTools.NewTempFolder();
            try
            {
                string input = Path.Combine(dir, "document.pdf");
                File.WriteAllBytes(input, pdf);
                string args = string.Format("-env:UserInstallation={0} --headless --norestore --nologo --infilter={1} --convert-to {2} --outdir {3} {4}",
                    new Uri(profile).AbsoluteUri, importFilter, OfficeTools.Quote(format), OfficeTools.Quote(dir), OfficeTools.Quote(input));
                string log = OfficeTools.Run("soffice", args, 600000);
                string result = Path.Combine(dir, "document." + format.Split(':')[0]);
                if (!File.Exists(result))
                    throw new InvalidOperationException("LibreOffice could not convert the PDF: " + log.Trim());
                File.Copy(result, outputFile, true);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
                OfficeTools.DeleteFolder(profile);
            }
        }

        /// <summary>
        /// One worksheet a page, one row a line of text, cells split where the line has a tab or a run of spaces;
        /// .xls or .xlsx by the file's extension.
        /// </summary>
        internal static void Excel(Document doc, string outputFile)
        {
            const string office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
            const string table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
            const string text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string fods = Path.Combine(dir, "document.fods");
                using (XmlWriter w = XmlWriter.Create(fods, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    w.WriteStartElement("office", "document", office);
                    w.WriteAttributeString("xmlns", "table", null, table);
                    w.WriteAttributeString("xmlns", "text", null, text);
                    w.WriteAttributeString("office", "version", office, "1.2");
                    w.WriteAttributeString("office", "mimetype", office, "application/vnd.oasis.opendocument.spreadsheet");
                    w.WriteStartElement("body", office);
                    w.WriteStartElement("spreadsheet", office);
                    foreach (Page page in doc.Pages)
                    {
                        w.WriteStartElement("table", table);
                        w.WriteAttributeString("name", table, "Sheet" + page.Number);
                        foreach (string line in PageText(page))
                        {
                            w.WriteStartElement("table-row", table);
                            foreach (string cell in Regex.Split(line.Trim(), @"\t| {2,}"))
                            {
                                w.WriteStartElement("table-cell", table);
                                w.WriteAttributeString("value-type", office, "string");
                                w.WriteElementString("p", text, cell);
                                w.WriteEndElement();
                            }
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                string ext = Path.GetExtension(outputFile).ToLowerInvariant() == ".xls" ? "xls:MS Excel 97" : "xlsx:Calc MS Excel 2007 XML";
                File.Copy(OfficeTools.Convert(fods, ext, dir), outputFile, true);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        /// <summary>
        /// &lt;Document&gt; with a &lt;Page Number Width Height&gt; a page and a &lt;Line&gt; a line of its text.
        /// </summary>
        internal static void MobiXml(Document doc, string outputFile)
        {
            using (XmlWriter w = XmlWriter.Create(outputFile, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                w.WriteStartElement("Document");
                foreach (Page page in doc.Pages)
                {
                    w.WriteStartElement("Page");
                    w.WriteAttributeString("Number", page.Number.ToString());
                    w.WriteAttributeString("Width", page.Rect.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    w.WriteAttributeString("Height", page.Rect.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    foreach (string line in PageText(page))
                        w.WriteElementString("Line", line);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        private static string[] PageText(Page page)
        {
            Text.TextAbsorber absorber = new Text.TextAbsorber();
            page.Accept(absorber);
            return absorber.Text.Split(new[] { "\r\n" }, StringSplitOptions.None).Where(l => l.Trim().Length > 0).ToArray();
        }
    }
}
