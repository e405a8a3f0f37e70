using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies a range of character positions within a string.
    /// </summary>
    public sealed class EmfPlusCharacterRange : EmfPlusStructureObjectType
    {
        /// <summary>
        /// Gets or sets the beginning of the character range.
        /// </summary>
        public int First { get; set; }

        /// <summary>
        /// Gets or sets the number of character positions in the character range.
        /// </summary>
        public int Length { get; set; }
    }
}
