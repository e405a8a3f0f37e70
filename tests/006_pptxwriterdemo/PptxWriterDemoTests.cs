using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using EnterpriseApplications.Tests.Shared;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace EnterpriseApplications.Tests.PptxWriterDemo
{
    public class PptxWriterDemoTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t006-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string slides, media, output;

        public PptxWriterDemoTests()
        {
            slides = Directory.CreateDirectory(Path.Combine(dir, "slides")).FullName;
            media = Directory.CreateDirectory(Path.Combine(dir, "media")).FullName;
            output = Path.Combine(dir, "out.pptx");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>Each slide's shapes: placeholder text with the run's font, or "picture" / "media".</summary>
        static List<List<string>> Read(string path)
        {
            using (PresentationDocument document = PresentationDocument.Open(path, false))
            {
                return document.PresentationPart.Presentation.SlideIdList.Elements<P.SlideId>()
                    .Select(id => ((SlidePart)document.PresentationPart.GetPartById(id.RelationshipId)).Slide.CommonSlideData.ShapeTree.ChildElements
                        .Select(shape => shape is P.Picture picture
                            ? (picture.NonVisualPictureProperties.ApplicationNonVisualDrawingProperties.ChildElements.Any(e => e is A.AudioFromFile || e is A.VideoFromFile) ? "media" : "picture")
                            : shape is P.Shape text ? Describe(text) : null)
                        .Where(s => s != null).ToList())
                    .ToList();
            }
        }

        static string Describe(P.Shape shape)
        {
            A.RunProperties run = shape.TextBody.Descendants<A.RunProperties>().FirstOrDefault();
            return string.Join("|", shape.TextBody.Elements<A.Paragraph>().Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))))
                + (run == null ? "" : " @" + run.GetFirstChild<A.LatinFont>()?.Typeface + (run.FontSize / 100));
        }

        [Fact]
        public void BuildsOneSlidePerTextFileAndPerMediaFile()
        {
            File.WriteAllLines(Path.Combine(slides, "slide10.txt"), new[] { "Ten", "body ten" });
            File.WriteAllLines(Path.Combine(slides, "slide2.txt"), new[] { "Two", "body two", "second line" });
            Tools.Picture(Path.Combine(media, "photo.png"), 160, 90, Color.Red);
            File.WriteAllBytes(Path.Combine(media, "tone.wav"), new byte[] { 82, 73, 70, 70, 4, 0, 0, 0, 87, 65, 86, 69 });
            File.WriteAllText(Path.Combine(media, "notes.txt"), "not media");
            File.WriteAllBytes(Path.Combine(media, "fake.jpeg"), System.Text.Encoding.ASCII.GetBytes("RIFF\0\0\0\0WEBPVP8 data"));
            File.WriteAllBytes(Path.Combine(media, "empty.png"), new byte[0]);
            File.WriteAllText(output, "an older deck");

            Tools.Main("pptxwriterdemo", slides, media, output);

            List<List<string>> deck = Read(output);
            Assert.Equal(4, deck.Count);
            Assert.Equal(new[] { "Two @Arial32", "body two|second line @24" }, deck[0]);
            Assert.Equal(new[] { "Ten @Arial32", "body ten @24" }, deck[1]);
            Assert.Equal(new[] { "media", "picture" }, deck.Skip(2).Select(s => s.Last()).OrderBy(s => s));

            // The deck opens as a presentation: LibreOffice prints one page a slide.
            Assert.Equal(4, Tools.PdfPages(Tools.Soffice(output, "pdf")));
        }

        [Fact]
        public void LongTextShrinksTheBodyFontAndALongFirstLineIsNoTitle()
        {
            File.WriteAllLines(Path.Combine(slides, "slide1.txt"), new[] { "Title", "a", "b" });
            File.WriteAllLines(Path.Combine(slides, "slide2.txt"), new[] { "Title" }.Concat(Enumerable.Repeat("line", 11)).Concat(new[] { new string('x', 250) }));
            File.WriteAllLines(Path.Combine(slides, "slide3.txt"), new[] { "Title" }.Concat(Enumerable.Repeat("line", 19)));
            File.WriteAllLines(Path.Combine(slides, "slide4.txt"), new[] { new string('y', 81), "next" });
            // An empty file is a slide with no title and no body, and the run goes on.
            File.WriteAllText(Path.Combine(slides, "slide5.txt"), "");

            Tools.Main("pptxwriterdemo", slides, media, output);

            List<List<string>> deck = Read(output);
            // 13 lines and 2 for the 250 characters: 24 - (15 - 11) * 2 = 16; 20 lines give less than 14, so 14.
            Assert.Equal(new[] { "@24", "@16", "@14" }, deck.Take(3).Select(s => s[1].Substring(s[1].LastIndexOf('@'))));
            Assert.Equal(new[] { "", new string('y', 81) + "|next @24" }, deck[3]);
            Assert.Equal(new[] { "", "" }, deck[4]);
        }

        [Fact]
        public void AFailingMediaFileLeavesAnEmptySlideAndTheRestGoOn()
        {
            File.WriteAllText(Path.Combine(media, "a_broken.png"), "this is not a picture");
            Tools.Picture(Path.Combine(media, "b_photo.png"), 160, 90, Color.Blue);

            Tools.Main("pptxwriterdemo", slides, media, output);

            List<List<string>> deck = Read(output);
            Assert.Equal(2, deck.Count);
            Assert.Single(deck, s => s.Last() == "picture");
            Assert.Single(deck, s => s.SequenceEqual(new[] { "", "" }));
        }
    }
}
