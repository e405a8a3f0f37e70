using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using DorroNix;
using DorroNix.Entity;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.DorroNix
{
    // Each job as the host calls it: through IDorroNix, with the host's JSON and a progress callback. Convert's
    // steps go on while the callback returns 0, the other methods' while it returns 1.
    [Collection("DorroNix files")]
    public class DorroNixJobTests
    {
        private readonly DorroNixFiles _files;
        private readonly IDorroNix _engine = new global::DorroNix.DorroNix();
        private readonly List<int> _progress = new List<int>();

        public DorroNixJobTests(DorroNixFiles files)
        {
            _files = files;
        }

        private int ConvertGoesOn(int pageNo, int sourcePtr)
        {
            _progress.Add(pageNo);
            return 0;
        }

        private int OperateGoesOn(int pageNo, int sourcePtr)
        {
            _progress.Add(pageNo);
            return 1;
        }

        private static string Task(string source, string pwd, string dest, int start, int end, string more = "")
        {
            return "{\"source_file\":\"" + source + "\",\"pwd\":\"" + pwd + "\",\"dest_path\":\"" + dest + "\",\"start_page\":" + start + ",\"end_page\":" + end + more + "}";
        }

        private int Convert(string cmd, string json)
        {
            string errorInfo;
            int result = _engine.Convert(cmd, json, ConvertGoesOn, out errorInfo);
            Assert.True(result == 0, cmd + ": " + errorInfo);
            return result;
        }

        [Theory]
        [InlineData("report.pdf", "", 3)]
        [InlineData("secret.pdf", "secret", 3)]
        [InlineData("report.doc", "", 3)]
        [InlineData("book.xlsx", "", 3)]
        [InlineData("report.pptx", "", 3)]
        [InlineData("pic.png", "", 1)]
        public void GetPageCountCountsPagesSheetsOrSlides(string file, string pwd, int expected)
        {
            string errorInfo;
            Assert.Equal(expected, _engine.GetPageCount(_files.In(file), pwd, out errorInfo));
            Assert.Equal("", errorInfo);
        }

        [Theory]
        [InlineData("secret.pdf", 0)]
        [InlineData("report.pdf", 1)]
        [InlineData("report.docx", 1)]
        [InlineData("book.xlsx", 1)]
        [InlineData("report.pptx", 1)]
        public void IsEncryptedAnswersZeroForAnEncryptedFile(string file, int expected)
        {
            string errorInfo;
            Assert.Equal(expected, _engine.IsEncrypted(_files.In(file), out errorInfo));
        }

        [Fact]
        public void IsPwdCorrectOpensTheFileWithThePassword()
        {
            string errorInfo;
            Assert.Equal(0, _engine.IsPwdCorrect(_files.In("secret.pdf"), "secret", out errorInfo));
            Assert.Equal(1, _engine.IsPwdCorrect(_files.In("secret.pdf"), "wrong", out errorInfo));
        }

        [Fact]
        public void IsImagePDFTellsAScanFromAText()
        {
            string errorInfo;
            Assert.Equal(0, _engine.IsImagePDF(_files.In("scanned.pdf"), "", out errorInfo));
            Assert.Equal(1, _engine.IsImagePDF(_files.In("report.pdf"), "", out errorInfo));
        }

        [Fact]
        public void IsImagePDFCountsAFileWithHalfItsPagesScannedAsAScan()
        {
            string errorInfo;
            File.WriteAllText(_files.In("half.html"), "<html><body><p><img src=\"pic.png\" width=\"320\" height=\"200\"></p>" +
                "<h1 style=\"page-break-before: always\">Typed page</h1><p>This page holds typed text only.</p></body></html>");
            string half = Tools.Soffice(_files.In("half.html"), "pdf:writer_web_pdf_Export");
            Assert.Equal(0, _engine.IsImagePDF(half, "", out errorInfo));
        }

        [Theory]
        [InlineData("PDF2Doc", "report.doc")]
        [InlineData("PDF2Docx", "report.docx")]
        public void PdfToWordWritesTheChosenFormat(string cmd, string name)
        {
            string dest = Path.Combine(_files.NewOut(), "sub", name);
            Convert(cmd, Task(_files.In("secret.pdf"), "secret", dest, 2, 3));
            if (name.EndsWith(".doc"))
                Assert.True(DorroNixFiles.IsCompoundFile(dest));
            else
            {
                string text = DorroNixFiles.PackageText(dest, "word/document.xml");
                Assert.Contains("Second chapter", text);
                Assert.DoesNotContain("Quarterly report", text);
                // pages 2 and 3, a page break between them
                Assert.Equal(2, ReadPart(dest, "word/document.xml").Split(new[] { "w:type=\"page\"" }, StringSplitOptions.None).Length);
            }
        }

        [Fact]
        public void PdfToPptxMakesASlideAPage()
        {
            string dest = Path.Combine(_files.NewOut(), "report.pptx");
            Convert("PDF2Pptx", Task(_files.In("report.pdf"), "", dest, 2, 3));
            Assert.Equal(2, DorroNixFiles.PackageParts(dest, @"^ppt/slides/slide\d+\.xml$"));
            Assert.Equal(new[] { 2, 3 }, _progress);
        }

        [Fact]
        public void PdfToExcelWritesAWorkbook()
        {
            string dest = Path.Combine(_files.NewOut(), "report.xlsx");
            Convert("PDF2Xlsx", Task(_files.In("report.pdf"), "", dest, 1, 3));
            Assert.Contains("Third chapter", DorroNixFiles.PackageText(dest, "xl/"));
        }

        [Theory]
        [InlineData("PDF2Jpg", "jpg", false)]
        [InlineData("PDF2Tif", "tif", false)]
        [InlineData("PDF2Png", "png", true)]
        public void PdfToImageWritesAPictureAPageOrOneStackedPicture(string cmd, string ext, bool merge)
        {
            string dir = _files.NewOut();
            string dest = Path.Combine(dir, "report." + ext);
            Convert(cmd, Task(_files.In("report.pdf"), "", dest, 1, 2, ",\"merge\":" + (merge ? "true" : "false")));
            ImageFormat format = ext == "jpg" ? ImageFormat.Jpeg : ext == "png" ? ImageFormat.Png : ext == "bmp" ? ImageFormat.Bmp : ext == "tif" ? ImageFormat.Tiff : ImageFormat.Gif;
            string[] pictures = merge ? new[] { dest } : new[] { Path.Combine(dir, "report_1." + ext), Path.Combine(dir, "report_2." + ext) };
            Assert.Equal(pictures.Length, Directory.GetFiles(dir).Length);
            foreach (string picture in pictures)
            {
                using (Image img = Image.FromFile(picture))
                {
                    Assert.Equal(format.Guid, img.RawFormat.Guid);
                    // A4 at 300 dpi is 2480 px wide and is scaled down to 2000.
                    Assert.Equal(2000, img.Width);
                    Assert.InRange(img.Height, merge ? 5600 : 2800, merge ? 5700 : 2850);
                }
            }
        }

        [Fact]
        public void PdfToXmlWritesThePagesLines()
        {
            string dest = Path.Combine(_files.NewOut(), "report.xml");
            Convert("PDF2Xml", Task(_files.In("report.pdf"), "", dest, 2, 9));
            string xml = File.ReadAllText(dest);
            Assert.Contains("Second chapter", xml);
            Assert.DoesNotContain("Quarterly report", xml);
        }

        [Fact]
        public void PdfToTxtWritesEachPagesText()
        {
            string dest = Path.Combine(_files.NewOut(), "report.txt");
            Convert("PDF2Txt", Task(_files.In("report.pdf"), "", dest, 1, 3));
            string text = File.ReadAllText(dest);
            Assert.True(text.IndexOf("Quarterly report") < text.IndexOf("Second chapter") && text.IndexOf("Second chapter") < text.IndexOf("Third chapter"));
        }

        [Fact]
        public void PdfToTxtRunAgainReplacesTheText()
        {
            string dest = Path.Combine(_files.NewOut(), "report.txt");
            Convert("PDF2Txt", Task(_files.In("report.pdf"), "", dest, 1, 3));
            Convert("PDF2Txt", Task(_files.In("report.pdf"), "", dest, 1, 3));
            string text = File.ReadAllText(dest);
            Assert.Equal(text.IndexOf("Quarterly report"), text.LastIndexOf("Quarterly report"));
        }

        [Fact]
        public void PdfToCadReadsThePdf()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "report.dwg");
            Assert.Equal(0, _engine.Convert("PDF2Cad", Task(_files.In("report.pdf"), "", dest, 1, 3), ConvertGoesOn, out errorInfo));
            Assert.Equal(1, _engine.Convert("PDF2Cad", Task(_files.In("secret.pdf"), "wrong", dest, 1, 3), ConvertGoesOn, out errorInfo));
        }

        [Theory]
        [InlineData("Docx2PDF", "report.docx", "Second chapter", "Third chapter")]
        [InlineData("Ppt2PDF", "report.ppt", "Second chapter", "Third chapter")]
        [InlineData("Xlsx2PDF", "book.xlsx", "Rent", "Growth")]
        public void OfficeToPdfKeepsThePageRangeOfPagesSlidesOrSheets(string cmd, string name, string second, string third)
        {
            string dest = Path.Combine(_files.NewOut(), "out.pdf");
            Convert(cmd, Task(_files.In(name), "", dest, 2, 3));
            Assert.Equal(2, Tools.PdfPages(dest));
            Assert.Contains(second, Tools.PdfText(dest, 1));
            Assert.Contains(third, Tools.PdfText(dest, 2));
        }

        [Fact]
        public void ImageToPdfMakesAPageAPicture()
        {
            string dest = Path.Combine(_files.NewOut(), "new", "out.pdf");
            Convert("Jpg2PDF", "{\"source_file\":[\"" + _files.In("pic.jpg") + "\",\"" + _files.In("pic.png") + "\"],\"dest_path\":\"" + dest + "\"}");
            Assert.Equal(2, Tools.PdfPages(dest));
            // The page takes the picture's size, pixels as points.
            Assert.Matches(@"Page\s+1 size:\s+640 x 400 pts", Tools.PdfInfo(dest));
            Assert.Equal(new[] { 1, 2 }, _progress);
        }

        [Fact]
        public void CadToPdfDrawsTheDrawing()
        {
            string dest = Path.Combine(_files.NewOut(), "plan.pdf");
            Convert("Cad2PDF", "{\"source_file\":\"" + _files.In("plan.dxf") + "\",\"dest_path\":\"" + dest + "\",\"width\":800,\"height\":600,\"bgcolor\":\"white\"}");
            Assert.Equal(1, Tools.PdfPages(dest));
        }

        private static string MergeJson(string dest, params object[] items)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < items.Length; i += 3)
                list.Add("{\"path\":\"" + items[i] + "\",\"pwd\":\"" + items[i + 1] + "\",\"pages\":[" + string.Join(",", (int[])items[i + 2]) + "]}");
            return "{\"source_file_list\":[" + string.Join(",", list) + "],\"dest_path\":\"" + dest + "\"}";
        }

        [Fact]
        public void MergePdfTakesTheListedPagesInOrder()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "merged.pdf");
            string json = MergeJson(dest, _files.In("report.pdf"), "", new[] { 3, 1 }, _files.In("secret.pdf"), "secret", new[] { 2 });
            Assert.Equal(0, _engine.Merge("PDFMerge", json, OperateGoesOn, out errorInfo));
            Assert.Equal(3, Tools.PdfPages(dest));
            Assert.Contains("Third chapter", Tools.PdfText(dest, 1));
            Assert.Contains("Quarterly report", Tools.PdfText(dest, 2));
            Assert.Contains("Second chapter", Tools.PdfText(dest, 3));
            Assert.Equal(new[] { 1, 2 }, _progress);
        }

        [Fact]
        public void MergeWordTakesTheListedPagesInOrder()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "merged.docx");
            string json = MergeJson(dest, _files.In("report.docx"), "", new[] { 3 }, _files.In("report.doc"), "", new[] { 1 });
            Assert.Equal(0, _engine.Merge("WordMerge", json, OperateGoesOn, out errorInfo));
            string text = DorroNixFiles.PackageText(dest, "word/document.xml");
            Assert.True(text.IndexOf("Third chapter") >= 0 && text.IndexOf("Third chapter") < text.IndexOf("Quarterly report"), text);
            Assert.DoesNotContain("Second chapter", text);
        }

        [Fact]
        public void MergePptTakesTheListedSlidesInOrder()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "merged.pptx");
            string json = MergeJson(dest, _files.In("report.pptx"), "", new[] { 2 }, _files.In("report.ppt"), "", new[] { 0, 1 });
            Assert.Equal(0, _engine.Merge("PPTMerge", json, OperateGoesOn, out errorInfo));
            Assert.Equal(3, DorroNixFiles.PackageParts(dest, @"^ppt/slides/slide\d+\.xml$"));
            string text = DorroNixFiles.PackageText(dest, "ppt/slides/slide");
            Assert.True(text.IndexOf("Third chapter") < text.IndexOf("Quarterly report") && text.IndexOf("Quarterly report") < text.IndexOf("Second chapter"), text);
        }

        private static string ExtractJson(string source, string dest, params int[] pages)
        {
            return "{\"source_file\":\"" + source + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"pages\":[" + string.Join(",", pages) + "]}";
        }

        [Fact]
        public void ExtractWordKeepsTheListedPagesWithoutTheirPageBreaks()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "pages.docx");
            Assert.Equal(0, _engine.Extract("WordExtractPages", ExtractJson(_files.In("report.docx"), dest, 1, 3), OperateGoesOn, out errorInfo));
            string text = DorroNixFiles.PackageText(dest, "word/document.xml");
            Assert.Contains("Quarterly report", text);
            Assert.Contains("Third chapter", text);
            Assert.DoesNotContain("Second chapter", text);
            Assert.DoesNotContain("w:type=\"page\"", ReadPart(dest, "word/document.xml"));
            Assert.Equal(new[] { 1, 3 }, _progress);
        }

        private static string ReadPart(string file, string part)
        {
            using (ZipArchive zip = new ZipArchive(File.OpenRead(file)))
                return new StreamReader(zip.GetEntry(part).Open()).ReadToEnd();
        }

        [Fact]
        public void ExtractPptTakesZeroBasedSlides()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "slides.pptx");
            Assert.Equal(0, _engine.Extract("PptExtractPages", ExtractJson(_files.In("report.pptx"), dest, 2, 0), OperateGoesOn, out errorInfo));
            Assert.Equal(2, DorroNixFiles.PackageParts(dest, @"^ppt/slides/slide\d+\.xml$"));
            string text = DorroNixFiles.PackageText(dest, "ppt/slides/slide");
            Assert.True(text.IndexOf("Third chapter") >= 0 && text.IndexOf("Third chapter") < text.IndexOf("Quarterly report"), text);
        }

        [Fact]
        public void ExtractExcelCopiesZeroBasedSheets()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "sheets.xlsx");
            Assert.Equal(0, _engine.Extract("ExcelExtractPages", ExtractJson(_files.In("book.xlsx"), dest, 2, 0), OperateGoesOn, out errorInfo));
            string workbook = ReadPart(dest, "xl/workbook.xml");
            Assert.True(workbook.IndexOf("\"Outlook\"") >= 0 && workbook.IndexOf("\"Outlook\"") < workbook.IndexOf("\"Sales\""), workbook);
            Assert.DoesNotContain("\"Costs\"", workbook);
            Assert.Contains("Growth", DorroNixFiles.PackageText(dest, "xl/"));
        }

        [Fact]
        public void ExtractExcelTakesASheetWithTheDefaultNameAndAddsNone()
        {
            string errorInfo;
            string dir = _files.NewOut();
            File.WriteAllText(Path.Combine(dir, "Sheet1.csv"), "Region,North\n");
            string book = Tools.Soffice(Path.Combine(dir, "Sheet1.csv"), "xlsx");
            string dest = Path.Combine(dir, "sheet.xlsx");
            Assert.Equal(0, _engine.Extract("ExcelExtractPages", ExtractJson(book, dest, 0), OperateGoesOn, out errorInfo));
            Assert.Equal(1, DorroNixFiles.PackageParts(dest, @"^xl/worksheets/sheet\d+\.xml$"));
            Assert.Contains("North", DorroNixFiles.PackageText(dest, "xl/"));
        }

        [Fact]
        public void ExtractPdfPagesKeepsTheListedPages()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "pages.pdf");
            Assert.Equal(0, _engine.Extract("PDFExtractPages", ExtractJson(_files.In("report.pdf"), dest, 3, 2), OperateGoesOn, out errorInfo));
            Assert.Equal(2, Tools.PdfPages(dest));
            Assert.Contains("Third chapter", Tools.PdfText(dest, 1));
            Assert.Contains("Second chapter", Tools.PdfText(dest, 2));
        }

        [Fact]
        public void ExtractPdfImagesWritesJpegsNamedByPage()
        {
            string errorInfo;
            string dir = _files.NewOut();
            Assert.Equal(0, _engine.Extract("PDFExtractImages", ExtractJson(_files.In("report.pdf"), dir, 1, 2), OperateGoesOn, out errorInfo));
            string first = Path.Combine(dir, "P1_1.jpg");
            using (Image img = Image.FromFile(first))
                Assert.Equal(ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
            Assert.All(Directory.GetFiles(dir), f => Assert.StartsWith("P1_", Path.GetFileName(f)));
        }

        [Fact]
        public void PdfDeletePagesDropsTheListedPages()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "left.pdf");
            string json = "{\"source_file\":\"" + _files.In("report.pdf") + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"pages\":[1,3]}";
            Assert.Equal(0, _engine.PDFDeletePages(json, OperateGoesOn, out errorInfo));
            Assert.Equal(1, Tools.PdfPages(dest));
            Assert.Contains("Second chapter", Tools.PdfText(dest));
            Assert.Equal(new[] { 3, 1 }, _progress);
            // A page listed twice is deleted once.
            string once = Path.Combine(_files.NewOut(), "once.pdf");
            json = "{\"source_file\":\"" + _files.In("report.pdf") + "\",\"pwd\":\"\",\"dest_path\":\"" + once + "\",\"pages\":[2,2]}";
            Assert.Equal(0, _engine.PDFDeletePages(json, OperateGoesOn, out errorInfo));
            Assert.Equal(2, Tools.PdfPages(once));
        }

        [Fact]
        public void PdfCompressKeepsEveryPage()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "small.pdf");
            string json = "{\"source_file\":\"" + _files.In("secret.pdf") + "\",\"pwd\":\"secret\",\"dest_path\":\"" + dest + "\",\"level\":3}";
            Assert.Equal(0, _engine.PDFCompress(json, OperateGoesOn, out errorInfo));
            Assert.Equal(3, Tools.PdfPages(dest));
            Assert.Contains("Third chapter", Tools.PdfText(dest, 3));
            Assert.True(new FileInfo(dest).Length < new FileInfo(_files.In("secret.pdf")).Length);
        }

        [Fact]
        public void PdfAddWatermarkStampsTheListedPagesOnly()
        {
            string errorInfo;
            string dir = _files.NewOut();
            string dest = Path.Combine(dir, "marked.pdf");
            string json = "{\"source_file\":\"" + _files.In("report.pdf") + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"pages\":[2],\"water_path\":\"" +
                _files.In("mark.png") + "\",\"opacity\":1,\"rotate\":0,\"Pos\":[{\"x\":100,\"y\":100}]}";
            Assert.Equal(0, _engine.PDFAddWatermark(json, OperateGoesOn, out errorInfo));
            Assert.Equal(3, Tools.PdfPages(dest));
            Assert.Equal(0, Tools.Pixels(dest, 1, c => c.R > 200 && c.G < 60 && c.B < 60));
            Assert.True(Tools.Pixels(dest, 2, c => c.R > 200 && c.G < 60 && c.B < 60) > 1000);
        }

        [Fact]
        public void PdfEncryptLocksTheCopyWithTheNewPassword()
        {
            string errorInfo;
            string source = _files.In("report.pdf");
            string dest = Path.Combine(_files.NewOut(), "locked.pdf");
            Assert.Equal(0, _engine.PDFEncrypt(source, "", "newpass", dest, out errorInfo));
            Assert.Equal(-1, Tools.PdfPages(dest));
            Assert.Equal(-1, Tools.PdfPages(dest, source));
            Assert.Equal(3, Tools.PdfPages(dest, "newpass"));
            Assert.Equal(0, _engine.IsEncrypted(dest, out errorInfo));
        }

        [Fact]
        public void PdfDecryptSavesAnOpenCopy()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "open.pdf");
            Assert.Equal(0, _engine.PDFDecrypt(_files.In("secret.pdf"), "secret", dest, out errorInfo));
            Assert.Equal(3, Tools.PdfPages(dest));
            Assert.Matches(@"Encrypted:\s+no", Tools.PdfInfo(dest));
        }

        [Fact]
        public void PdfDecryptV1SavesTheRangeOpen()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "open.pdf");
            Assert.Equal(0, _engine.PDFDecryptV1(Task(_files.In("secret.pdf"), "secret", dest, 2, 3), OperateGoesOn, out errorInfo));
            Assert.Equal(2, Tools.PdfPages(dest));
            Assert.Matches(@"Encrypted:\s+no", Tools.PdfInfo(dest));
            Assert.Contains("Second chapter", Tools.PdfText(dest, 1));
        }

        [Fact]
        public void PdfRotateTurnsTheRangeByQuarterTurns()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "turned.pdf");
            Assert.Equal(0, _engine.PDFRotate(Task(_files.In("report.pdf"), "", dest, 1, 2, ",\"rotate\":1"), OperateGoesOn, out errorInfo));
            string info = Tools.PdfInfo(dest);
            Assert.Contains("Page    1 rot:   90", info);
            Assert.Contains("Page    2 rot:   90", info);
            Assert.Equal(2, Tools.PdfPages(dest));
        }
    }
}
