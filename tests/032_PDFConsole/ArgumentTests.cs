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
            string ini = _f.Out("token.ini");
            try
            {
                Assert.Equal(1, _f.Run("u9:0:nightly", "FILE2TXT", _f.Pdf, _f.Out("token"), ini));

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
            Assert.Equal(0, _f.Run("t", "file2nothing", _f.Pdf, _f.Out("nothing"), _f.Out("nothing.ini")));
            Assert.False(Directory.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TEMP", "temp" + System.Diagnostics.Process.GetCurrentProcess().Id)));
        }

        [Fact]
        public void AWaterTypeOutsideOneToThreeMeansNoWatermark()
        {
            Assert.Equal(1, _f.Run("t", "file2pdf", _f.Pdf, _f.Out("nowater"), _f.Out("nowater.ini"), "", "pdf", "", "7", _f.Red));

            Assert.Equal(0, Tools.Pixels(_f.Out("nowater/doc.pdf"), 1, ConsoleFixture.IsRed));
        }

        [Fact]
        public void AFailedTaskReturnsMinusOneAndSaysSoInTheIni()
        {
            string ini = _f.Out("failed.ini");

            Assert.Equal(-1, _f.Run("t", "file2word", _f.Out("missing.pdf"), _f.Out("failed"), ini));
            Assert.Equal("-1", ConsoleFixture.Ini(ini)["Result"]);
        }
    }
}
