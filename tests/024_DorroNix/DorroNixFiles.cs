using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.DorroNix
{
    [CollectionDefinition("DorroNix files")]
    public class DorroNixFilesCollection : ICollectionFixture<DorroNixFiles>
    {
    }

    /// <summary>
    /// The documents a host hands to the engine, made once: a three-page report (one chapter a page, pictures on
    /// pages 1 and 3) as PDF, DOCX, DOC, PPTX and PPT, the same PDF encrypted, an image-only PDF, a three-sheet
    /// workbook, pictures and a DXF drawing. Also reads Office packages back.
    /// </summary>
    public class DorroNixFiles : TempFolder
    {
        public DorroNixFiles() : base("dorronix")
        {
            Tools.SetTemp();
            using (Bitmap bmp = new Bitmap(640, 400))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.LightYellow);
                    g.FillEllipse(Brushes.SteelBlue, 60, 60, 280, 280);
                    g.FillRectangle(Brushes.IndianRed, 360, 100, 220, 200);
                }
                bmp.Save(In("pic.png"), ImageFormat.Png);
                bmp.Save(In("pic.jpg"), ImageFormat.Jpeg);
            }
            Tools.Picture(In("mark.png"), 200, 80, Color.Red);
            File.WriteAllText(In("report.html"), "<html><body>" +
                "<h1>Quarterly report</h1><p>First page of the sample report. Sales rose in every region.</p><p><img src=\"pic.png\" width=\"320\" height=\"200\"></p>" +
                "<h1 style=\"page-break-before: always\">Second chapter</h1><p>The second page talks about costs, which fell slightly.</p>" +
                "<h1 style=\"page-break-before: always\">Third chapter</h1><p>The third page closes the report with an outlook.</p><p><img src=\"pic.jpg\" width=\"200\" height=\"125\"></p>" +
                "</body></html>");
            Tools.Soffice(In("report.html"), "pdf:writer_web_pdf_Export");
            Tools.Soffice(In("report.html"), "docx:\"MS Word 2007 XML\"");
            Tools.Soffice(In("report.html"), "doc:\"MS Word 97\"");
            Tools.Soffice(In("report.pdf"), "pptx", null, "impress_pdf_import");
            Tools.Soffice(In("report.pptx"), "ppt");
            Tools.EncryptedPdf(In("report.html"), "secret", In("secret.pdf"));
            Directory.CreateDirectory(In("scan"));
            File.Copy(In("pic.png"), In("scan/scanned.png"));
            Tools.Soffice(In("scan/scanned.png"), "pdf", Dir);
            File.WriteAllText(In("book.fods"), "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<office:document xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\" " +
                "xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" office:version=\"1.2\" office:mimetype=\"application/vnd.oasis.opendocument.spreadsheet\">" +
                "<office:body><office:spreadsheet>" + Sheet("Sales", "Region", "North") + Sheet("Costs", "Item", "Rent") + Sheet("Outlook", "Next year", "Growth") +
                "</office:spreadsheet></office:body></office:document>");
            Tools.Soffice(In("book.fods"), "xlsx");
            File.WriteAllText(In("plan.dxf"), string.Join("\n", new[] {
                "0", "SECTION", "2", "HEADER", "9", "$ACADVER", "1", "AC1009", "0", "ENDSEC", "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "10", "0.0", "20", "0.0", "30", "0.0", "11", "100.0", "21", "60.0", "31", "0.0",
                "0", "CIRCLE", "8", "0", "10", "50.0", "20", "30.0", "30", "0.0", "40", "20.0",
                "0", "ENDSEC", "0", "EOF", "" }));
        }

        private static string Sheet(string name, string a, string b)
        {
            return "<table:table table:name=\"" + name + "\"><table:table-row>" +
                "<table:table-cell office:value-type=\"string\"><text:p>" + a + "</text:p></table:table-cell>" +
                "<table:table-cell office:value-type=\"string\"><text:p>" + b + "</text:p></table:table-cell></table:table-row></table:table>";
        }

        /// <summary>
        /// The text of the document part of a DOCX, PPTX or XLSX package, tags dropped.
        /// </summary>
        public static string PackageText(string file, string partPrefix)
        {
            using (ZipArchive zip = new ZipArchive(File.OpenRead(file)))
            {
                return string.Join("\n", zip.Entries.Where(e => e.FullName.StartsWith(partPrefix)).OrderBy(e => e.FullName.Length).ThenBy(e => e.FullName)
                    .Select(e => Regex.Replace(new StreamReader(e.Open()).ReadToEnd(), "<[^>]+>", " ")));
            }
        }

        public static int PackageParts(string file, string pattern)
        {
            using (ZipArchive zip = new ZipArchive(File.OpenRead(file)))
                return zip.Entries.Count(e => Regex.IsMatch(e.FullName, pattern));
        }

        /// <summary>
        /// True for a compound (OLE) file, the container of .doc, .xls and .ppt.
        /// </summary>
        public static bool IsCompoundFile(string file)
        {
            byte[] head = new byte[8];
            using (FileStream fs = File.OpenRead(file))
                fs.Read(head, 0, 8);
            return head.SequenceEqual(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 });
        }
    }
}
