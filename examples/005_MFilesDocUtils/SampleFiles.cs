// Makes the example's input files: a .docx with MFiles_ fields, a comment and tracked changes, a signature page template,
// a .pdf with text and a form field, a .png, an .eml, and (through LibreOffice headless) a .pptx and an .xlsx; a .vsdx
// package, an .xml with its .xsl.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace MFilesDocUtilsExample
{
    public static class SampleFiles
    {
        /// <summary>
        /// A .docx: "{{MFiles_X}}" in a paragraph is a DOCPROPERTY field of MFiles_X; with review, a paragraph with a
        /// comment and one with tracked changes ("inserted", "deleted") follow.
        /// </summary>
        public static string Word(string path, bool review, params string[] paragraphs)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = doc.AddMainDocumentPart();
                W.Body body = new W.Body();
                foreach (string text in paragraphs)
                {
                    W.Paragraph p = new W.Paragraph();
                    string[] parts = text.Split(new[] { "{{", "}}" }, StringSplitOptions.None);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (i % 2 == 0)
                            p.Append(Run(parts[i]));
                        else
                            p.Append(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Begin }),
                                new W.Run(new W.FieldCode(" DOCPROPERTY \"" + parts[i] + "\" \\* MERGEFORMAT ") { Space = SpaceProcessingModeValues.Preserve }),
                                new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Separate }),
                                Run("?"),
                                new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.End }));
                    }
                    body.Append(p);
                }
                if (!review)
                {
                    main.Document = new W.Document(body);
                    return path;
                }
                body.Append(new W.Paragraph(new W.CommentRangeStart { Id = "0" }, Run("This sentence has a comment."),
                    new W.CommentRangeEnd { Id = "0" }, new W.Run(new W.CommentReference { Id = "0" })));
                body.Append(new W.Paragraph(Run("Changes: "),
                    new W.InsertedRun(Run("inserted ")) { Id = "1", Author = "Editor", Date = DateTime.Now },
                    new W.DeletedRun(new W.Run(new W.DeletedText("deleted ") { Space = SpaceProcessingModeValues.Preserve })) { Id = "2", Author = "Editor", Date = DateTime.Now },
                    Run("text.")));
                main.Document = new W.Document(body);
                WordprocessingCommentsPart comments = main.AddNewPart<WordprocessingCommentsPart>();
                comments.Comments = new W.Comments(new W.Comment(new W.Paragraph(Run("Please check."))) { Id = "0", Author = "Reviewer", Initials = "R" });
            }
            return path;
        }

        private static W.Run Run(string text)
        {
            return new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve });
        }

        /// <summary>
        /// A one-page PDF (Helvetica text lines) with a text form field "Approval" showing "Approved".
        /// </summary>
        public static string Pdf(string path, params string[] lines)
        {
            PdfDocument pdf = new PdfDocument();
            PdfPage page = pdf.AddPage();
            page.Width = PdfSharp.Drawing.XUnit.FromPoint(595);
            page.Height = PdfSharp.Drawing.XUnit.FromPoint(842);

            PdfDictionary font = new PdfDictionary(pdf);
            font.Elements.SetName("/Type", "/Font");
            font.Elements.SetName("/Subtype", "/Type1");
            font.Elements.SetName("/BaseFont", "/Helvetica");
            font.Elements.SetName("/Encoding", "/WinAnsiEncoding");
            pdf.Internals.AddObject(font);
            PdfDictionary fonts = new PdfDictionary(pdf);
            fonts.Elements.SetReference("/F1", font);
            PdfDictionary resources = new PdfDictionary(pdf);
            resources.Elements["/Font"] = fonts;
            page.Elements["/Resources"] = resources;

            StringBuilder text = new StringBuilder("BT /F1 14 Tf 72 770 Td 18 TL\n");
            foreach (string line in lines)
                text.Append("(" + line.Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
            text.Append("ET");
            PdfDictionary content = new PdfDictionary(pdf);
            content.CreateStream(Encoding.ASCII.GetBytes(text.ToString()));
            pdf.Internals.AddObject(content);
            page.Elements.SetReference("/Contents", content);

            PdfDictionary appearance = new PdfDictionary(pdf);
            appearance.Elements.SetName("/Type", "/XObject");
            appearance.Elements.SetName("/Subtype", "/Form");
            appearance.Elements["/BBox"] = new PdfArray(pdf, new PdfReal(0), new PdfReal(0), new PdfReal(200), new PdfReal(24));
            appearance.Elements["/Resources"] = resources.Clone();
            appearance.CreateStream(Encoding.ASCII.GetBytes("/Tx BMC BT /F1 12 Tf 4 7 Td (  Approved ) Tj ET EMC"));
            pdf.Internals.AddObject(appearance);
            PdfDictionary ap = new PdfDictionary(pdf);
            ap.Elements.SetReference("/N", appearance);

            PdfDictionary widget = new PdfDictionary(pdf);
            widget.Elements.SetName("/Type", "/Annot");
            widget.Elements.SetName("/Subtype", "/Widget");
            widget.Elements.SetName("/FT", "/Tx");
            widget.Elements.SetString("/T", "Approval");
            widget.Elements.SetString("/V", "Approved");
            widget.Elements.SetString("/Contents", "Approval state");
            widget.Elements["/Rect"] = new PdfArray(pdf, new PdfReal(72), new PdfReal(560), new PdfReal(272), new PdfReal(584));
            widget.Elements["/AP"] = ap;
            pdf.Internals.AddObject(widget);
            widget.Elements.SetReference("/P", page);
            PdfArray annots = new PdfArray(pdf);
            annots.Elements.Add(widget.Reference);
            page.Elements["/Annots"] = annots;
            PdfDictionary form = new PdfDictionary(pdf);
            PdfArray fields = new PdfArray(pdf);
            fields.Elements.Add(widget.Reference);
            form.Elements["/Fields"] = fields;
            pdf.Internals.Catalog.Elements["/AcroForm"] = form;

            pdf.Save(path);
            return path;
        }

        public static string Png(string path, string text)
        {
            using (Bitmap bmp = new Bitmap(240, 80))
            {
                bmp.SetResolution(96, 96);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(new Pen(Color.DarkBlue, 4), 2, 2, 235, 75);
                    g.DrawString(text, new Font(FontFamily.GenericSansSerif, 20), Brushes.DarkBlue, 12, 22);
                }
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public static string Eml(string path)
        {
            File.WriteAllText(path, "From: Ann Sender <ann@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: Contract signed\r\n"
                + "Date: Mon, 02 Mar 2026 10:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n"
                + "Hello Bob,\r\n\r\nthe contract is signed and filed in the vault.\r\n\r\nAnn\r\n");
            return path;
        }

        /// <summary>
        /// A .pptx made by LibreOffice Impress from a PDF of the text.
        /// </summary>
        public static string Pptx(string path, string text)
        {
            string pdf = Pdf(Path.ChangeExtension(path, ".slide.pdf"), text);
            return Soffice(pdf, "pptx", "impress_pdf_import", path);
        }

        /// <summary>
        /// An .xlsx made by LibreOffice Calc from CSV.
        /// </summary>
        public static string Xlsx(string path, string csv)
        {
            string source = Path.ChangeExtension(path, ".csv");
            File.WriteAllText(source, csv);
            return Soffice(source, "xlsx", null, path);
        }

        /// <summary>
        /// A one-page .vsdx package with one labelled box.
        /// </summary>
        public static string Vsdx(string path, string label)
        {
            const string rel = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.microsoft.com/visio/2010/relationships/{0}\" Target=\"{1}\"/></Relationships>";
            const string ns = "xmlns=\"http://schemas.microsoft.com/office/visio/2012/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";
            string[,] parts =
            {
                { "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/visio/document.xml\" ContentType=\"application/vnd.ms-visio.drawing.main+xml\"/><Override PartName=\"/visio/pages/pages.xml\" ContentType=\"application/vnd.ms-visio.pages+xml\"/><Override PartName=\"/visio/pages/page1.xml\" ContentType=\"application/vnd.ms-visio.page+xml\"/></Types>" },
                { "_rels/.rels", string.Format(rel, "document", "visio/document.xml") },
                { "visio/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><VisioDocument " + ns + "/>" },
                { "visio/_rels/document.xml.rels", string.Format(rel, "pages", "pages/pages.xml") },
                { "visio/pages/pages.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Pages " + ns + "><Page ID=\"0\" NameU=\"Page-1\" Name=\"Page-1\"><PageSheet><Cell N=\"PageWidth\" V=\"8.5\"/><Cell N=\"PageHeight\" V=\"11\"/></PageSheet><Rel r:id=\"rId1\"/></Page></Pages>" },
                { "visio/pages/_rels/pages.xml.rels", string.Format(rel, "page", "page1.xml") },
                { "visio/pages/page1.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><PageContents " + ns + "><Shapes><Shape ID=\"1\" Type=\"Shape\"><Cell N=\"PinX\" V=\"4.25\"/><Cell N=\"PinY\" V=\"5.5\"/><Cell N=\"Width\" V=\"3\"/><Cell N=\"Height\" V=\"1\"/><Cell N=\"LocPinX\" V=\"1.5\"/><Cell N=\"LocPinY\" V=\"0.5\"/><Section N=\"Geometry\" IX=\"0\"><Row T=\"MoveTo\" IX=\"1\"><Cell N=\"X\" V=\"0\"/><Cell N=\"Y\" V=\"0\"/></Row><Row T=\"LineTo\" IX=\"2\"><Cell N=\"X\" V=\"3\"/><Cell N=\"Y\" V=\"0\"/></Row><Row T=\"LineTo\" IX=\"3\"><Cell N=\"X\" V=\"3\"/><Cell N=\"Y\" V=\"1\"/></Row><Row T=\"LineTo\" IX=\"4\"><Cell N=\"X\" V=\"0\"/><Cell N=\"Y\" V=\"1\"/></Row><Row T=\"LineTo\" IX=\"5\"><Cell N=\"X\" V=\"0\"/><Cell N=\"Y\" V=\"0\"/></Row></Section><Text>" + label + "</Text></Shape></Shapes></PageContents>" }
            };
            using (FileStream fs = File.Create(path))
            using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
            {
                for (int i = 0; i < parts.GetLength(0); i++)
                {
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(parts[i, 0]).Open()))
                        w.Write(parts[i, 1]);
                }
            }
            return path;
        }

        public static void XmlWithXsl(string xmlPath, string xslPath)
        {
            File.WriteAllText(xmlPath, "<?xml version=\"1.0\"?><orders><order no=\"1001\" customer=\"Contoso Ltd\" total=\"1200.50\"/>"
                + "<order no=\"1002\" customer=\"Fabrikam\" total=\"89.90\"/></orders>");
            File.WriteAllText(xslPath, "<?xml version=\"1.0\"?><xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
                + "<xsl:template match=\"/orders\"><report><title>Open orders</title><xsl:for-each select=\"order\">"
                + "<line>Order <xsl:value-of select=\"@no\"/>: <xsl:value-of select=\"@customer\"/>, <xsl:value-of select=\"@total\"/> EUR</line>"
                + "</xsl:for-each></report></xsl:template></xsl:stylesheet>");
        }

        /// <summary>
        /// A self-signed certificate with its key in a .pfx (openssl; the older PBE that Mono reads).
        /// </summary>
        public static string Pfx(string path, string password)
        {
            string key = path + ".key", cert = path + ".crt";
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 365 -subj \"/CN=DocUtils Example\" -keyout \"" + key + "\" -out \"" + cert + "\"");
            Run("openssl", "pkcs12 -export -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -inkey \"" + key + "\" -in \"" + cert
                + "\" -out \"" + path + "\" -passout pass:" + password);
            return path;
        }

        private static string Soffice(string source, string format, string filter, string target)
        {
            string outDir = Path.Combine(Path.GetTempPath(), "soffice-" + Guid.NewGuid().ToString("N"));
            Run("soffice", "-env:UserInstallation=" + new Uri(Path.Combine(outDir, "profile")).AbsoluteUri + " --headless "
                + (filter == null ? "" : "--infilter=" + filter + " ") + "--convert-to " + format + " --outdir \"" + outDir + "\" \"" + source + "\"");
            File.Copy(Path.Combine(outDir, Path.GetFileNameWithoutExtension(source) + "." + format), target, true);
            Directory.Delete(outDir, true);
            return target;
        }

        private static void Run(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new Exception(file + " " + arguments + " ended with " + p.ExitCode);
            }
        }
    }
}
