using System.IO;
using EnterpriseApplications.Tests.Shared;
using PubMethod;
using Xunit;

namespace EnterpriseApplications.Tests.PDFConsoleJobs
{
    // How Main and ConvertMain read the command line, and the codes they return.
    [Collection("PDFConsole")]
    public class ArgumentTests
    {
        private readonly ConsoleFixture _f;

        public ArgumentTests(ConsoleFixture f)
        {
            _f = f;
        }

        [Fact]
        public void TheTokenSetsRegionAndTaskNameAndTheTaskIsReadInAnyCase()
        {
            string ini = _f.In("token.ini");
            try
            {
                Assert.Equal(1, _f.Run("u9:0:nightly", "FILE2TXT", _f.Pdf, _f.In("token"), ini));

                Assert.False(GlobsytaFenble.bIsOverseas);
                Assert.Equal("nightly", ConsoleFixture.Ini(ini)["TaskName"]);
            }
            finally
            {
                GlobsytaFenble.bIsOverseas = true;
                GlobsytaFenble.strTaskName = string.Empty;
            }
        }

        [Fact]
        public void NothingMatchedReturnsZero()
        {
            Assert.Equal(0, _f.Run());
            Assert.Equal(0, _f.Run("nosuch", "x"));
            Assert.Equal(0, _f.Run("t", "file2nothing", _f.Pdf, _f.In("nothing"), _f.In("nothing.ini")));
            Assert.False(Directory.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TEMP", "temp" + System.Diagnostics.Process.GetCurrentProcess().Id)));
        }

        [Fact]
        public void ImgAddWatermarkWithoutThePositionReturnsMinusOne()
        {
            Assert.Equal(-1, _f.Run("imgaddwatermark", _f.Photo, _f.In("nopos.png"), "1", "PHOTO"));
        }

        [Fact]
        public void AWaterTypeOutsideOneToThreeMeansNoWatermark()
        {
            Assert.Equal(1, _f.Run("t", "file2pdf", _f.Pdf, _f.In("nowater"), _f.In("nowater.ini"), "", "pdf", "", "7", _f.Red));

            Assert.Equal(0, Tools.Pixels(_f.In("nowater/doc.pdf"), 1, ConsoleFixture.IsRed));
        }

        [Fact]
        public void AFailedTaskReturnsMinusOneAndSaysSoInTheIni()
        {
            string ini = _f.In("failed.ini");

            Assert.Equal(-1, _f.Run("t", "file2word", _f.In("missing.pdf"), _f.In("failed"), ini));
            Assert.Equal("-1", ConsoleFixture.Ini(ini)["Result"]);
        }
    }
}
