using System;
using System.Drawing;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using EnterpriseApplications.Tests.Shared;
using NPOI.XSSF.UserModel;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace EnterpriseApplications.Tests.ConsoleApplication1
{
    // The program writes into <outRoot>/<source path>image and deletes its source; MONO_IOMAP=all maps the
    // backslash it puts before each output name.
    public class ConsoleApplication1Tests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t018-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string outRoot;

        public ConsoleApplication1Tests()
        {
            outRoot = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string OutputFolder(string source)
        {
            return outRoot + "/" + source + "image";
        }

        /// <summary>A Letter-size document of two pages; the first holds only "Page one".</summary>
        string MakeDocument()
        {
            string path = Path.Combine(dir, "letter.docx");
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(
                    new W.Paragraph(new W.Run(new W.Text("Page one"), new W.Break { Type = W.BreakValues.Page })),
                    new W.Paragraph(new W.Run(new W.Text("Page two"))),
                    new W.SectionProperties(new W.PageSize { Width = 12240, Height = 15840 })));
            }
            return path;
        }

        static bool HasInk(Bitmap bitmap)
        {
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                        return true;
            return false;
        }

        [Fact]
        public void WordDocument_FirstPageOnlyBecomesAPngAt100Dpi_AndTheSourceIsDeleted()
        {
            string source = MakeDocument();

            Tools.Main("ConsoleApplication1", source, outRoot);

            string folder = OutputFolder(source);
            Assert.Equal(new[] { Path.Combine(folder, "1.Png") }, Directory.GetFiles(folder));
            using (Bitmap page = new Bitmap(Path.Combine(folder, "1.Png")))
            {
                Assert.Equal(850, page.Width);
                Assert.Equal(1100, page.Height);
                Assert.True(HasInk(page));
            }
            Assert.False(File.Exists(source));
        }

        [Fact]
        public void Workbook_FirstSheetBecomesOnePng_AndTheSourceIsDeleted()
        {
            string source = Path.Combine(dir, "book.xlsx");
            XSSFWorkbook book = new XSSFWorkbook();
            book.CreateSheet("Prices").CreateRow(0).CreateCell(0).SetCellValue("Apple");
            book.CreateSheet("Other").CreateRow(0).CreateCell(0).SetCellValue("Pear");
            using (FileStream fs = File.Create(source))
                book.Write(fs);

            Tools.Main("ConsoleApplication1", source, outRoot);

            string folder = OutputFolder(source);
            Assert.Equal(new[] { Path.Combine(folder, "1.Png") }, Directory.GetFiles(folder));
            using (Bitmap sheet = new Bitmap(Path.Combine(folder, "1.Png")))
                Assert.True(HasInk(sheet));
            Assert.False(File.Exists(source));
        }

        [Theory]
        [InlineData("ppt")]
        [InlineData("pptx")]
        public void Presentation_BecomesAPdfOfItsSlides_AndTheSourceIsDeleted(string format)
        {
            string source = Tools.Deck(dir, format, "Slide one", "Slide two");

            Tools.Main("ConsoleApplication1", source, outRoot);

            string pdf = Path.Combine(OutputFolder(source), "1.pdf");
            Assert.Equal(2, Tools.PdfPages(pdf));
            Assert.Contains("Slide two", Tools.PdfText(pdf));
            Assert.False(File.Exists(source));
        }

        [Fact]
        public void MissingOutputRootOrSource_DoesNothing()
        {
            string source = MakeDocument();

            Tools.Main("ConsoleApplication1", source);
            Tools.Main("ConsoleApplication1", Path.Combine(dir, "missing.docx"), outRoot);

            Assert.True(File.Exists(source));
            Assert.Empty(Directory.GetFileSystemEntries(outRoot));
        }

        [Fact]
        public void UnreadableSource_IsKept_AndNothingIsWritten()
        {
            string source = Path.Combine(dir, "broken.docx");
            File.WriteAllBytes(source, new byte[] { 0x50, 0x4B, 0x03, 0x04, 0, 0, 0, 0 });

            Tools.Main("ConsoleApplication1", source, outRoot);

            Assert.True(File.Exists(source));
            Assert.Empty(Directory.GetFiles(OutputFolder(source)));
        }

        [Fact]
        public void OtherExtension_WritesNothing_ButDeletesTheSource()
        {
            string source = Path.Combine(dir, "notes.txt");
            File.WriteAllText(source, "text");

            Tools.Main("ConsoleApplication1", source, outRoot);

            Assert.Empty(Directory.GetFiles(OutputFolder(source)));
            Assert.False(File.Exists(source));
        }

        [Fact]
        public void SourceWithoutAnyDot_IsTreatedAsAnotherExtension()
        {
            // Given by a relative path, so no dot in the temp path can hide the fault.
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                File.WriteAllText("notes", "text");

                Tools.Main("ConsoleApplication1", "notes", outRoot);

                Assert.Empty(Directory.GetFiles(OutputFolder("notes")));
                Assert.False(File.Exists("notes"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
