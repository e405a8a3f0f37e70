using ZenviNor;

namespace ZenviNor.ImageOptions.SvgOptionsParameters
{
    /// <summary>The FontStoringArgs contain the informatioan about saved font</summary>
    public class FontStoringArgs
    {
        private string sourceFontFileName;
        private System.IO.Stream sourceFontStream;
        private System.IO.Stream destFontStream;
        private string fontFileUri;
        private bool disposeStream;
        /// <summary>
        /// Until assigned, this holds the FontStoreType value numbered zero.
        /// </summary>
        private FontStoreType fontStoreType;

        /// <summary>File Path from which the font is beeing taken</summary>
        public string SourceFontFileName => sourceFontFileName;

        /// <summary>
        /// The internal setters keep the source name and stream read-only outside the library. A
        /// receiver can set only DestFontStream, FontFileUri, DisposeStream and FontStoreType.
        /// </summary>
        internal void SetSourceFontFileName(string value) => sourceFontFileName = value;

        /// <summary>File Stream from which the font is beeing taken</summary>
        public System.IO.Stream SourceFontStream => sourceFontStream;

        internal void SetSourceFontStream(System.IO.Stream value) => sourceFontStream = value;

        /// <summary>The FontStream, to which the data is saved</summary>
        public System.IO.Stream DestFontStream
        {
            // This is null until assigned, and the setter does no check.
            get => destFontStream;
            set => destFontStream = value;
        }

        /// <summary>The string which contains the relative on "absolute" path to the font resource, which is equal to file name relative to provided callback path</summary>
        public string FontFileUri
        {
            get => fontFileUri;
            set => fontFileUri = value;
        }

        /// <summary>If this flag is true, destination stream will be disposed. Default value is false.</summary>
        public bool DisposeStream
        {
            // This is false unless set, and the summary ties disposal of the destination stream to
            // a true value.
            get => disposeStream;
            set => disposeStream = value;
        }

        /// <summary>Font store mode -  source font stream or filename is to be used.</summary>
        public FontStoreType FontStoreType
        {
            get => fontStoreType;
            set => fontStoreType = value;
        }

    }
}
