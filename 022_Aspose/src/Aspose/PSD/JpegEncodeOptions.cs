/*
 * Holds JPEG encoding settings as private fields. Defaults are full sampling, quality 95, the sRGB
 * profile, a transparent white background, 8 bits per sample, and new modifier and unit
 * collections. Every other field starts at its type default, so the booleans start false.
 */
namespace Aspose.PSD
{
    internal sealed class JpegEncodeOptions
    {
        private EncodingMode encodingMode;

        private ChannelCompression channelCompression;

        private int firstSetting;

        private int secondSetting;

        private int thirdSetting;

        private SourceImageInfo sourceImage;

        private bool isEnabled;

        private AntialiasMode antialiasMode;

        private bool jsq = false;

        private bool isOptimized;

        private IDataValidator validator;

        private SamplingMode samplingMode = SamplingMode.Full;

        private int quality = 95;

        private ModifierList modifiers = new ModifierList();

        private UnitCollection units = new UnitCollection();

        private ColorProfileKind colorProfile = ColorProfileKind.Srgb;

        private ArgbColor backgroundColor = ArgbColor.TransparentWhite;

        private uint bitsPerSample = 8u;

        public JpegEncodeOptions()
        {
        }
    }
}
