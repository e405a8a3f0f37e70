/*
 * Root metadata package for AVI streams. The constructor adds a header reader and a stream reader
 * over the raw stream to the preview data. It then registers factories under "Xmp", "AviHeader"
 * and "RiffInfo", which the XmpPackage, Header and RiffInfoPackage getters read back by the same
 * keys.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Riff;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public partial class AviRootPackage : RootMetadataPackage, IXmp
    {
        internal AviRootPackage(System.IO.Stream stream)
            : base(stream)
        {
            GetPreviewData().Add(new AviHeaderReader(stream));
            GetPreviewData().Add(new AviStreamReader(stream));
            AddPropertyFactory("Xmp", ReadXmpPackage, false);
            AddPropertyFactory("AviHeader", ReadAviPackage, false);
            // Of the three registrations, only "RiffInfo" passes true as the last argument.
            AddPropertyFactory("RiffInfo", ReadRiffInfoPackage, true);
        }

        /// <summary>
        /// Gets the XMP package.
        /// </summary>
        public XmpPacketWrapper XmpPackage
        {
            get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        public AviHeader Header
        {
            get { return GetValue("AviHeader").ToClass<AviHeader>(); }
        }

        /// <summary>
        /// Gets the RIFF information package.
        /// </summary>
        public RiffInfoPackage RiffInfoPackage
        {
            get { return GetValue("RiffInfo").ToClass<RiffInfoPackage>(); }
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            // Reports the AVI format with MIME type "video/avi" and the extension taken from
            // GetFileExtension().
            return new FileTypePackage(FileFormat.Avi, "video/avi", GetFileExtension());
        }

        /// <summary>
        /// Searches GetContentStream() for the RIFF INFO package, unlike the preview readers, which
        /// take the raw constructor stream.
        /// </summary>
        private RiffInfoPackage ReadRiffInfoPackage()
        {
            var aviStream = new RiffInfoReader3(GetContentStream());
            return aviStream.FindRiffInfoPackage();
        }
    }
}
