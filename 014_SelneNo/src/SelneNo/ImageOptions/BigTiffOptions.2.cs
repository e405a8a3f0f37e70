using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents options of Big Tiff image handling. Implements the <see cref="SelneNo.ImageOptions.TiffOptions" />
    /// </summary>
    public sealed class BigTiffOptions : TiffOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelneNo.ImageOptions.BigTiffOptions"/> class.
        /// </summary>
        /// <param name="expectedFormat">Format of the expected.</param>
        public BigTiffOptions(TiffExpectedFormat expectedFormat)
            : base(expectedFormat)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelneNo.ImageOptions.BigTiffOptions"/> class.
        /// </summary>
        /// <param name="options">The options.</param>
        public BigTiffOptions(TiffOptions options)
            : base(options)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelneNo.ImageOptions.BigTiffOptions"/> class.
        /// </summary>
        /// <param name="tags">Tiff tags array.</param>
        public BigTiffOptions(TiffDataType[] tags)
            : base(tags)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SelneNo.ImageOptions.BigTiffOptions"/> class.
        /// </summary>
        /// <param name="expectedFormat">Format of the expected.</param>
        /// <param name="byteOrder">The byte order.</param>
        public BigTiffOptions(TiffExpectedFormat expectedFormat, TiffByteOrder byteOrder)
            : base(expectedFormat, byteOrder)
        {
        }
        
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// New Clone of our object.
        /// </returns>
        public override ImageOptionsBase Clone()
        {
            // Cloning goes through the TiffOptions copy constructor, so the copy stays a
            // BigTiffOptions rather than a plain TiffOptions. Anything added as a field here must
            // also be copied there, or clones will drop it.
            return new BigTiffOptions(this);
        }
    }
}
