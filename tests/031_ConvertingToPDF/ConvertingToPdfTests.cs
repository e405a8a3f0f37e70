using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace EnterpriseApplications.Tests.ConvertingToPDF
{
    public class ConvertingToPdfTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t031-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static int RunMain(params string[] args)
        {
            return (int)Assembly.Load("ConvertingToPDF").GetType("ConvertingToPDF.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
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

        /// <summary>A two-slide deck made by LibreOffice: text to PDF, the PDF's pages to slides.</summary>
        string MakeDeck()
        {
            string text = Path.Combine(dir, "deck.txt");
            File.WriteAllText(text, "Quarterly figures\fSecond slide");
            string profile = "-env:UserInstallation=" + new Uri(Path.Combine(dir, "profile")).AbsoluteUri + " --headless";
            Tool("soffice", profile + " --convert-to pdf --outdir \"" + dir + "\" \"" + text + "\"");
            Tool("soffice", profile + " --infilter=impress_pdf_import --convert-to pptx --outdir \"" + dir + "\" \"" + Path.Combine(dir, "deck.pdf") + "\"");
            File.Delete(Path.Combine(dir, "deck.pdf"));
            return Path.Combine(dir, "deck.pptx");
        }

        [Fact]
        public void ConvertsAPresentationToPdf()
        {
            string deck = MakeDeck();
            string pdf = Path.Combine(dir, "out.pdf");

            Assert.Equal(0, RunMain(deck, pdf));
            Assert.Contains("Pages:           2", Tool("pdfinfo", "\"" + pdf + "\""));
            string text = Tool("pdftotext", "\"" + pdf + "\" -");
            Assert.Contains("Quarterly figures", text);
            Assert.Contains("Second slide", text);
        }

        [Fact]
        public void AnyArgumentCountButTwo_Returns87_AndWritesNothing()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            Assert.Equal(87, RunMain());
            Assert.Equal(87, RunMain(Path.Combine(dir, "in.pptx")));
            Assert.Equal(87, RunMain(Path.Combine(dir, "in.pptx"), pdf, "extra"));
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void MissingOrUnreadableInput_Returns103_AndWritesNothing()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            Assert.Equal(103, RunMain(Path.Combine(dir, "missing.pptx"), pdf));
            string broken = Path.Combine(dir, "broken.pptx");
            File.WriteAllText(broken, "PK not a presentation");
            Assert.Equal(103, RunMain(broken, pdf));
            Assert.False(File.Exists(pdf));
        }
    }
}
