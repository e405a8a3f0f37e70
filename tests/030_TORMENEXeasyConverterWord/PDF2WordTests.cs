using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using TORMENEX.easyConverter.Word;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace EnterpriseApplications.Tests.TormenexWord
{
    /// <summary>
    /// Runs the worker stand-in's loader service (stubs/beconv, copied beside the tests) for the
    /// tests of this class; each PDF2Word reaches its own worker through it.
    /// </summary>
    public sealed class LoaderFixture : IDisposable
    {
        private readonly Process loader;

        public LoaderFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "beconv.exe");
            loader = Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        public void Dispose()
        {
            loader.Kill();
            loader.Dispose();
        }
    }

    public class PDF2WordTests : IClassFixture<LoaderFixture>, IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pdf2word-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string pdf;
        private readonly PDF2Word converter = new PDF2Word();
        private readonly List<string> events = new List<string>();

        public PDF2WordTests(LoaderFixture loader)
        {
            Directory.CreateDirectory(folder);
            pdf = Path.Combine(folder, "report.pdf");
            File.WriteAllBytes(pdf, MakePdf("First page text", "Second page text"));
            converter.LoaderSettings.UseLoader = true;
            converter.OnPageStart += (page, count, file) =>
            {
                events.Add("page " + page + "/" + count + " " + file);
                return cnvResponse.CNV_CONTINUE;
            };
            converter.OnConversionFinished += code => events.Add("finished " + code);
        }

        public void Dispose()
        {
            converter.Dispose();
            Directory.Delete(folder, true);
        }

        private static byte[] MakePdf(params string[] pages)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (string text in pages)
            {
                var page = builder.AddPage(PageSize.A4);
                if (text != null) page.AddText(text, 12, new PdfPoint(50, 700), font);
            }
            return builder.Build();
        }

        private static string DocxText(byte[] docx)
        {
            using (var document = WordprocessingDocument.Open(new MemoryStream(docx), false))
            {
                return string.Join("\n", document.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Text>().Select(t => t.Text));
            }
        }

        [Fact]
        public void ConvertToWordWritesTheDocxAndRaisesPageAndFinishedEvents()
        {
            string output = Path.Combine(folder, "report.docx");

            converter.ConvertToWord(pdf, output);

            string text = DocxText(File.ReadAllBytes(output));
            Assert.Contains("First page text", text);
            Assert.Contains("Second page text", text);
            Assert.Equal(new[] { "page 1/2 " + pdf, "page 2/2 " + pdf, "finished 0" }, events);
        }

        [Fact]
        public void ConvertToWord2ReturnsTheAskedPagesAsRtf()
        {
            string rtf = Encoding.ASCII.GetString(converter.ConvertToWord2(pdf, "", 2, 2));

            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains("Second page text", rtf);
            Assert.DoesNotContain("First page text", rtf);
            Assert.Equal(new[] { "page 2/2 " + pdf, "finished 0" }, events);
        }

        [Fact]
        public void ConvertToWord3ConvertsBytesInTheFormatTheOptionsAsk()
        {
            converter.OutputDocumentFormat = optOutputDocumentFormat.OPT_OUTPUT_DOCX;
            converter.MergeParagraphs = true;
            converter.OcrOption = optOcr.OPT_OCR_TEXTONLY;
            converter.SetAdvancedOption("name", "value");

            byte[] docx = converter.ConvertToWord3(File.ReadAllBytes(pdf), "", 1);

            Assert.Contains("First page text", DocxText(docx));
            Assert.Equal("page 1/2 ", events[0]);
        }

        [Fact]
        public void NumberOfPagesAndIsTextPresentReadThePdf()
        {
            string empty = Path.Combine(folder, "empty.pdf");
            File.WriteAllBytes(empty, MakePdf(null, null, null));

            Assert.Equal(2, converter.get_NumberOfPages(pdf, ""));
            Assert.Equal(3, converter.get_NumberOfPages(empty, ""));
            Assert.True(converter.IsTextPresent(pdf, ""));
            Assert.False(converter.IsTextPresent(empty, ""));
        }

        [Fact]
        public void WorkerErrorsRaisePDF2WordExceptionWithTheirCode()
        {
            var key = Assert.Throws<PDF2WordException>(() => converter.LicenseKey = "any key");
            Assert.Equal(hrError.ERROR_INVALID_LICENSE_KEY, key.ErrorCode);
            Assert.Equal("Invalid license", key.Message);

            var missing = Assert.Throws<PDF2WordException>(() => converter.ConvertToWord(Path.Combine(folder, "none.pdf"), Path.Combine(folder, "none.docx")));
            Assert.Equal(hrError.ERROR_OPEN_INPUTFILE, missing.ErrorCode);

            // the same worker goes on serving after an error
            Assert.Equal(2, converter.get_NumberOfPages(pdf, ""));
        }

        [Fact]
        public void CancelFromOnPageStartStopsTheConversion()
        {
            converter.OnPageStart += (page, count, file) => cnvResponse.CNV_CANCEL;
            string output = Path.Combine(folder, "cancelled.docx");

            var cancel = Assert.Throws<PDF2WordException>(() => converter.ConvertToWord(pdf, output));

            Assert.Equal(hrError.ERROR_USER_CANCEL, cancel.ErrorCode);
            Assert.False(File.Exists(output));
            Assert.Equal("finished " + (int)hrError.ERROR_USER_CANCEL, events.Last());
        }
    }
}
