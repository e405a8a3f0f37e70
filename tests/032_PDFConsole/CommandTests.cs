using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.PDFConsoleJobs
{
    // The named commands of PDFConsole.exe other than ConvertMain's tasks.
    [Collection("PDFConsole")]
    public class CommandTests
    {
        private readonly ConsoleFixture _f;

        public CommandTests(ConsoleFixture f)
        {
            _f = f;
        }

        [Fact]
        public void OneArgumentIsThePageCount()
        {
            Assert.Equal(3, _f.Run(_f.Pdf));
        }

        [Fact]
        public void GetFilePageNumWritesTheCountToTheIni()
        {
            string ini = _f.In("pages.ini");

            Assert.Equal(3, _f.Run("getfilepagenum", _f.Docx, ini));
            Assert.Equal("3", ConsoleFixture.Ini(ini)["PageNum"]);
        }

        [Fact]
        public void ImgAddWatermarkPutsTheTextInTheCell()
        {
            string output = _f.In("marked.png");

            Assert.Equal(0, _f.Run("imgaddwatermark", _f.Photo, output, "1", "PHOTO", "1", "100", "0", "100"));
            using (Bitmap bmp = new Bitmap(output))
            {
                Assert.True(Tools.Pixels(bmp.Clone(new Rectangle(0, 0, 133, 100), bmp.PixelFormat), ConsoleFixture.IsDark) > 50);
                Assert.Equal(0, Tools.Pixels(bmp.Clone(new Rectangle(0, 100, 400, 200), bmp.PixelFormat), ConsoleFixture.IsDark));
            }
        }

        [Fact]
        public void ImageWatermarkHandleTilesEachPicture()
        {
            string outDir = _f.In("handled");

            Assert.Equal(0, _f.Run("imagewatermarkhandle", _f.Photo + "|" + _f.Blue, outDir, "2", _f.Red, "0", "100"));
            using (Bitmap bmp = new Bitmap(Path.Combine(outDir, "photo.png")))
                Assert.True(Tools.Pixels(bmp, ConsoleFixture.IsRed) > 400 * 300 / 2);
            Assert.True(File.Exists(Path.Combine(outDir, "blue.png")));
        }

        [Fact]
        public void MergeImageStacksThePictures()
        {
            string output = _f.In("stacked.png");

            Assert.Equal(0, _f.Run("mergeimage", _f.Red + "|" + _f.Blue, output));
            using (Bitmap bmp = new Bitmap(output))
            {
                Assert.Equal(new Size(200, 210), bmp.Size);
                Assert.True(ConsoleFixture.IsBlue(bmp.GetPixel(10, 100)));
            }
        }

        [Fact]
        public void MergeFileJoinsDocumentsOfEveryKind()
        {
            string output = _f.In("merged/all.pdf");

            Assert.Equal(1, _f.Run("mergefile", string.Join("|", _f.Pdf, _f.Docx, _f.Xlsx, _f.Pptx, _f.Red), output));
            Assert.Equal(3 + 3 + 1 + 3 + 1, Tools.PdfPages(output));
            Assert.Contains("Apple", Tools.PdfText(output, 7));
        }

        [Fact]
        public void CheckCipherTellsTheCases()
        {
            Assert.Equal(1, _f.Run("t", "pdfencode", _f.Pdf, _f.In("cipher"), _f.In("cipher.ini"), "", "", "pw"));
            string locked = _f.In("cipher/doc.pdf");

            Assert.Equal(0, _f.Run("checkcipher", _f.Pdf, ""));
            Assert.Equal(1, _f.Run("checkcipher", locked, "pw"));
            Assert.Equal(2, _f.Run("checkcipher", locked, "nope"));
            Assert.Equal(-1, _f.Run("checkcipher", _f.In("none.pdf"), ""));
        }

        [Fact]
        public void CheckRegisterAnswersUnregistered()
        {
            Assert.Equal(-1, _f.Run("checkregister", "machine", "code"));
        }

        [Fact]
        public void GetMachineIdWritesTheIdToTheIni()
        {
            string ini = _f.In("machine.ini");

            Assert.Equal(0, _f.Run("getmachineid", ini));
            Assert.Matches(new Regex("^[0-9A-F]{32}$"), ConsoleFixture.Ini(ini)["MachineId"]);
        }

        [Fact]
        public void Save2LocalFileWritesAWorkbook()
        {
            string output = _f.In("ledger/book.xlsx");

            Assert.Equal(1, _f.Run("save2localfile", "xlsx", output, "Item,Count\nPen,4"));
            using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(File.OpenRead(output)))
            using (StreamReader r = new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()))
                Assert.Contains("Pen", r.ReadToEnd());
            Assert.Equal(1, _f.Run("save2localfile", "txt", _f.In("ledger/notes.txt"), "line"));
            Assert.Equal("line", File.ReadAllText(_f.In("ledger/notes.txt")));
        }

        [Fact]
        public void GetFileWordsCountsTheCharacters()
        {
            string ini = _f.In("words.ini");

            Assert.Equal(1, _f.Run("getfilewords", _f.Pdf, "", ini, "2"));
            Assert.Equal("Page two beta".Replace(" ", "").Length.ToString(), ConsoleFixture.Ini(ini)["Words"]);
            Assert.Equal("0", ConsoleFixture.Ini(ini)["IsImage"]);
        }
    }
}
