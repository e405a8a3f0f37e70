using System;
using System.Drawing;
using System.IO;
using DraneZo;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.Watermarks
{
    // PDFwatermark.exe as a user starts it: a two-page PDF, a watermark on page 2 only.
    public class PdfWatermarkProgramTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdfwatermark-" + Guid.NewGuid().ToString("N"));

        public PdfWatermarkProgramTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        public void WatermarkLandsOnTheChosenPageOnly(string mode)
        {
            string input = TwoPagePdf();
            string output = Path.Combine(_dir, "out.pdf");
            string image = Path.Combine(_dir, "mark.png");
            using (Bitmap bmp = new Bitmap(200, 100))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.FillEllipse(Brushes.Red, 0, 0, 200, 100);
                bmp.Save(image);
            }
            string[] args = mode == "1"
                ? new[] { input, "", output, "2", "1", "CONFIDENTIAL", "Arial", "60", "#FF0000", "5", "100", "45" }
                : new[] { input, "", output, "2", "2", image, "5", "100", "0", "100", "1" };

            Assert.Equal(0, Tools.Main("PDFwatermark", args));
            Assert.Equal(2, Tools.PdfPages(output));
            Assert.Equal(0, Tools.Pixels(output, 1, IsRed));
            Assert.True(Tools.Pixels(output, 2, IsRed) > 500);
        }

        [Fact]
        public void APageZeroInThePageSetIsLeftOut()
        {
            string input = TwoPagePdf(), output = Path.Combine(_dir, "out.pdf");

            Assert.Equal(0, Tools.Main("PDFwatermark", input, "", output, "0,2", "1", "CONFIDENTIAL", "Arial", "60", "#FF0000", "5", "100", "45"));
            Assert.Equal(0, Tools.Pixels(output, 1, IsRed));
            Assert.True(Tools.Pixels(output, 2, IsRed) > 500);
        }

        private string TwoPagePdf()
        {
            string input = Path.Combine(_dir, "in.pdf");
            using (Document doc = new Document())
            {
                doc.Pages.Add();
                doc.Pages.Add();
                doc.Save(input);
            }
            return input;
        }

        private static bool IsRed(Color c)
        {
            return c.R > 150 && c.G < 120 && c.B < 120;
        }
    }
}
