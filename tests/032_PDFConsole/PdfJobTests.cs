using System;
using System.IO;
using System.Linq;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.PDFConsoleJobs
{
    // ConvertMain's pdf* tasks (PubOperate.OperPdf) and getcompresssize.
    [Collection("PDFConsole")]
    public class PdfJobTests
    {
        private readonly ConsoleFixture _f;

        public PdfJobTests(ConsoleFixture f)
        {
            _f = f;
        }

        // token, task, input, output folder, INI, then pageRange fileExt pwd waterType waterText Quality Kind splitPage
        // imgPos imgRotate imgScale
        private int Pdf(string task, string input, string outDir, params string[] rest)
        {
            return _f.Run(new[] { "t", task, input, _f.In(outDir), _f.In(outDir + ".ini") }.Concat(rest).ToArray());
        }

        [Fact]
        public void SplitWritesAFileAGroup()
        {
            Assert.Equal(1, Pdf("pdfsplit", _f.Pdf, "split", "3,1-2"));

            Assert.Equal(1, Tools.PdfPages(_f.In("split/doc_1.pdf")));
            Assert.Contains("gamma", Tools.PdfText(_f.In("split/doc_1.pdf"), 1));
            Assert.Equal(2, Tools.PdfPages(_f.In("split/doc_2.pdf")));
        }

        [Fact]
        public void MergeJoinsTheFilesInOrder()
        {
            Assert.Equal(1, Pdf("pdfmerge", _f.Pdf + "|" + _f.Pdf, "merge"));

            string pdf = _f.In("merge/doc.pdf");
            Assert.Equal(6, Tools.PdfPages(pdf));
            Assert.Contains("alpha", Tools.PdfText(pdf, 4));
        }

        [Fact]
        public void CompressKeepsThePages()
        {
            Assert.Equal(1, Pdf("pdfcompress", _f.Pdf, "compress", "", "", "", "", "", "100", "2"));

            Assert.Equal(3, Tools.PdfPages(_f.In("compress/doc.pdf")));
            Assert.Equal("100", ConsoleFixture.Ini(_f.In("compress.ini"))["Progress"]);

            // A PDF of a photo (img2pdf) comes out smaller.
            Assert.Equal(1, _f.Run("t", "img2pdf", _f.Noise, _f.In("photo"), _f.In("photo.ini")));
            Assert.Equal(1, Pdf("pdfcompress", _f.In("photo/noise.pdf"), "photocompress", "", "", "", "", "", "100", "2"));
            Assert.True(new FileInfo(_f.In("photocompress/noise.pdf")).Length < new FileInfo(_f.In("photo/noise.pdf")).Length);
        }

        [Fact]
        public void EncodeThenDecode()
        {
            Assert.Equal(1, Pdf("pdfencode", _f.Pdf, "encode", "", "", "s3cret"));
            string locked = _f.In("encode/doc.pdf");
            Assert.Equal(-1, Tools.PdfPages(locked, "wrong"));

            Assert.Equal(1, Pdf("pdfdecode", locked, "decode", "", "", "s3cret"));
            Assert.Equal(3, Tools.PdfPages(_f.In("decode/doc.pdf")));
            Assert.Equal(0, _f.Run("checkcipher", _f.In("decode/doc.pdf"), ""));
        }

        [Fact]
        public void GetImgWritesThePicturesOfThePages()
        {
            string source = _f.In("pictures.pdf");
            Assert.Equal(1, _f.Run("t", "img2pdf", _f.Red + "|" + _f.Blue, _f.In("pictures"), _f.In("pictures.ini")));
            File.Copy(_f.In("pictures/red.pdf"), source);

            Assert.Equal(1, Pdf("pdfgetimg", source, "getimg", "2"));

            Assert.Equal(new[] { "P2_1.jpg" }, Directory.GetFiles(_f.In("getimg/pictures")).Select(Path.GetFileName).ToArray());
        }

        [Fact]
        public void WatermarkStampsEveryPage()
        {
            Assert.Equal(1, Pdf("pdfwatermark", _f.Pdf, "watermark", "", "", "", "1", "WATER"));

            Assert.True(Tools.Pixels(_f.In("watermark/doc.pdf"), 3, ConsoleFixture.IsDark) > 300);
        }

        [Fact]
        public void AddWatermarkStampsThePagesOfTheRangeOnly()
        {
            Assert.Equal(1, Pdf("pdfaddwatermark", _f.Pdf, "addwatermark", "2", "", "", "2", _f.Red, "100", "0", "1", "5", "0", "0"));

            string pdf = _f.In("addwatermark/doc.pdf");
            Assert.Equal(0, Tools.Pixels(pdf, 1, ConsoleFixture.IsRed));
            Assert.True(Tools.Pixels(pdf, 2, ConsoleFixture.IsRed) > 500);
        }

        [Fact]
        public void AddWatermarkKeepsALargePictureInItsCell()
        {
            Assert.Equal(1, Pdf("pdfaddwatermark", _f.Pdf, "bigwatermark", "1", "", "", "2", _f.PageRed, "100", "0", "1", "1", "0", "0"));

            // Position 1 is the top-left ninth of the page: about 14,000 of the 125,000 pixels at 36 dpi.
            Assert.InRange(Tools.Pixels(_f.In("bigwatermark/doc.pdf"), 1, ConsoleFixture.IsRed), 10000, 16000);
        }

        [Fact]
        public void DeleteWatermarkCoversThePagesWithThePicture()
        {
            Assert.Equal(1, Pdf("pdfdeletewatermark", _f.Pdf, "deletewatermark", "", "", "", "", _f.Blue));

            Assert.True(Tools.Pixels(_f.In("deletewatermark/doc.pdf"), 1, ConsoleFixture.IsBlue) > 1000);

            // A page-size watermark put by pdfwatermark is the page's last picture of the stamp's size: it is
            // replaced by the new (clear) picture.
            Assert.Equal(1, Pdf("pdfwatermark", _f.Pdf, "marked", "", "", "", "2", _f.PageRed));
            Assert.Equal(1, Pdf("pdfdeletewatermark", _f.In("marked/doc.pdf"), "unmarked", "", "", "", "", _f.PageClear));
            Assert.Equal(0, Tools.Pixels(_f.In("unmarked/doc.pdf"), 1, ConsoleFixture.IsRed));
        }

        [Fact]
        public void RotateTurnsThePagesOfTheRange()
        {
            Assert.Equal(1, Pdf("pdfrotate", _f.Pdf, "rotate", "2-3", "", "", "", "", "100", "0", "1", "0", "1"));

            using (DraneZo.Document doc = new DraneZo.Document(_f.In("rotate/doc.pdf")))
            {
                Assert.Equal(2, doc.Pages.Count);
                Assert.Equal(DraneZo.Rotation.on90, doc.Pages[1].Rotate);
            }
        }

        [Fact]
        public void RemovePageDropsThePagesOfTheRange()
        {
            Assert.Equal(1, Pdf("pdfremovepage", _f.Pdf, "remove", "2"));

            string pdf = _f.In("remove/doc.pdf");
            Assert.Equal(2, Tools.PdfPages(pdf));
            Assert.Contains("gamma", Tools.PdfText(pdf, 2));
        }

        [Fact]
        public void AddPageNumbersAtTheFoot()
        {
            Assert.Equal(1, Pdf("pdfaddpagenumbers", _f.Pdf, "numbers", "2-3"));

            string pdf = _f.In("numbers/doc.pdf");
            Assert.DoesNotContain("1", Tools.PdfText(pdf, 1));
            Assert.Contains("3", Tools.PdfText(pdf, 3));
        }

        // The command line loads the licence first; the stand-in has none, so the command answers -1 as the
        // library does without a valid licence. The work behind it is OperPdf's "getcompresssize".
        [Fact]
        public void GetCompressSizeStopsAtTheLicenceAndOperPdfGivesTheSize()
        {
            TextWriter stdout = Console.Out;
            StringWriter written = new StringWriter();
            Console.SetOut(written);
            int exit;
            PubOperate.OperPdf oper;
            try
            {
                exit = _f.Run("getcompresssize", _f.Pdf, "", "", "100");
                oper = new PubOperate.OperPdf("100", "1", "getcompresssize", _f.Pdf + "|" + _f.Pdf, "", "", "", "", "", "", "", "", "", "", "", "", 0, 100);
            }
            finally
            {
                Console.SetOut(stdout);
            }

            Assert.Equal(-1, exit);
            Assert.Equal(1, oper.intResult);
            Assert.True(long.Parse(written.ToString().Substring(2)) > 1000);
        }
    }
}
