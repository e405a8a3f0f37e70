using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DorroNix;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.DorroNix
{
    // The rules the jobs rest on: result codes, page ranges, cancelling through the callback, the JSON defaults.
    [Collection("DorroNix files")]
    public class DorroNixRuleTests
    {
        private readonly DorroNixFiles _files;
        private readonly IDorroNix _engine = new global::DorroNix.DorroNix();

        public DorroNixRuleTests(DorroNixFiles files)
        {
            _files = files;
        }

        private static string Task(string source, string dest, int start, int end, string more = "")
        {
            return "{\"source_file\":\"" + source + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"start_page\":" + start + ",\"end_page\":" + end + more + "}";
        }

        [Fact]
        public void FileChecksAnswerMissingAndUnreadableFilesWithTheirOwnCodes()
        {
            string errorInfo;
            string missing = _files.In("missing.pdf");
            string broken = Path.Combine(_files.NewOut(), "broken.pdf");
            File.WriteAllText(broken, "not a PDF");

            Assert.Equal(0, _engine.GetPageCount(missing, "", out errorInfo));
            Assert.Equal(-1, _engine.GetPageCount(broken, "", out errorInfo));
            Assert.NotEqual("", errorInfo);
            Assert.Equal(-1, _engine.GetPageCount(_files.In("secret.pdf"), "wrong", out errorInfo));
            Assert.Equal(1, _engine.IsEncrypted(missing, out errorInfo));
            // Whatever cannot be opened counts as encrypted.
            Assert.Equal(0, _engine.IsEncrypted(broken, out errorInfo));
            Assert.Equal(1, _engine.IsPwdCorrect(missing, "", out errorInfo));
            Assert.Equal(1, _engine.IsPwdCorrect(broken, "", out errorInfo));
        }

        [Fact]
        public void AMissingSourceStaysMissing()
        {
            string errorInfo;
            string dir = _files.NewOut();
            string missing = Path.Combine(dir, "missing.pdf");
            Assert.Equal(1, _engine.Convert("PDF2Txt", Task(missing, Path.Combine(dir, "x.txt"), 1, 3), (p, s) => 0, out errorInfo));
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void LoadAndSaveErrorsOfTheWorkerThreadsComeBackAsFail()
        {
            string errorInfo;
            string dir = _files.NewOut();
            string empty = Path.Combine(dir, "empty.pptx");
            File.WriteAllText(empty, "");
            var ppt = System.Threading.Tasks.Task.Run(() => _engine.Convert("Pptx2PDF", Task(empty, Path.Combine(dir, "x.pdf"), 1, 3), (p, s) => 0, out errorInfo));
            Assert.True(ppt.Wait(120000));
            Assert.Equal(1, ppt.Result);
            // A folder stands where the document is to be saved.
            string taken = Directory.CreateDirectory(Path.Combine(dir, "taken.docx")).FullName;
            var docx = System.Threading.Tasks.Task.Run(() => _engine.Convert("PDF2Docx", Task(_files.In("report.pdf"), taken, 1, 3), (p, s) => 0, out errorInfo));
            Assert.True(docx.Wait(120000));
            Assert.Equal(1, docx.Result);
        }

        [Fact]
        public void CommandsAreCheckedByEachMethod()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "x.pdf");
            string task = Task(_files.In("report.pdf"), dest, 1, 3);
            string list = "{\"source_file_list\":[{\"path\":\"" + _files.In("report.pdf") + "\",\"pwd\":\"\",\"pages\":[1]}],\"dest_path\":\"" + dest + "\"}";
            string pages = "{\"source_file\":\"" + _files.In("report.pdf") + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"pages\":[1]}";

            Assert.Equal(1, _engine.Convert("PDF2Nothing", task, (p, s) => 0, out errorInfo));
            Assert.Contains("PDF2Nothing", errorInfo);
            // A command the engine knows but Convert has no step for does nothing.
            Assert.Equal(0, _engine.Convert("Xml2PDF", task, (p, s) => 0, out errorInfo));
            Assert.Equal(1, _engine.Merge("WordExtractPages", list, (p, s) => 1, out errorInfo));
            Assert.Equal("unknown cmd", errorInfo);
            Assert.Equal(1, _engine.Extract("PDFMerge", pages, (p, s) => 1, out errorInfo));
            Assert.Equal("unkown command", errorInfo);
            Assert.False(File.Exists(dest));
            Assert.Equal(1, _engine.Convert("PDF2Txt", "{not json", (p, s) => 0, out errorInfo));
        }

        [Fact]
        public void ConvertStopsWhenTheCallbackAnswersOtherThanZero()
        {
            string errorInfo;
            List<int> pages = new List<int>();
            string dest = Path.Combine(_files.NewOut(), "report.pptx");
            int result = _engine.Convert("PDF2Pptx", Task(_files.In("report.pdf"), dest, 1, 3), (p, s) => { pages.Add(p); return 1; }, out errorInfo);
            Assert.Equal(2, result);
            Assert.Equal(new[] { 1 }, pages);
            Assert.False(File.Exists(dest));
        }

        [Fact]
        public void OperationsStopWhenTheCallbackAnswersOtherThanOne()
        {
            string errorInfo;
            string dest = Path.Combine(_files.NewOut(), "left.pdf");
            string json = "{\"source_file\":\"" + _files.In("report.pdf") + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"pages\":[1,2]}";
            Assert.Equal(2, _engine.PDFDeletePages(json, (p, s) => 0, out errorInfo));
            Assert.False(File.Exists(dest));
            string list = "{\"source_file\":\"" + _files.In("report.docx") + "\",\"pwd\":\"\",\"dest_path\":\"" + dest + "\",\"pages\":[1,2]}";
            Assert.Equal(2, _engine.Extract("WordExtractPages", list, (p, s) => 0, out errorInfo));
            Assert.False(File.Exists(dest));
        }

        [Fact]
        public void PageRangesAreClampedToTheDocumentWhereTheConverterSaysSo()
        {
            string errorInfo;
            string dir = _files.NewOut();
            // Text, images, slides and sheets clamp the range to the document.
            string txt = Path.Combine(dir, "all.txt");
            Assert.Equal(0, _engine.Convert("PDF2Txt", Task(_files.In("report.pdf"), txt, 0, 99), (p, s) => 0, out errorInfo));
            Assert.Contains("Third chapter", File.ReadAllText(txt));
            string pdf = Path.Combine(dir, "all.pdf");
            Assert.Equal(0, _engine.Convert("Docx2PDF", Task(_files.In("report.docx"), pdf, 0, 99), (p, s) => 0, out errorInfo));
            Assert.Equal(3, Tools.PdfPages(pdf));
            // Word output takes the range as given: a page past the end fails.
            Assert.Equal(1, _engine.Convert("PDF2Docx", Task(_files.In("report.pdf"), Path.Combine(dir, "x.docx"), 1, 4), (p, s) => 0, out errorInfo));
            // Rotation needs the range inside the document and writes nothing otherwise.
            string turned = Path.Combine(dir, "turned.pdf");
            Assert.Equal(1, _engine.PDFRotate(Task(_files.In("report.pdf"), turned, 1, 4, ",\"rotate\":1"), (p, s) => 1, out errorInfo));
            Assert.False(File.Exists(turned));
        }

        [Fact]
        public void ImageToPdfFitsThePictureInsideThePaperTheJsonChooses()
        {
            string errorInfo;
            string dir = _files.NewOut();
            string wide = Path.Combine(dir, "wide.png");
            using (Bitmap bmp = new Bitmap(1000, 700))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Blue, 900, 0, 100, 700);
                }
                bmp.Save(wide, ImageFormat.Png);
            }
            foreach (string direction in new[] { "0", "1" })
            {
                string dest = Path.Combine(dir, "a4-" + direction + ".pdf");
                string json = "{\"source_file\":[\"" + wide + "\"],\"dest_path\":\"" + dest + "\",\"page_size\":4,\"page_direction\":" + direction + ",\"page_margin\":1}";
                Assert.Equal(0, _engine.Convert("Png2PDF", json, (p, s) => 0, out errorInfo));
                Assert.Matches(direction == "0" ? @"Page\s+1 size:\s+595 x 842 pts" : @"Page\s+1 size:\s+842 x 595 pts", Tools.PdfInfo(dest));
                // The picture's right edge is on the page.
                Assert.True(Tools.Pixels(dest, 1, c => c.B > 200 && c.R < 60 && c.G < 60) > 20, direction);
            }
        }
    }
}
