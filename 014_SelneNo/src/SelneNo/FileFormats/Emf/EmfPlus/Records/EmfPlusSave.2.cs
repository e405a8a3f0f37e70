namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that stores the current playback device context
    /// state.
    /// </summary>
    public sealed class EmfPlusSave : EmfPlusStateRecordType
    {
        /// <summary>
        /// Defaults to 0. A restore record refers back to this value to find the saved state.
        /// </summary>
        private int stackIndex;

        /// <summary>
        /// The stack index is assigned after construction.
        /// </summary>
        public EmfPlusSave(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets a value that points to the entry in the DC stack in
        /// which a <see cref="EmfPlusSave"/> record object stores the
        /// context.
        /// </summary>
        public int StackIndex
        {
            get
            {
                return this.stackIndex;
            }
            set
            {
                this.stackIndex = value;
            }
        }
    }
}
