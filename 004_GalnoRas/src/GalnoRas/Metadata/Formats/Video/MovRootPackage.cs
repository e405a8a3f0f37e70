using GalnoRas.Metadata.Common;
using System.IO;
using GalnoRas.Metadata.Standards.Xmp;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents root package of Mov file.
    /// </summary>
    [ComVisible(false)]
    public partial class MovRootPackage : RootMetadataPackage, IXmp
    {
        internal MovRootPackage(Stream stream)
            : base(stream)
        {
            // Both preview readers are built over the same content stream taken from the base
            // package, so the base constructor must have prepared it before this point.
            this.GetPreviewData().Register(new MovXmpHandler(this.GetContentStream()));
            this.GetPreviewData().Register(new MovAtomReader(this.GetContentStream()));

            // The properties below look these factories up by the same "Xmp" and "Mov" keys, so
            // the strings must stay in step.
            this.AddPropertyFactory("Xmp", CreateXmpPackage, false);
            this.AddPropertyFactory("Mov", CreateMovPackage, false);
        }

        /// <summary>
        /// Gets mov package if exists, <c>null</c> otherwise.
        /// </summary>
        public MovPackage MovPackage
        {
            get { return GetValue("Mov").ToClass<MovPackage>(); }
        }

        /// <summary>
        /// Gets xmp package if exists, <c>null</c> otherwise.
        /// </summary>
        public XmpPacketWrapper XmpPackage
        {
            get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
        }
        
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Mov, "video/quicktime", GetFileExtension());
        }
    }
}
