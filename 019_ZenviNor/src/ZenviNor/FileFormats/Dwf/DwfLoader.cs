/*
 * Detects and loads DWF images through the image loader interface. Both methods rewind the shared
 * stream and let DwfParser.TryLoad decide, and Load then hands the same stream to the parser that
 * TryLoad returned.
 */
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor.CadExceptions;
using ZenviNor.Common;

// ReSharper disable once CheckNamespace
namespace ZenviNor.FileFormats.Dwf
{
    [ComVisible(false)]
    public class DwfLoader : IImageLoader
    {
        public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
        {
            // Rewinds so the check starts at the first byte, wherever the stream was left.
            streamContainer.SeekBegin();
            if (DwfParser.TryLoad(streamContainer.Stream, out DwfParser loader))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
        {
            streamContainer.SeekBegin();
            var canLoad = DwfParser.TryLoad(streamContainer.Stream, out DwfParser loader);
            if (canLoad && loader != null)
            {
                return loader.Load(streamContainer.Stream);
            }

            // Reached when parsing fails or yields no parser, and reported as a damaged file.
            throw new ImageLoadException(CommonLocalization.General_FileDamaged);
        }
    }
}
