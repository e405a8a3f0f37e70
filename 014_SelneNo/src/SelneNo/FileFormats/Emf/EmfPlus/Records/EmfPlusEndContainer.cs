using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record marks the end of the graphics state stack (container) for which the container ID appears in the container stack entries.
    /// </summary>
    public sealed class EmfPlusEndContainer : EmfPlusStateRecordType
    {
        /// <summary>
        /// No range check here, so any stack index read from the record is kept as is, including
        /// negative values.
        /// </summary>
        private int stackIndex;

        /// <summary>
        /// Gets or sets the index of the entry after which the stack is unwound.
        /// </summary>
        public int StackIndex { get => this.stackIndex; set => this.stackIndex = value; }
    }
}
