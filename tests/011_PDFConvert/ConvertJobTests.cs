using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EnterpriseApplications.Tests.Shared;
using PDFConvert.Common;
using PDFConvert.Common.Converters;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using Xunit;

namespace EnterpriseApplications.Tests.PdfConverterApp
{
    /// <summary>
    /// The converter jobs as the program runs them once the user presses Start: the file list's
    /// converter (ConvertFactory) converts each item the channel queues (Convert(item)), or the whole
    /// checked set for the joined jobs (Convert(items)); the non-member check is the channel's answer.
    /// </summary>
    [Collection("PDFConvert files")]
    public class ConvertJobTests
    {
        private readonly PdfConvertFiles m_Files;

        public ConvertJobTests(PdfConvertFiles files)
        {
            m_Files = files;
            SystemInfos.Singleton.ActionForNonmemberAchieve = convert => true;
        }

        private static string Convert(ItemInfomation item)
        {
            string msg = "";
            Assert.True(item.Converter.Convert(item, ref msg), msg);
            Assert.Null(item.Error);
            return item.FileConvertPath;
        }

        private static string Convert(params ItemInfomation[] items)
        {
            string msg = "";
            Assert.True(items[0].Converter.Convert(items, ref msg), msg);
            Assert.All(items, x => Assert.Null(x.Error));
            return items[0].FileConvertPath;
        }

        [Theory]
        [InlineData(ConvertFormat.PDF2Word, "report.pdf", "Quarterly")]
        [InlineData(ConvertFormat.PDF2Excel, "report.pdf", "Quarterly")]
        [InlineData(ConvertFormat.WordToPPT2007, "report.docx", "Quarterly")]
        [InlineData(ConvertFormat.ExportOtherToTxt, "report.pptx", "Quarterly")]
        [InlineData(ConvertFormat.Word2Html, "report.docx", "Quarterly")]
        [InlineData(ConvertFormat.ExcelToPDF, "book.xlsx", "North")]
        public void ATileConvertsTheFileIntoItsOutputFolder(ConvertFormat tile, string file, string text)
        {
            ItemInfomation item = m_Files.Item(tile, file);
            string outDir = item.FileConvertPath;

            string output = Convert(item);

            Assert.Equal(outDir + Path.GetFileNameWithoutExtension(file) + item.Converter.GetOutputExt(), output);
            Assert.Contains(text, PdfConvertFiles.Text(output));
        }

        [Fact]
        public void PdfToImagesMakesOnePictureAPageInAFolderOfTheFile()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDF2Image, "report.pdf");

            string folder = Convert(item);

            Assert.Equal(new[] { "report_1.png", "report_2.png", "report_3.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(x => x));
        }

        [Fact]
        public void APageRangeConvertsOnlyThosePages()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFFile, "report.pdf");
            item.PageRangeSave = "2-3";

            string output = Convert(item);

            Assert.Equal(2, Tools.PdfPages(output));
            Assert.DoesNotContain("Quarterly", Tools.PdfText(output));
            Assert.Contains("Third chapter", Tools.PdfText(output));
        }

        [Fact]
        public void EncryptingPutsTheChosenPasswordOnEveryFile()
        {
            ItemInfomation first = m_Files.Item(ConvertFormat.PDFSecurity, "report.pdf");
            ItemInfomation second = m_Files.Item(ConvertFormat.PDFSecurity, "plain.pdf");
            second.Converter = first.Converter;
            first.OwnPassword = second.OwnPassword = "k3y";

            Convert(first, second);

            Assert.Equal(-1, Tools.PdfPages(first.FileConvertPath));
            Assert.Equal(3, Tools.PdfPages(first.FileConvertPath, "k3y"));
            Assert.Equal(2, Tools.PdfPages(second.FileConvertPath, "k3y"));
        }

        [Fact]
        public void AnEncryptedFileAsksForItsPasswordAndDecryptsWithIt()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFDecode, "secret.pdf");
            Assert.Equal(-1, item.TotalPages);

            // WinPassword: a wrong password keeps the dialog open, the right one reads the pages.
            item.Password = "wrong";
            Assert.Equal(-1, item.Converter.GetPageCount(item));
            item.Password = "secret";
            item.TotalPages = item.Converter.GetPageCount(item);
            string output = Convert(item);

            Assert.Equal(3, item.TotalPages);
            Assert.Equal(3, Tools.PdfPages(output));
            Assert.Contains("Quarterly", Tools.PdfText(output));
        }

        [Fact]
        public void AWatermarkGoesOnTheChosenPagesOfEveryFile()
        {
            ItemInfomation first = m_Files.Item(ConvertFormat.PDFFlag, "plain.pdf");
            ItemInfomation second = m_Files.Item(ConvertFormat.PDFFlag, "report.pdf");
            second.PageRangeSave = "2";
            // DlgPdfStampViewModel.AddStamp: the settings become one converter for every file.
            PdfStamp stamp = new PdfStamp { Flip = WatermarkSettingsFlip.Horizontal, Location = WatermarkSettingsLocation.RightBottom, Zoom = 1.5f, Transparency = 0.5f, RotateAngle = 45, TextStampValue = "DRAFT" };
            first.Converter = second.Converter = stamp;

            Convert(first, second);

            Assert.Equal(new[] { 0, 1, 1 }, Tools.PdfImages(first.FileConvertPath));
            Assert.Equal(new[] { 0, 1, 1, 0 }, Tools.PdfImages(second.FileConvertPath));
            Assert.EndsWith("report_watermark.pdf", second.FileConvertPath);
        }

        [Fact]
        public async Task TheWatermarkPreviewRendersTheStampedFirstPage()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFFlag, "plain.pdf").Copy();
            PdfStamp stamp = new PdfStamp { TextStampValue = "DRAFT", Transparency = 1 };
            item.TotalPages = 1;
            stamp.InitPageList(item, true);
            stamp.AddStampWithItemInfomation(item);
            item.SourceFilePath = item.FileConvertPath;

            string image = await stamp.GetAllImageAsync(item, Path.Combine(m_Files.NewOut(), "preview"), PicFormat.JPEG, 30);

            Assert.True(File.Exists(image), image);
            Assert.Equal(".jpg", Path.GetExtension(image));
        }

        [Fact]
        public void SplittingEveryTwoPagesMakesAPartForEachTwoPages()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFCut, "report.pdf");
            item.Pattern = ConvertPattern.Every;
            item.PageRangeSave = "2";

            string first = Convert(item);

            Assert.EndsWith("report_1.pdf", first);
            Assert.Equal(2, Tools.PdfPages(first));
            Assert.Equal(1, Tools.PdfPages(Path.Combine(Path.GetDirectoryName(first), "report_2.pdf")));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(first), "report_3.pdf")));
        }

        [Fact]
        public void MergingPdfsJoinsTheChosenPagesOfEachInListOrder()
        {
            ItemInfomation first = m_Files.Item(ConvertFormat.PDFMerge, "plain.pdf");
            ItemInfomation second = m_Files.Item(ConvertFormat.PDFMerge, "report.pdf");
            second.Converter = first.Converter;
            second.PageRangeSave = "3";

            string output = Convert(first, second);

            Assert.Equal(output, second.FileConvertPath);
            Assert.EndsWith("plain_merge.pdf", output);
            Assert.Equal(3, Tools.PdfPages(output));
            string text = Tools.PdfText(output);
            Assert.True(text.IndexOf("More notes") < text.IndexOf("Third chapter"), text);
        }

        [Fact]
        public void MergingPicturesMakesAPageOfEach()
        {
            ItemInfomation first = m_Files.Item(ConvertFormat.ImageToPDF, "pic.png");
            ItemInfomation second = m_Files.Item(ConvertFormat.ImageToPDF, "pic.jpg");
            second.Converter = first.Converter;

            string output = Convert(first, second);

            Assert.Equal(new[] { 0, 1, 1 }, Tools.PdfImages(output));
        }

        [Fact]
        public void ExtractingImagesSavesThePicturesOfTheChosenPages()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFImgSave, "report.pdf");
            item.PageRangeSave = "1";

            string folder = Convert(new[] { item });

            Assert.Equal(new[] { "P1_1.jpg" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }

        [Fact]
        public void TheOutputFolderMayHoldTheSourceWhichStaysAsItWas()
        {
            // A source already in the program's folder keeps that folder as its output folder.
            string dir = m_Files.NewOut();
            File.Copy(m_Files.In("report.pdf"), dir + "report.pdf");
            long size = new FileInfo(dir + "report.pdf").Length;
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFSizeReduction, "report.pdf");
            item.SourceFilePath = dir + "report.pdf";
            item.FileConvertPath = dir;

            string output = Convert(item);

            Assert.Equal(dir + "report_compress.pdf", output);
            Assert.Equal(size, new FileInfo(dir + "report.pdf").Length);
            Assert.Equal(3, Tools.PdfPages(output));
        }

        [Fact]
        public void ANonmemberWhoDeclinesGetsNothingAndOneWhoAcceptsGetsTheStamp()
        {
            ItemInfomation declined = m_Files.Item(ConvertFormat.PDFCut, "plain.pdf");
            SystemInfos.Singleton.ActionForNonmemberAchieve = convert => false;
            Convert(declined);
            Assert.Equal(StatusType.Cancel, declined.Status);
            Assert.Empty(Directory.GetFiles(declined.FileConvertPath));

            // The channel's answer for PdfSplit: go on, with the non-member stamp.
            ItemInfomation stamped = m_Files.Item(ConvertFormat.PDFCut, "plain.pdf");
            SystemInfos.Singleton.ActionForNonmemberAchieve = convert =>
            {
                convert.IsNeedToAddStamp = true;
                return true;
            };
            string output = Convert(stamped);
            Assert.Equal(new[] { 0, 1, 1 }, Tools.PdfImages(output));
        }
    }
}
