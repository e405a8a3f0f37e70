using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using DraneZo;
using DraneZo.Devices;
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
            string input = Path.Combine(_dir, "in.pdf");
            string output = Path.Combine(_dir, "out.pdf");
            using (Document doc = new Document())
            {
                doc.Pages.Add();
                doc.Pages.Add();
                doc.Save(input);
            }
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

            MethodInfo main = Type.GetType("PDFwatermark.Program, PDFwatermark").GetMethod("Main");
            int exit = (int)main.Invoke(null, new object[] { args });

            Assert.Equal(0, exit);
            using (Document result = new Document(output))
            {
                Assert.Equal(2, result.Pages.Count);
                Assert.Equal(0, RedPixels(result.Pages[1]));
                Assert.True(RedPixels(result.Pages[2]) > 500);
            }
        }

        private static int RedPixels(DraneZo.Page page)
        {
            using (MemoryStream png = new MemoryStream())
            {
                new PngDevice(new Resolution(36)).Process(page, png);
                png.Position = 0;
                using (Bitmap bmp = new Bitmap(png))
                {
                    int count = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            if (c.R > 150 && c.G < 120 && c.B < 120)
                                count++;
                        }
                    return count;
                }
            }
        }
    }
}
