using System;
using System.IO;
using EnterpriseApplications.Tests.Shared;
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

        [Fact]
        public void ConvertsAPresentationToPdf()
        {
            string deck = Tools.Deck(dir, "pptx", "Quarterly figures", "Second slide");
            string pdf = Path.Combine(dir, "out.pdf");

            Assert.Equal(0, Tools.Main("ConvertingToPDF", deck, pdf));
            Assert.Equal(2, Tools.PdfPages(pdf));
            string text = Tools.PdfText(pdf);
            Assert.Contains("Quarterly figures", text);
            Assert.Contains("Second slide", text);
        }

        [Fact]
        public void AnyArgumentCountButTwo_Returns87_AndWritesNothing()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            Assert.Equal(87, Tools.Main("ConvertingToPDF"));
            Assert.Equal(87, Tools.Main("ConvertingToPDF", Path.Combine(dir, "in.pptx")));
            Assert.Equal(87, Tools.Main("ConvertingToPDF", Path.Combine(dir, "in.pptx"), pdf, "extra"));
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void MissingOrUnreadableInput_Returns103_AndWritesNothing()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            Assert.Equal(103, Tools.Main("ConvertingToPDF", Path.Combine(dir, "missing.pptx"), pdf));
            string broken = Path.Combine(dir, "broken.pptx");
            File.WriteAllText(broken, "PK not a presentation");
            Assert.Equal(103, Tools.Main("ConvertingToPDF", broken, pdf));
            File.WriteAllBytes(broken, new byte[0]);
            Assert.Equal(103, Tools.Main("ConvertingToPDF", broken, pdf));
            Assert.False(File.Exists(pdf));
        }
    }
}
