/*
 * Wraps a stream and registers a factory under the key "Matroska" that builds the Matroska package
 * from it. The file type is derived from that package: the MIME type depends on the content type
 * of its tracks and on the EBML header DocType.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents Matroska root package.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaRootPackage : RootMetadataPackage
    {
        #region .ctor
        internal MatroskaRootPackage(Stream stream) : base(stream)
        {
            AddPropertyFactory("Matroska", LoadMatroskaPackage, true);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets Matroska package.
        /// </summary>
        public MatroskaPackage MatroskaPackage { get { return GetValue("Matroska").ToClass<MatroskaPackage>(); } }
        #endregion

        #region Methods
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Matroska, GetMimeType(), GetFileExtension());
        }

        private MatroskaPackage LoadMatroskaPackage()
        {
            // The loader reads from the content stream and is given the value of GetIsLoaded.
            return new MatroskaPackageLoader(GetContentStream()).LoadPackage(GetIsLoaded());
        }

        private string GetMimeType()
        {
            switch (MatroskaPackage.ContentType)
            {
                case MatroskaContentType.Video: return IsWebM() ? "video/webm" : "video/x-matroska";
                // 3D video never consults IsWebM, so WebM files with stereo tracks also get this
                // type.
                case MatroskaContentType.Video3D: return "video/x-matroska-3d";
                // Audio and Undefined both land here, so a file with no tracks gets an audio MIME
                // type.
                default: return IsWebM() ? "audio/webm" : "audio/x-matroska";
            }
        }

        private bool IsWebM()
        {
            // The comparison ignores case: a DocType of "WebM" on a file with video tracks yields
            // "video/webm".
            return string.Equals(MatroskaPackage.EbmlHeader.DocType, "webm", StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
