using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Riff;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents Wav format metadata root package.
    /// </summary>
    [ComVisible(false)]
    public partial class WavRootPackage : RootMetadataPackage, IXmp
    {
        /// <summary>
        /// WavFileParser is registered as the XMP holder for preview. Wav and RiffInfo are
        /// registered with true, and Xmp with false.
        /// </summary>
        internal WavRootPackage(Stream stream) : base(stream)
        {
            GetPreviewData().AddReader((IXmpHolder)new WavFileParser(GetContentStream()));
            AddPropertyFactory("Wav", () => { return ParseWav(); }, true);
            AddPropertyFactory("Xmp", () => { return ParseXmp(); }, false);
            AddPropertyFactory("RiffInfo", () => { return ParseRiffInfo(); }, true);
        }

        /// <summary>
        /// Gets the XMP package.
        /// </summary>
        /// <value>The XMP package.</value>
        public XmpPacketWrapper XmpPackage
        {
            get
            {
                return GetValue("Xmp").ToClass<XmpPacketWrapper>();
            }
        }

        /// <summary>
        /// Gets the Wav package of the current file.
        /// </summary>
        /// <value>
        /// Wav package.
        /// </value>
        public WavPackage WavPackage
        {
            get
            {
                return GetValue("Wav").ToClass<WavPackage>();
            }
        }

        /// <summary>
        /// Gets the Riff package of the current file.
        /// </summary>
        /// <value>
        /// Riff package.
        /// </value>
        public RiffInfoPackage RiffInfoPackage
        {
            get
            {
                return GetValue("RiffInfo").ToClass<RiffInfoPackage>();
            }
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            // The MIME type is fixed to audio/x-wav, while the extension comes from the file.
            return new FileTypePackage(Common.FileFormat.Wav, "audio/x-wav", GetFileExtension());
        }

        /// <summary>
        /// Each call builds a new reader over the shared content stream.
        /// </summary>
        private WavPackage ParseWav()
        {
            WavFormatReader reader = new WavFormatReader(GetContentStream());
            return reader.ReadWavPackage();
        }

        /// <summary>
        /// A new RiffInfoReader is created on every call, reading from the same content stream.
        /// </summary>
        private RiffInfoPackage ParseRiffInfo()
        {
            return new RiffInfoReader(GetContentStream()).ParseRiffInfo();
        }
    }
}
