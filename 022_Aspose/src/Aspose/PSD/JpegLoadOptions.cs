/*
 * Load options that add JPEG entropy tables, histogram data and a compression color mode, none of
 * which the constructor sets.
 */
using Aspose.PSD.FileFormats.Jpeg;
namespace Aspose.PSD
{
    internal sealed class JpegLoadOptions : LoadOptions
    {
        private EntropyTable[] entropyTables;

        private HistogramData[] histograms;

        private JpegCompressionColorMode colorMode;

        public JpegLoadOptions()
        {
        }
    }
}
