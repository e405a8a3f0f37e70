using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents set of metadata properties extracted from a PNG image.
    /// </summary>
    /// <seealso cref="CustomPackage" />
    [ComVisible(false)]
    public class PngPackage : CustomPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PngPackage"/> class.
        /// </summary>
        /// <param name="textChunks">Collection of text chunks extracted from PNG image.</param>
        internal PngPackage(PngTextChunk[] textChunks)
            : base(MetadataType.Png) => SetChunks(textChunks);

        /// <summary>
        /// Gets the collection of PNG text chunks.
        /// </summary>
        /// <value>Collection of PNG text chunks.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public PngTextChunk[] TextChunks => GetValue("TextChunks").ToArray<PngTextChunk>();
        /// <summary>
        /// The array is stored as given and read back through ToArray in TextChunks. This class
        /// does not override EnumerateProperties, unlike Jpeg2000Package.
        /// </summary>
        void SetChunks(PngTextChunk[] value) => SetValue("TextChunks", value);
    }
}
