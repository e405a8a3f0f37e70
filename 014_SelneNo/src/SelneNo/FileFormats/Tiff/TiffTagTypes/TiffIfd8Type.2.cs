namespace SelneNo.FileFormats.Tiff.TiffTagTypes
{
    using Enums;

    /// <summary>
    ///     Represents TIFF file IFD8 field type
    /// </summary>
    public class TiffIfd8Type : TiffLong8Type
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TiffIfd8Type" /> class.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        public TiffIfd8Type(ushort tagId)
            : base(tagId)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TiffIfd8Type" /> class.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        public TiffIfd8Type(TiffTags tagId)
            : base((ushort)tagId)
        {
        }

        /// <summary>
        ///     Gets tag data type.
        /// </summary>
        /// <value>
        ///     The type of the tag.
        /// </value>
        public override TiffDataTypes TagType
        {
            get
            {
                // Only the reported data type differs from the Long8 base; reading, writing,
                // element size and values are all inherited, so offsets stay unsigned 64-bit
                // numbers.
                return TiffDataTypes.IFD8;
            }
        }
    }
}
