using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record saves the information that is needed by the current EMF+ graphics context on the graphics state stack.
    /// </summary>
    public sealed class EmfPlusSave : EmfPlusStateRecordType
    {
        /// <summary>
        /// Plain storage with no range check.
        /// </summary>
        private int stackIndex;

        /// <summary>
        /// Gets or sets the index of the entry after which the stack is unwound.
        /// </summary>
        public int StackIndex { get => this.stackIndex; set => this.stackIndex = value; }
    }
}
