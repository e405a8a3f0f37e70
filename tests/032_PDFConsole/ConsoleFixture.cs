using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DraneZo;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.PDFConsoleJobs
{
    // The jobs share the program's TEMP/temp<pid> folder and its globals, so they run one at a time.
    [CollectionDefinition("PDFConsole")]
    public class PdfConsoleCollection : ICollectionFixture<ConsoleFixture>
    {
    }

    // Input documents made once: a three-page PDF, the same pages as .docx and .pptx (LibreOffice), a workbook,
    // and pictures.
    public class ConsoleFixture : TempFolder
    {
        public readonly string Pdf, Docx, Xlsx, Pptx, Red, Blue, Photo, PageRed, PageClear, Noise;

        public ConsoleFixture() : base("pdfconsole")
        {
            Pdf = In("doc.pdf");
            using (Document doc = new Document())
            {
                foreach (string text in new[] { "Page one alpha", "Page two beta", "Page three gamma" })
                {
                    Page page = doc.Pages.Add();
                    page.AddStamp(new TextStamp(text) { XIndent = 72, YIndent = 700 });
                }
                doc.Save(Pdf);
            }
            string html = In("doc.html");
            File.WriteAllText(html, "<html><body><p>Page one alpha</p><p style=\"page-break-before:always\">Page two beta</p>"
                + "<p style=\"page-break-before:always\">Page three gamma</p></body></html>");
            Docx = Tools.Soffice(html, "docx:\"MS Word 2007 XML\"");
            string csv = In("book.csv");
            File.WriteAllText(csv, "Name,Qty\nApple,3\nPear,5\n");
            Xlsx = Tools.Soffice(csv, "xlsx");
            Pptx = Tools.Soffice(Pdf, "pptx", null, "impress_pdf_import");
            Red = Tools.Picture(In("red.png"), 120, 60, Color.Red);
            Blue = Tools.Picture(In("blue.png"), 200, 150, Color.Blue);
            Photo = Tools.Picture(In("photo.png"), 400, 300, Color.LightYellow);
            PageRed = Tools.Picture(In("pagered.png"), 620, 860, Color.Red);
            PageClear = Tools.Picture(In("pageclear.png"), 620, 860, Color.Transparent);
            Noise = In("noise.png");
            using (Bitmap bmp = new Bitmap(400, 300))
            {
                Random random = new Random(1);
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        bmp.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                bmp.Save(Noise);
            }
        }

        public int Run(params string[] args)
        {
            return global::PDFConsole.Program.Main(args);
        }

        // The program's INI output, [Result] section.
        public static Dictionary<string, string> Ini(string file)
        {
            return File.ReadAllLines(file).Where(l => l.Contains("=")).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));
        }

        public static bool IsRed(Color c)
        {
            return c.R > 150 && c.G < 120 && c.B < 120;
        }

        public static bool IsBlue(Color c)
        {
            return c.B > 150 && c.R < 120 && c.G < 120;
        }

        public static bool IsDark(Color c)
        {
            return c.A > 100 && c.R < 160 && c.G < 160 && c.B < 160;
        }
    }
}
