using SelneNo;

namespace SelneNo.FileFormats.Svg
{
    /// <summary>
    /// Arguments for Fonts storing.
    /// </summary>
    public class FontStoringArgs
    {
        /// <summary>
        /// The source name and stream have only internal setters, so callers outside the assembly
        /// can read them but not replace them. The other members can be set publicly.
        /// </summary>
        string sourceFontFileName;
        /// <summary>
        /// Font source file name
        /// </summary>
        public string SourceFontFileName { get { return sourceFontFileName; } }
        internal void SetSourceFontFileName(string value)
        {
            sourceFontFileName = value;
        }
        /// <summary>
        /// Font source stream
        /// </summary>
        System.IO.Stream sourceFontStream;
        /// <summary>
        /// Gets the font source stream.
        /// </summary>
        public System.IO.Stream SourceFontStream { get { return sourceFontStream; } }
        /// <summary>
        /// Keeps the given stream reference as it is. The stream is not copied or rewound here.
        /// </summary>
        internal void SetSourceFontStream(System.IO.Stream value)
        {
            sourceFontStream = value;
        }
        /// <summary>
        /// Font destination stream
        /// </summary>
        System.IO.Stream destFontStream;
        /// <summary>
        /// Gets or sets the font destination stream.
        /// </summary>
        public System.IO.Stream DestFontStream { get { return destFontStream; } set { destFontStream = value; } }
        /// <summary>
        /// Gets or sets font file path
        /// </summary>
        string fontFileUri;
        /// <summary>
        /// Gets or sets font file path.
        /// </summary>
        public string FontFileUri { get { return fontFileUri; } set { fontFileUri = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether [dispose stream] e.i we want cash font data
        /// for reusing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [dispose stream]; otherwise, <c>false</c>.
        /// </value>
        bool disposeStream;
        /// <summary>
        /// The field has no initializer, so this reads false until a caller sets it.
        /// </summary>
        public bool DisposeStream { get { return disposeStream; } set { disposeStream = value; } }
        /// <summary>
        /// Gets or sets a value indicating font store type.
        /// </summary>
        /// <value>
        /// A value indicating font store type.
        /// </value>
        FontStoreType fontStoreType;
        /// <summary>
        /// Starts as default(FontStoreType) until a caller assigns a value.
        /// </summary>
        public FontStoreType FontStoreType { get { return fontStoreType; } set { fontStoreType = value; } }
    }
}
