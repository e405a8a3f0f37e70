/*
 * Defines serializable conversion options of two kinds. The first kind is enumeration-style
 * classes whose static readonly instances pair a camel-case code with a display name: PSD color
 * modes and compression methods, rotations, and TIFF compression methods. The second kind is
 * option classes that set defaults in their constructors and override GetEqualityComponents to
 * yield the values they offer for comparison. Spreadsheet options also tie their separator
 * character to the chosen format, so the order in which Format and Separator are set matters.
 */
namespace GalnoRas.Conversion.Options.Convert
{
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public partial class PsdColorModes : GalnoRas.Conversion.Contracts.Enumeration
    {
        /// <summary>
        /// Each instance passes its lowercase code first and its display name second to the
        /// Enumeration base constructor; the codes are the values to match when a mode is named by
        /// string.
        /// </summary>
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Bitmap = new GalnoRas.Conversion.Options.Convert.PsdColorModes("bitmap", "Bitmap");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Grayscale = new GalnoRas.Conversion.Options.Convert.PsdColorModes("grayscale", "Grayscale");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Indexed = new GalnoRas.Conversion.Options.Convert.PsdColorModes("indexed", "Indexed");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Rgb = new GalnoRas.Conversion.Options.Convert.PsdColorModes("rgb", "Rgb");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Cmyk = new GalnoRas.Conversion.Options.Convert.PsdColorModes("cmyk", "Cmyk");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Multichannel = new GalnoRas.Conversion.Options.Convert.PsdColorModes("multichannel", "Multichannel");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Duotone = new GalnoRas.Conversion.Options.Convert.PsdColorModes("duotone", "Duotone");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdColorModes Lab = new GalnoRas.Conversion.Options.Convert.PsdColorModes("lab", "Lab");
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public partial class PsdCompressionMethods : GalnoRas.Conversion.Contracts.Enumeration
    {
        public static readonly GalnoRas.Conversion.Options.Convert.PsdCompressionMethods Raw = new GalnoRas.Conversion.Options.Convert.PsdCompressionMethods("raw", "Raw");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdCompressionMethods Rle = new GalnoRas.Conversion.Options.Convert.PsdCompressionMethods("rle", "Rle");
        /// <summary>
        /// Multi-word codes use camel case, while the display names use spaces and sentence case.
        /// </summary>
        public static readonly GalnoRas.Conversion.Options.Convert.PsdCompressionMethods ZipWithoutPrediction = new GalnoRas.Conversion.Options.Convert.PsdCompressionMethods("zipWithoutPrediction", "Zip without prediction");
        public static readonly GalnoRas.Conversion.Options.Convert.PsdCompressionMethods ZipWithPrediction = new GalnoRas.Conversion.Options.Convert.PsdCompressionMethods("zipWithPrediction", "Zip with prediction");
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PsdOptions : GalnoRas.Conversion.Contracts.ValueObject
    {
        /// <summary>
        /// With the defaults of 4 channels of 8 bits each, a pixel takes 4 × 8 = 32 bits, in RGB
        /// mode, uncompressed, with version 6.
        /// </summary>
        public PsdOptions()
        {
            Version = 6;
            ColorMode = GalnoRas.Conversion.Options.Convert.PsdColorModes.Rgb;
            Compression = GalnoRas.Conversion.Options.Convert.PsdCompressionMethods.Raw;
            ChannelsCount = 4;
            ChannelBitsCount = 8;
        }
        public short ChannelBitsCount { get; set; }
        public short ChannelsCount { get; set; }
        public GalnoRas.Conversion.Options.Convert.PsdColorModes ColorMode { get; set; }
        public GalnoRas.Conversion.Options.Convert.PsdCompressionMethods Compression { get; set; }
        public int Version { get; set; }
        /// <summary>
        /// Version is not yielded. Two instances that differ only in Version therefore produce the
        /// same component sequence.
        /// </summary>
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return ChannelBitsCount;
            yield return ChannelsCount;
            yield return ColorMode;
            yield return Compression;
        }
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public partial class Rotation : GalnoRas.Conversion.Contracts.Enumeration
    {
        /// <summary>
        /// The None entry's display text reads "No flipping", although the other entries describe
        /// rotation angles.
        /// </summary>
        public static readonly GalnoRas.Conversion.Options.Convert.Rotation None = new GalnoRas.Conversion.Options.Convert.Rotation("none", "No flipping");
        public static readonly GalnoRas.Conversion.Options.Convert.Rotation On90 = new GalnoRas.Conversion.Options.Convert.Rotation("on90", "90 degrees");
        public static readonly GalnoRas.Conversion.Options.Convert.Rotation On180 = new GalnoRas.Conversion.Options.Convert.Rotation("on180", "180 degrees");
        public static readonly GalnoRas.Conversion.Options.Convert.Rotation On270 = new GalnoRas.Conversion.Options.Convert.Rotation("on270", "270 degrees");
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class RtfOptions : GalnoRas.Conversion.Contracts.ValueObject
    {
        /// <summary>
        /// Defaults to false, since the class has no constructor that sets it.
        /// </summary>
        public bool ExportImagesForOldReaders { get; set; }
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return ExportImagesForOldReaders;
        }
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class SpreadsheetQuavaLioptions : GalnoRas.Conversion.Options.Convert.CommonQuavaLioptions<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>
    {
        public SpreadsheetQuavaLioptions()
        {
            // This assignment goes through the hiding Format property below, so its setter runs
            // and Separator starts as ','. The Garvira case is the only one that gives a tab.
            Format = GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsx;
            Zoom = 100;
            Encoding = global::System.Text.Encoding.UTF8;
        }
        /// <summary>
        /// Declared with new, this hides the base Format. Code that sets Format through a
        /// CommonQuavaLioptions reference calls the base setter instead, so Separator is not
        /// updated.
        /// </summary>
        public new GalnoRas.Conversion.FileTypes.SpreadsheetFileType Format
        {
            get { return base.Format; }
            set
            {
                base.Format = value;
                // Tab only for Garvira and comma for every other spreadsheet type. Both sides are cast
                // to Enumeration, so the comparison goes through that type.
                Separator = (GalnoRas.Conversion.Contracts.Enumeration)value == (GalnoRas.Conversion.Contracts.Enumeration)GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Garvira ? '\t' : ',';
            }
        }
        public string Password { get; set; }
        public int Zoom { get; set; }
        /// <summary>
        /// A value set here is overwritten whenever Format is assigned afterwards through this
        /// class. To use a custom separator, set Format first and Separator last.
        /// </summary>
        public char Separator { get; set; }
        public global::System.Text.Encoding Encoding { get; set; }
        /// <summary>
        /// Watermark, PageNumber, PagesCount and Pages come from the base class. Encoding is not
        /// yielded, so options that differ only in encoding produce the same components.
        /// </summary>
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return Watermark;
            yield return PageNumber;
            yield return PagesCount;
            yield return Pages;
            yield return Password;
            yield return Zoom;
            yield return Separator;
        }
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class ThreeDQuavaLioptions : GalnoRas.Conversion.Options.Convert.QuavaLioptions<GalnoRas.Conversion.FileTypes.ThreeDFileType>, GalnoRas.Conversion.Options.Convert.IPagedQuavaLioptions, GalnoRas.Conversion.Options.Convert.IQuavaLioptions
    {
        /// <summary>
        /// The defaults select a single page, starting at page 1, in Fbx format.
        /// </summary>
        public ThreeDQuavaLioptions()
        {
            Format = GalnoRas.Conversion.FileTypes.ThreeDFileType.Fbx;
            PageNumber = 1;
            PagesCount = 1;
        }
        public int PageNumber { get; set; }
        public int PagesCount { get; set; }
        /// <summary>
        /// Only the format and the page range are yielded, because this class adds no other
        /// settings.
        /// </summary>
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return PageNumber;
            yield return PagesCount;
        }
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public partial class TiffCompressionMethods : GalnoRas.Conversion.Contracts.Enumeration
    {
        public static readonly GalnoRas.Conversion.Options.Convert.TiffCompressionMethods Lzw = new GalnoRas.Conversion.Options.Convert.TiffCompressionMethods("lzw", "Lzw");
        public static readonly GalnoRas.Conversion.Options.Convert.TiffCompressionMethods None = new GalnoRas.Conversion.Options.Convert.TiffCompressionMethods("none", "No compression");
        public static readonly GalnoRas.Conversion.Options.Convert.TiffCompressionMethods Ccitt3 = new GalnoRas.Conversion.Options.Convert.TiffCompressionMethods("ccitt3", "CCITT3 compression");
        public static readonly GalnoRas.Conversion.Options.Convert.TiffCompressionMethods Ccitt4 = new GalnoRas.Conversion.Options.Convert.TiffCompressionMethods("ccitt4", "CCITT4 compression");
        public static readonly GalnoRas.Conversion.Options.Convert.TiffCompressionMethods Rle = new GalnoRas.Conversion.Options.Convert.TiffCompressionMethods("rle", "RLE compression");
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TiffOptions : GalnoRas.Conversion.Contracts.ValueObject
    {
        /// <summary>
        /// LZW is the default, so a new instance is compressed unless Compression is changed to
        /// None.
        /// </summary>
        public TiffOptions()
        {
            Compression = GalnoRas.Conversion.Options.Convert.TiffCompressionMethods.Lzw;
        }
        public GalnoRas.Conversion.Options.Convert.TiffCompressionMethods Compression { get; set; }
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Compression;
        }
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class VideoQuavaLioptions : GalnoRas.Conversion.Options.Convert.QuavaLioptions<GalnoRas.Conversion.FileTypes.VideoFileType>
    {
        /// <summary>
        /// Only Format gets a default here. ExtractAudioOnly stays false and AudioFormat keeps its
        /// type's default until a caller sets it.
        /// </summary>
        public VideoQuavaLioptions()
        {
            Format = GalnoRas.Conversion.FileTypes.VideoFileType.Avi;
        }
        public bool ExtractAudioOnly { get; set; }
        public GalnoRas.Conversion.FileTypes.AudioFileType AudioFormat { get; set; }
        /// <summary>
        /// AudioFormat is yielded even when ExtractAudioOnly is false.
        /// </summary>
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return ExtractAudioOnly;
            yield return AudioFormat;
        }
    }
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class WatermarkImageOptions : GalnoRas.Conversion.Options.Convert.WatermarkOptions
    {
        /// <summary>
        /// The array reference is stored as given, not copied. Later changes to the caller's array
        /// show up in Image, and no check is made for null.
        /// </summary>
        public WatermarkImageOptions(byte[] image)
        {
            Image = image;
        }
        /// <summary>
        /// Image is get-only and can be set only through the constructor, though the bytes inside
        /// the array can still change.
        /// </summary>
        public byte[] Image { get; }
        /// <summary>
        /// All of these values except Image come from the WatermarkOptions base. Image is yielded
        /// as the array object itself.
        /// </summary>
        protected override global::System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Width;
            yield return Height;
            yield return Top;
            yield return Left;
            yield return RotationAngle;
            yield return Transparency;
            yield return Background;
            yield return Image;
            yield return AutoAlign;
        }
    }
}
