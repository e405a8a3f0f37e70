using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using PDFConvert.Common;
using PDFConvert.Common.BllConvert;
using PDFConvert.Common.Converters;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using Xunit;

namespace EnterpriseApplications.Tests.PdfConverterApp
{
    /// <summary>
    /// The rules the jobs rest on: the tiles reach their converters, which files a tile takes, the
    /// page choice, split parts, and the error paths.
    /// </summary>
    [Collection("PDFConvert files")]
    public class ConvertRuleTests
    {
        private readonly PdfConvertFiles m_Files;

        public ConvertRuleTests(PdfConvertFiles files)
        {
            m_Files = files;
            SystemInfos.Singleton.ActionForNonmemberAchieve = convert => true;
        }

        [Fact]
        public void EveryTileOfTheMainWindowHasItsOwnConverterAndTakesFiles()
        {
            string winMain = Path.Combine(SourceFolder(), "..", "..", "011_PDFConvert", "src", "WinMain.xaml");
            string[] tags = Regex.Matches(File.ReadAllText(winMain), "Tag=\"(\\w+)\"")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

            // WinMain.Converter_Checked parses the tag; the file list asks the factory.
            List<AbstractConvert> converters = tags.Select(tag => ConvertFactory.CreateConvert((ConvertFormat)Enum.Parse(typeof(ConvertFormat), tag))).ToList();

            Assert.Equal(30, tags.Length);
            Assert.Equal(30, converters.Select(x => x.GetType()).Distinct().Count());
            Assert.All(tags, tag => Assert.DoesNotContain("()", converters[0].GetFileExt((ConvertFormat)Enum.Parse(typeof(ConvertFormat), tag))));
        }

        [Fact]
        public void ATileTakesItsFileTypesOnlyAndTheGuideFormatsTakeNone()
        {
            AbstractConvert convert = ConvertFactory.CreateConvert(ConvertFormat.PDF2Word);

            Assert.True(convert.CheckFileExt(".PDF", ConvertFormat.PDF2Word));
            Assert.False(convert.CheckFileExt(".docx", ConvertFormat.PDF2Word));
            Assert.True(convert.CheckFileExt(".pptx", ConvertFormat.ExcelToImage));
            Assert.False(convert.CheckFileExt(".docx", ConvertFormat.Common2Png));
            Assert.Equal("图片文件(*.jpg;*.jpeg;*.png;*.bmp;*.tif;*.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.tif;*.tiff", convert.GetFileExt(ConvertFormat.ImageToPDF));
        }

        [Theory]
        [InlineData("1-3,5", new[] { 1, 2, 3, 5 })]
        [InlineData("5-3", new[] { 5, 4, 3 })]
        [InlineData("1,3,5,", new[] { 1, 3, 5 })]
        [InlineData("2，1-2", new[] { 2, 1 })]
        public void APageRangeTextNamesItsPagesInOrderOnce(string range, int[] pages)
        {
            Assert.Equal(pages, FPageNum.GetPage(range));
        }

        [Theory]
        [InlineData("1-2-3")]
        [InlineData("a")]
        public void APageRangeThatDoesNotReadThrows(string range)
        {
            Assert.Throws<FormatException>(() => FPageNum.GetPage(range));
        }

        [Theory]
        [InlineData("全部", ConvertPattern.ZiDingYiMoShi, new[] { 1, 2, 3 })]
        [InlineData("3,0,2-9", ConvertPattern.ZiDingYiMoShi, new[] { 3, 2 })]
        [InlineData("1-", ConvertPattern.Customize, new[] { 1, 2, 3 })]
        [InlineData("2", ConvertPattern.Every, new[] { 1, 2, 3 })]
        public void ThePageChoiceKeepsThePagesOfTheDocument(string range, ConvertPattern pattern, int[] pages)
        {
            ItemInfomation item = new ItemInfomation { TotalPages = 3, PageRangeSave = range, Pattern = pattern };

            new PdfSplit().InitPageList(item, false);

            Assert.Equal(pages, item.Pagelist);
            Assert.Equal(pages.Length, item.MaxConvertPages);
        }

        [Fact]
        public void ThePageCountIsReadWhenItIsNotKnown()
        {
            ItemInfomation item = new ItemInfomation { SourceFilePath = m_Files.In("report.pdf"), PageRangeSave = "2-" + "5" };

            new PdfToWord().InitPageList(item, true);

            Assert.Equal(3, item.TotalPages);
            Assert.Equal(new[] { 2, 3 }, item.Pagelist);
        }

        [Theory]
        [InlineData("1,2-3", ConvertPattern.Customize, "1|2,3")]
        [InlineData("2", ConvertPattern.ByPageOut, "1,2|3")]
        [InlineData("全部", ConvertPattern.Appoint, "1,2,3")]
        public void SplittingMakesAPartARangeOrAPartEveryNPages(string range, ConvertPattern pattern, string parts)
        {
            ItemInfomation item = new ItemInfomation { TotalPages = 3, PageRangeSave = range, Pattern = pattern };
            new PdfSplit().InitPageList(item, false);

            Assert.Equal(parts, string.Join("|", PdfSplit.GetParts(item).Select(x => string.Join(",", x))));
        }

        [Fact]
        public void AFileThatDoesNotReadCountsAsAReadErrorWithItsReason()
        {
            File.WriteAllText(m_Files.In("broken.xlsx"), "not a workbook");
            ItemInfomation item = new ItemInfomation { SourceFilePath = m_Files.In("broken.xlsx") };

            Assert.Equal(-2, new ExcelToPdf().GetPageCount(item));
            Assert.NotNull(item.Error);
        }

        [Fact]
        public void AFailedConversionKeepsItsReasonAndMakesNoFile()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFFlag, "plain.pdf");
            string outDir = item.FileConvertPath;
            string msg = "";

            Assert.False(new PdfStamp().Convert(new[] { item }, ref msg));

            Assert.Equal(StatusType.Error, item.Status);
            Assert.Contains("水印", item.Error.Message);
            Assert.Empty(Directory.GetFiles(outDir));
        }

        [Fact]
        public void APdfWithoutPicturesGivesAnEmptyImageExtraction()
        {
            ItemInfomation item = m_Files.Item(ConvertFormat.PDFImgSave, "plain.pdf");
            string msg = "";

            Assert.True(item.Converter.Convert(new[] { item }, ref msg), msg);

            Assert.Equal(StatusType.Empty, item.Status);
        }

        private static string SourceFolder([CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(file);
        }
    }
}
