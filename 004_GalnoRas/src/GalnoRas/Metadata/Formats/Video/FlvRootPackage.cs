using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public partial class FlvRootPackage : RootMetadataPackage, IXmp
    {
        /// <summary>
        /// The preview store is built over GetContentStream(), whereas the TELRARA and AVI packages
        /// pass the raw stream.
        /// </summary>
        internal FlvRootPackage(System.IO.Stream stream)
            : base(stream)
        {
            GetPreviewData().Add(new XmpPacketStore(GetContentStream()));
            AddPropertyFactory("Xmp", ReadXmpPackage, false);
            AddPropertyFactory("FlvHeader", ReadFlvHeader, true);
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Flv, "video/x-flv", GetFileExtension());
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
        public FlvHeader Header
        {
            get { return GetValue("FlvHeader").ToClass<FlvHeader>(); }
        }

        /// <summary>
        /// The header is parsed by TextEncodingBase.Read over the content stream. The "FlvHeader"
        /// key must match the Header getter.
        /// </summary>
        private FlvHeader ReadFlvHeader()
        {
            var flvStream = new TextEncodingBase(GetContentStream());
            return flvStream.Read();
        }
    }
}
