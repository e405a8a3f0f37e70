using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using EnterpriseApplications.Tests.Shared;
using Microsoft.Office.Core;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using P = DocumentFormat.OpenXml.Presentation;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace EnterpriseApplications.Tests.OfficeOperation
{
    /// <summary>The Excel job uses the WinForms clipboard, so these tests need an X display (xvfb-run).</summary>
    public class OfficeOperationTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t008-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>A deck made through the PowerPoint interop: one slide a colour, each filled by a picture.</summary>
        string Deck(string name, params Color[] colors)
        {
            PowerPoint.Application app = new PowerPoint.ApplicationClass();
            PowerPoint.Presentation presentation = app.Presentations.Add(MsoTriState.msoFalse);
            foreach (Color color in colors)
            {
                string picture = Tools.Picture(Path.Combine(dir, color.Name + ".png"), 320, 180, color);
                presentation.Slides.Add(presentation.Slides.Count + 1, PowerPoint.PpSlideLayout.ppLayoutBlank)
                    .Shapes.AddPicture(picture, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, 960, 540);
            }
            string path = Path.Combine(dir, name);
            presentation.SaveAs(path, PowerPoint.PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTrue);
            presentation.Close();
            app.Quit();
            return path;
        }

        [Fact]
        public void CopiesEachSheetsUsedRangeNameWidthsAndHeightsIntoAnXlsWorkbook()
        {
            string source = Path.Combine(dir, "book.xlsx"), copy = Path.Combine(dir, "copy.xls");
            IWorkbook book = new XSSFWorkbook();
            ISheet prices = book.CreateSheet("Prices");
            IRow header = prices.CreateRow(0);
            header.CreateCell(0).SetCellValue("Item");
            header.CreateCell(1).SetCellValue(2.5);
            header.HeightInPoints = 30;
            prices.SetColumnWidth(0, 20 * 256);
            book.CreateSheet("Offset").CreateRow(2).CreateCell(2).SetCellValue("moved");
            using (FileStream stream = File.Create(source))
            {
                book.Write(stream);
            }

            Assert.Equal(2, Tools.Main("OfficeOperation", source, copy));

            HSSFWorkbook result;
            using (FileStream stream = File.OpenRead(copy))
            {
                result = new HSSFWorkbook(stream);
            }
            Assert.Equal(new[] { "Prices", "Offset" }, Enumerable.Range(0, result.NumberOfSheets).Select(i => result.GetSheetName(i)));
            ISheet first = result.GetSheet("Prices");
            Assert.Equal("Item", first.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal(2.5, first.GetRow(0).GetCell(1).NumericCellValue);
            Assert.Equal(20, first.GetColumnWidth(0) / 256.0, 1);
            Assert.Equal(30, first.GetRow(0).HeightInPoints);
            // The used range C3 is pasted at the new sheet's C3.
            Assert.Equal("moved", result.GetSheet("Offset").GetRow(2).GetCell(2).StringCellValue);
            Assert.Contains("in path:" + source.Replace("/", @"\") + ",out path:" + copy.Replace("/", @"\"),
                File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log.txt")));
        }

        [Fact]
        public void TurnsEachSlideIntoAPictureKeepingTheOrder()
        {
            string source = Deck("deck.pptx", Color.Red, Color.Blue), flat = Path.Combine(dir, "flat.pptx");

            Assert.Equal(2, Tools.Main("OfficeOperation", source, flat));

            using (PresentationDocument document = PresentationDocument.Open(flat, false))
            {
                Color[] centres = document.PresentationPart.Presentation.SlideIdList.Elements<P.SlideId>().Select(id =>
                {
                    SlidePart slide = (SlidePart)document.PresentationPart.GetPartById(id.RelationshipId);
                    Assert.Single(slide.Slide.CommonSlideData.ShapeTree.Elements<P.Picture>());
                    Assert.Empty(slide.Slide.CommonSlideData.ShapeTree.Elements<P.Shape>());
                    using (Stream stream = slide.ImageParts.Single().GetStream())
                    using (Bitmap bitmap = new Bitmap(stream))
                    {
                        return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
                    }
                }).ToArray();
                Assert.True(centres[0].R > 200 && centres[0].B < 60, "slide 1 is red");
                Assert.True(centres[1].B > 200 && centres[1].R < 60, "slide 2 is blue");
            }
            Assert.False(Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP", "temp" + System.Diagnostics.Process.GetCurrentProcess().Id)));
        }

        [Fact]
        public void ReturnsTheErrorCodes()
        {
            string dest = Path.Combine(dir, "out.pptx"), text = Path.Combine(dir, "notes.txt"), broken = Path.Combine(dir, "broken.pptx");
            File.WriteAllText(text, "text");
            File.WriteAllText(broken, "not a presentation");

            Assert.Equal(-2, Tools.Main("OfficeOperation", text));
            Assert.Equal(-3, Tools.Main("OfficeOperation", Path.Combine(dir, "missing.xlsx"), dest));
            Assert.Equal(-4, Tools.Main("OfficeOperation", text, dest));
            Assert.Equal(-5, Tools.Main("OfficeOperation", Deck("empty.pptx"), dest));
            Assert.Equal(-1, Tools.Main("OfficeOperation", broken, dest));
        }
    }
}
