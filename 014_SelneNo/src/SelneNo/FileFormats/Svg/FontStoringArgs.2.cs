using System.IO;

namespace SelneNo.FileFormats.Svg
{
    /// <summary>
    /// Font stroing arguments
    /// Using for getting from user font encoding and selecting font source
    /// </summary>
    public class FontStoringArgs
    {
        #region [auto-property: Fields]
        /// <summary>
        /// Gets a source font file name, if used
        /// </summary>
        public string SourceFontFileName { get; private set; }

        /// <summary>
        /// Internal, so only the library fills in the source; callers can only read it.
        /// </summary>
        internal void SetSourceFontFileName(string fileName)
        {
            this.SourceFontFileName = fileName;
        }

        /// <summary>
        /// Gets a source font stream (defauls behavior)
        /// </summary>
        public Stream SourceFontStream { get; private set; }

        /// <summary>
        /// The library sets this source stream; nothing in this class opens or disposes it.
        /// </summary>
        internal void SetSourceFontStream(Stream stream)
        {
            this.SourceFontStream = stream;
        }

        /// <summary>
        /// Gets or sets a dest font stream
        /// Using for selection of dest place to store new font.
        /// </summary>
        public Stream DestFontStream { get; set; }

        /// <summary>
        /// Gets or sets a font file Uri
        /// Used if the font will be stored not in the svg file
        /// </summary>
        public string FontFileUri { get; set; }

        /// <summary>
        /// Gets or sets a flag which indicates the should SelneNo close the DestFontStream after writing it
        /// </summary>
        public bool DisposeStream { get; set; }

        /// <summary>
        /// Gets or sets a font store type
        /// </summary>
        public FontStoreType FontStoreType { get; set; }
        #endregion
    }
}
