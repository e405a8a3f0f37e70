/*
 * Reads GIF header and frame information and exposes an optional XMP package. The constructor
 * reads the header from the content stream once and keeps it in gixReader for the file type
 * package. It then sets XMP support from the version string that header returns, falling back to
 * false if the check throws. Pages are counted from the frame blocks of the image held by the
 * shared loader, and previews are drawn from that same image.
 */
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Standards.Xmp;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Provides methods for reading and writing GIF file format.
    /// </summary>
    [ComVisible(false)]
    public partial class GifRootPackage : ImageRootPackage, IXmp
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly StyleRecord gixReader;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isXmpSupported;

        internal GifRootPackage(Stream stream)
            : base(stream)
        {
            // The header is read outside the try block, so a header that cannot be read makes
            // construction itself throw rather than a later property access.
            GifImageReader reader = new GifImageReader(GetContentStream());
            gixReader = reader.ReadHeader();

            try
            {
                GifVersionChecker gis = new GifVersionChecker(gixReader.FamilyName());
                SetXmpSupport(gis.IsSupportedVersion());
            }
            catch
            {
                SetXmpSupport(false);
            }

            // The XMP reader is registered and the "Xmp" factory is added whatever IsXmpSupported
            // holds; within this class the flag is only reported and gates nothing.
            GetPreviewData().Register((IXmpHolder)new XmpMetadataReader(GetContentStream()));
            AddPropertyFactory("Xmp", CreateXmpPackage, false);
        }

        #region Properties

        /// <summary>
        /// Gets the file format type package.
        /// </summary>
        public new GifImageTypePackage FileType
        {
            // Hides the base FileType and reads the same "FileType" key, converting the value to
            // GifImageTypePackage, the type GetFileTypePackage below builds.
            get { return GetValue(nameof(FileType)).ToClass<GifImageTypePackage>(); }
        }

        /// <summary>
        /// Gets the XMP package of the file.
        /// </summary>
        /// <remarks>The default implementation extracts the XMP from the application extension block.</remarks>
        /// <value>The package contains non-native and standard XMP properties. See PDF example: http://wwwimages.adobe.com/content/dam/Adobe/en/devnet/xmp/pdfs/XMP-in-GIF.pdf </value>
        public XmpPacketWrapper XmpPackage
        {
            get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
        }

        /// <summary>
        /// Indicates whether the Extensible Metadata Platform (XMP) is supported.
        /// </summary>
        public bool IsXmpSupported
        {
            get
            {
                return isXmpSupported;
            }
        }

        #endregion

        #region Private members

        private void SetXmpSupport(bool isSupported)
        {
            isXmpSupported = isSupported;
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            // The version string comes from the header's FamilyName, and the size from its Weight
            // and Width values, each cast to int.
            GifImageTypePackage package = new GifImageTypePackage(
                gixReader.FamilyName(),
                GetFileExtension(),
                new Size((int)gixReader.Weight(), (int)gixReader.Width()));
            return package;
        }

        internal override ReadOnlyList<PageInfo> GetPages()
        {
            ReadOnlyList<PageInfo> pageInfos = new ReadOnlyList<PageInfo>();
            // Page numbers start at 1 and advance only on frame blocks. Blocks [extension, frame,
            // comment, frame] yield pages 1 and 2; a GIF with no frame blocks yields an empty
            // list.
            int index = 1;
            
            foreach (IGifBlock block in ((GifImage)GetImageLoader().GetImage()).Blocks)
            {
                GifFrameBlock frame = block as GifFrameBlock;
                if (frame != null)
                {
                    pageInfos.AddItem(new PageInfo(frame.Width, frame.Height, index));
                    ++index;
                }
            }
            return pageInfos;
        }

        internal override PreviewGenerator4 GeneratePreview(PreviewOptions previewOptions)
        {
            return new GifFramePreview(previewOptions, (GifImage)GetImageLoader().GetImage());
        }

        #endregion
    }
}
