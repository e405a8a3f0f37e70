namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that restores the device context to the state it
    /// was in when the playback device context was saved using a
    /// <see cref="EmfPlusSave"/> record object.
    /// </summary>
    public sealed class EmfPlusRestore : EmfPlusStateRecordType
    {
        /// <summary>
        /// Defaults to 0. Nothing here checks that the index matches any earlier save.
        /// </summary>
        private int stackIndex;

        /// <summary>
        /// The index starts at 0 and is filled in after construction.
        /// </summary>
        public EmfPlusRestore(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets a value that points to the entry in the DC stack that
        /// this <see cref="EmfPlusRestore"/> restores.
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
