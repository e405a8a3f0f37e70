using System.Linq;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record sets the graphics state to the state that is described by an entry in the graphics state stack, without removing the entry from the stack.
    /// </summary>
    public sealed class EmfPlusRestore : EmfPlusStateRecordType
    {
        /// <summary>
        /// Plain storage; the value is not checked against the depth of any state stack.
        /// </summary>
        private int stackIndex;

        /// <summary>
        /// Gets or sets the index of the entry after which the stack is unwound.
        /// </summary>
        public int StackIndex { get => this.stackIndex; set => this.stackIndex = value; }
    }
}
