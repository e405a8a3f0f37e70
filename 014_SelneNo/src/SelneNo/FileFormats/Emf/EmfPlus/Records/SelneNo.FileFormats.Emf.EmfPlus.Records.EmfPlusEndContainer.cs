namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
	/// <summary>
    /// Emf Plus End Container
    /// </summary>
    public sealed class EmfPlusEndContainer : EmfPlusStateRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private int _stackIndex;

        #endregion

        // Emf Plus End Container
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusEndContainer" /> class.
        /// </summary>
        public EmfPlusEndContainer(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the stack index.
        /// </summary>
        /// <value>The stack index.</value>
        public int StackIndex
        {
            get
            {
                // The stack index is not checked here. It should match an index from an earlier
                // begin container record.
                return _stackIndex;
            }
            set
            {
                _stackIndex = value;
            }
        }


        #endregion
    }
}
