using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EnterpriseApplications.Tests.Shared;
using PDFConvert.Common;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using Xunit;

namespace EnterpriseApplications.Tests.PdfConverterApp
{
    [CollectionDefinition("PDFConvert files")]
    public class PdfConvertFilesCollection : ICollectionFixture<PdfConvertFiles>
    {
    }

    /// <summary>
    /// The files a user adds, made once: a three-page report with a picture on page 1 as PDF, DOCX
    /// and PPTX, the same PDF with the password "secret", a two-page PDF of text only, a workbook,
    /// and two pictures. Also gives items as the file list makes them and reads results back.
    /// </summary>
    public class PdfConvertFiles : TempFolder
    {
        public PdfConvertFiles() : base("pdfconvert")
        {
            Tools.SetTemp();
            using (Bitmap bmp = new Bitmap(320, 200))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.LightYellow);
                    g.FillEllipse(Brushes.SteelBlue, 80, 20, 160, 160);
                }
                bmp.Save(In("pic.png"), ImageFormat.Png);
                bmp.Save(In("pic.jpg"), ImageFormat.Jpeg);
            }
            string chapters = "<h1 style=\"page-break-before: always\">Second chapter</h1><p>The second page talks about costs.</p>" +
                "<h1 style=\"page-break-before: always\">Third chapter</h1><p>The third page closes the report.</p>";
            File.WriteAllText(In("report.html"), "<html><body><h1>Quarterly report</h1><p>Sales rose in every region.</p>" +
                "<p><img src=\"pic.png\" width=\"320\" height=\"200\"></p>" + chapters + "</body></html>");
            File.WriteAllText(In("plain.html"), "<html><body><h1>Plain notes</h1><p>Only text here.</p>" +
                "<h1 style=\"page-break-before: always\">More notes</h1><p>Still only text.</p></body></html>");
            File.WriteAllText(In("book.csv"), "Region,Sales\nNorth,120\nSouth,95\n");
            Tools.Soffice(In("report.html"), "pdf:writer_web_pdf_Export");
            Tools.Soffice(In("plain.html"), "pdf:writer_web_pdf_Export");
            Tools.Soffice(In("report.html"), "docx:\"MS Word 2007 XML\"");
            Tools.Soffice(In("book.csv"), "xlsx");
            Tools.Soffice(In("report.pdf"), "pptx", null, "impress_pdf_import");
            Tools.EncryptedPdf(In("report.html"), "secret", In("secret.pdf"));
        }

        /// <summary>
        /// A fresh output folder, ending with a separator as the channel makes it.
        /// </summary>
        public override string NewOut()
        {
            return base.NewOut() + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The tile's converter and an item of the file, as the file list adds it (AddFiles,
        /// LoadDocumentPages) and the channel hands it on (output folder).
        /// </summary>
        public ItemInfomation Item(ConvertFormat tile, string file, string password = null)
        {
            SystemInfos.Singleton.CurrentConverter = tile;
            AbstractConvert convert = ConvertFactory.CreateConvert(tile);
            ItemInfomation item = new ItemInfomation
            {
                SourceFilePath = In(file),
                Status = StatusType.Convert,
                PageRangeSave = "全部",
                Converter = convert,
                Password = password
            };
            item.TotalPages = convert.GetPageCount(item);
            item.MaxConvertPages = item.TotalPages;
            item.FileConvertPath = NewOut();
            return item;
        }

        /// <summary>
        /// The text of a PDF, of the XML parts of a DOCX, XLSX or PPTX package, or of a text file.
        /// </summary>
        public static string Text(string file)
        {
            if (file.EndsWith(".pdf"))
                return Tools.PdfText(file);
            if (!file.EndsWith("x"))
                return File.ReadAllText(file);
            using (ZipArchive zip = new ZipArchive(File.OpenRead(file)))
                return string.Join("\n", zip.Entries.Where(e => e.FullName.EndsWith(".xml")).Select(e => new StreamReader(e.Open()).ReadToEnd()));
        }
    }
}
