using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents international text chunk of PNG image.
    /// </summary>
    /// <seealso cref="PngCompressedTextChunk" />
    [ComVisible(false)]
    public class PngInternationalTextChunk : PngCompressedTextChunk
    {
        /// <summary>
        /// Gets a value indicating whether the text is compressed.
        /// </summary>
        /// <value><c>true</c> if the text is compressed; otherwise, <c>false</c>.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public bool IsCompressed => GetValue("IsCompressed").ToStruct<bool>(false);
        /// <summary>
        /// When the flag was never stored, IsCompressed reads as the fallback false, so the chunk
        /// reports as uncompressed.
        /// </summary>
        internal void StoreIsCompressed(bool value) => SetValue("IsCompressed", value);

        /// <summary>
        /// Gets the language tag.
        /// </summary>
        /// <value>Language tag.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public string Language => GetValue("Language").ToClass<string>();
        /// <summary>
        /// This class adds no descriptors for IsCompressed, Language or TranslatedKeyword, unlike
        /// CompressionMethod in the base class.
        /// </summary>
        internal void StoreLanguage(string value) => SetValue("Language", value);

        /// <summary>
        /// Gets the translated keyword.
        /// </summary>
        /// <value>Translated keyword.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public string TranslatedKeyword => GetValue("TranslatedKeyword").ToClass<string>();
        internal void StoreTranslatedKeyword(string value) => SetValue("TranslatedKeyword", value);
    }
}
