using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PubMethod;
using Xunit;

namespace EnterpriseApplications.Tests.PubMethod
{
    // The rules the PDFConsole jobs rest on: the token and page-range splitting, picture formats, the INI writer.
    public class PubMethodRulesTests
    {
        [Theory]
        [InlineData("u1:0:job", "u1", "0", "job")]
        [InlineData("u1", "u1", "", "")]
        [InlineData("u1:1:a:b", "u1", "1", "a:b")]
        [InlineData(null, "", "", "")]
        public void AnalyzePageInfoSplitStrGivesThreeParts(string src, string first, string second, string third)
        {
            string a, b, c;
            pubMethod.AnalyzePageInfoSplitStr(src, ':', out a, out b, out c);

            Assert.Equal(new[] { first, second, third }, new[] { a, b, c });
        }

        [Theory]
        [InlineData("1,3-4", "1|3,4")]
        [InlineData("5-3;9", "5,4,3")]
        [InlineData("", "1|2|3|4|5")]
        [InlineData("0-2,6", "1,2")]
        public void PageGroupsFollowTheRange(string range, string expected)
        {
            List<List<int>> groups = PubOperate.OperateBase.GetPageGroups(range, 5);

            Assert.Equal(expected, string.Join("|", groups.Select(g => string.Join(",", g))));
        }

        [Fact]
        public void APageRangeThatIsNoNumberFails()
        {
            Assert.Throws<System.FormatException>(() => PubOperate.OperateBase.GetPageGroups("a-b", 5));
        }

        [Theory]
        [InlineData("PNG", "Png")]
        [InlineData(".tiff", "Tiff")]
        [InlineData("", "Jpeg")]
        [InlineData("webp", "Jpeg")]
        public void PicFormatFromTheExtension(string ext, string format)
        {
            Assert.Equal(format, pubMethod.picFormat(ext).ToString());
        }

        [Fact]
        public void TheIniWriterSetsAKeyInItsSectionOnly()
        {
            string ini = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(ini, new[] { "[Other]", "Result=keep", "[Result]", "Progress=5" });

                Assert.True(pubMethod.WritePrivateProfileString("Result", "Progress", "100", ini));
                Assert.True(pubMethod.WritePrivateProfileString("Result", "Result", "1", ini));

                Assert.Equal(new[] { "[Other]", "Result=keep", "[Result]", "Progress=100", "Result=1" }, File.ReadAllLines(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
