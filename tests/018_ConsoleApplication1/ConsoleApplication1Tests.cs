using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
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

        static void RunMain(params string[] args)
        {
            Assembly.Load("ConsoleApplication1").GetType("ConsoleApplication1.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        string OutputFolder(string source)
        {
            return outRoot + "/" + source + "image";
        }

        static string Tool(string program, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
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

        /// <summary>A two-slide deck in the given format, made by LibreOffice from a two-page PDF.</summary>
        string MakeDeck(string format)
        {
            string text = Path.Combine(dir, "deck.txt");
            File.WriteAllText(text, "Slide one\fSlide two");
            string profile = "-env:UserInstallation=" + new Uri(Path.Combine(dir, "profile")).AbsoluteUri + " --headless";
            Tool("soffice", profile + " --convert-to pdf --outdir \"" + dir + "\" \"" + text + "\"");
            Tool("soffice", profile + " --infilter=impress_pdf_import --convert-to " + format + " --outdir \"" + dir + "\" \"" + Path.Combine(dir, "deck.pdf") + "\"");
            File.Delete(Path.Combine(dir, "deck.pdf"));
            return Path.Combine(dir, "deck." + format);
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

            RunMain(source, outRoot);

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

            RunMain(source, outRoot);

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
            string source = MakeDeck(format);

            RunMain(source, outRoot);

            string pdf = Path.Combine(OutputFolder(source), "1.pdf");
            Assert.Contains("Pages:           2", Tool("pdfinfo", "\"" + pdf + "\""));
            Assert.Contains("Slide two", Tool("pdftotext", "\"" + pdf + "\" -"));
            Assert.False(File.Exists(source));
        }

        [Fact]
        public void MissingOutputRootOrSource_DoesNothing()
        {
            string source = MakeDocument();

            RunMain(source);
            RunMain(Path.Combine(dir, "missing.docx"), outRoot);

            Assert.True(File.Exists(source));
            Assert.Empty(Directory.GetFileSystemEntries(outRoot));
        }

        [Fact]
        public void UnreadableSource_IsKept_AndNothingIsWritten()
        {
            string source = Path.Combine(dir, "broken.docx");
            File.WriteAllBytes(source, new byte[] { 0x50, 0x4B, 0x03, 0x04, 0, 0, 0, 0 });

            RunMain(source, outRoot);

            Assert.True(File.Exists(source));
            Assert.Empty(Directory.GetFiles(OutputFolder(source)));
        }

        [Fact]
        public void OtherExtension_WritesNothing_ButDeletesTheSource()
        {
            string source = Path.Combine(dir, "notes.txt");
            File.WriteAllText(source, "text");

            RunMain(source, outRoot);

            Assert.Empty(Directory.GetFiles(OutputFolder(source)));
            Assert.False(File.Exists(source));
        }
    }
}
