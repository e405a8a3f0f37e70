/*
 * Passes the TIFF options, width, height and load options straight to TiffLoaderBase and adds
 * nothing else.
 */
using Aspose.PSD.ImageOptions;

namespace Aspose.PSD
{
    internal sealed class TiffPartialLoader : TiffLoaderBase
    {
        public TiffPartialLoader(TiffOptions options, int width, int height, LoadOptions loadOptions) : base(options, width, height, loadOptions)
        {
        }
    }
}
