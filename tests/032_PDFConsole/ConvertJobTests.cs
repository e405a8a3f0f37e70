using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.PDFConsoleJobs
{
    // ConvertMain's file2* and img2pdf tasks, started as PDFConsole.exe <token> <task> <in> <out> <ini> ...
    [Collection("PDFConsole")]
    public class ConvertJobTests
    {
        private readonly ConsoleFixture _f;

        public ConvertJobTests(ConsoleFixture f)
        {
            _f = f;
        }

        // token, task, input, output folder, INI, then pageRange fileExt pwd waterType waterText Quality Kind splitPage
        // imgPos imgRotate imgScale extendInfo pageInfo
        private int Convert(string task, string input, string outDir, params string[] rest)
        {
            return _f.Run(new[] { "u1:1:job", task, input, _f.In(outDir), _f.In(outDir + ".ini") }.Concat(rest).ToArray());
        }

        [Fact]
        public void File2WordWritesThePagesOfTheRange()
        {
            Assert.Equal(1, Convert("file2word", _f.Pdf, "word", "2-3", "docx"));

            string xml;
            using (ZipArchive zip = ZipFile(_f.In("word/doc.docx")))
            using (StreamReader r = new StreamReader(zip.GetEntry("word/document.xml").Open()))
                xml = r.ReadToEnd();
            Assert.Contains("beta", xml);
            Assert.Contains("gamma", xml);
            Assert.DoesNotContain("alpha", xml);
            Assert.Equal("1", ConsoleFixture.Ini(_f.In("word.ini"))["Result"]);
        }

        [Fact]
        public void File2PdfWithATextWatermarkFromWord()
        {
            Assert.Equal(1, Convert("file2pdf", _f.Docx, "pdf1", "", "pdf", "", "1", "DRAFT"));

            string pdf = _f.In("pdf1/doc.pdf");
            Assert.Equal(3, Tools.PdfPages(pdf));
            Assert.Contains("beta", Tools.PdfText(pdf, 2));
            Assert.True(Tools.Pixels(pdf, 3, ConsoleFixture.IsDark) > 300);
        }

        [Fact]
        public void File2PdfWithAPictureWatermarkFromSlides()
        {
            Assert.Equal(1, Convert("file2pdf", _f.Pptx, "pdf2", "2-3", "pdf", "", "2", _f.Red));

            string pdf = _f.In("pdf2/doc.pdf");
            Assert.Equal(2, Tools.PdfPages(pdf));
            Assert.True(Tools.Pixels(pdf, 1, ConsoleFixture.IsRed) > 1000);
        }

        [Fact]
        public void File2PptMakesASlideAPage()
        {
            Assert.Equal(1, Convert("file2ppt", _f.Pdf, "ppt", "1-2"));

            using (ZipArchive zip = ZipFile(_f.In("ppt/doc.pptx")))
                Assert.Equal(2, zip.Entries.Count(e => System.Text.RegularExpressions.Regex.IsMatch(e.FullName, @"^ppt/slides/slide\d+\.xml$")));
        }

        [Fact]
        public void File2TxtWritesTheText()
        {
            Assert.Equal(1, Convert("file2txt", _f.Docx, "txt", "3"));

            string text = File.ReadAllText(_f.In("txt/doc.txt"));
            Assert.Contains("gamma", text);
            Assert.DoesNotContain("alpha", text);
        }

        [Theory]
        [InlineData("1", 3)]
        [InlineData("0", 1)]
        public void File2ImgSplitsOrStacksThePages(string splitPage, int files)
        {
            Assert.Equal(1, Convert("file2img", _f.Pdf, "img" + splitPage, "", "png", "", "", "", "100", "0", splitPage));

            string[] made = Directory.GetFiles(_f.In("img" + splitPage), "*.png");
            Assert.Equal(files, made.Length);
            if (files == 1)
                using (Bitmap bmp = new Bitmap(made[0]))
                    Assert.True(bmp.Height > 2 * bmp.Width);
        }

        [Fact]
        public void File2ExcelMakesASheetAPage()
        {
            Assert.Equal(1, Convert("file2excel", _f.Pdf, "excel", "", "xlsx"));

            using (Aspose.Cells.Workbook book = new Aspose.Cells.Workbook(_f.In("excel/doc.xlsx")))
                Assert.Equal(3, book.Worksheets.Count);
        }

        [Fact]
        public void File2HtmlFromAPdf()
        {
            Assert.Equal(1, Convert("file2html", _f.Pdf, "html", "2"));

            string html = File.ReadAllText(_f.In("html/doc.html"));
            Assert.Contains("beta", html);
            Assert.DoesNotContain("gamma", html);
        }

        [Fact]
        public void File2HtmlHoldsThePictures()
        {
            string html = _f.In("picture.html");
            File.WriteAllText(html, "<html><body><p>Picture</p><img src=\"data:image/png;base64," + System.Convert.ToBase64String(File.ReadAllBytes(_f.Red)) + "\"></body></html>");
            Assert.Equal(1, Convert("file2html", Tools.Soffice(html, "pdf"), "htmlpic"));

            Assert.Contains("<img src=\"data:image/png;base64,", File.ReadAllText(_f.In("htmlpic/picture.html")));
        }

        [Fact]
        public void Img2PdfLaysThePicturesOutByPageInfo()
        {
            Assert.Equal(1, _f.Run("t", "img2pdf", _f.Red + "|" + _f.Blue, _f.In("i2p"), _f.In("i2p.ini"),
                "", "pdf", "", "0", "", "100", "0", "1", "0", "0", "0", "", "4:1:1"));

            string pdf = _f.In("i2p/red.pdf");
            using (DraneZo.Document doc = new DraneZo.Document(pdf))
            {
                Assert.Equal(2, doc.Pages.Count);
                Assert.Equal(842, doc.Pages[1].Rect.Width, 0);
            }
            Assert.True(Tools.Pixels(pdf, 2, ConsoleFixture.IsBlue) > 1000);
        }

        private static ZipArchive ZipFile(string path)
        {
            return new ZipArchive(File.OpenRead(path));
        }
    }
}
