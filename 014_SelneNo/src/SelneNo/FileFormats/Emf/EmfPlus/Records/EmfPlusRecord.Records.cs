namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Base type for records that define graphics objects.
    /// </summary>
    public abstract class EmfPlusObjectRecordType : EmfPlusRecord
    {
        #region Constructors

        /// <summary>
        /// Every subclass is built from a record that has already been parsed, copying its header.
        /// </summary>
        protected EmfPlusObjectRecordType(EmfPlusRecord source)
            : base(source)
        {
        }

        #endregion
    }

    /// <summary>
    /// Base type for records that set rendering properties.
    /// </summary>
    public abstract class EmfPlusPropertyRecordType : EmfPlusRecord
    {
        #region Constructors

        /// <summary>
        /// Property subclasses keep their single value in the shared header.
        /// </summary>
        protected EmfPlusPropertyRecordType(EmfPlusRecord source)
            : base(source)
        {
        }

        #endregion
    }

    /// <summary>
    /// Base type for records that save or restore the device context state.
    /// </summary>
    public abstract class EmfPlusStateRecordType : EmfPlusRecord
    {
        #region Constructors

        /// <summary>
        /// Subclasses carry the stack index that links a save to its restore.
        /// </summary>
        protected EmfPlusStateRecordType(EmfPlusRecord source)
            : base(source)
        {
        }

        #endregion
    }

    /// <summary>
    /// Base type for terminal server records.
    /// </summary>
    public abstract class EmfPlusTerminalServerRecordType : EmfPlusRecord
    {
        #region Constructors

        /// <summary>
        /// Most transform records in this model derive from this type, not from the transform base.
        /// </summary>
        protected EmfPlusTerminalServerRecordType(EmfPlusRecord source)
            : base(source)
        {
        }

        #endregion
    }

    /// <summary>
    /// Base type for transform records.
    /// </summary>
    public abstract class EmfPlusTransformRecordType : EmfPlusRecord
    {
        #region Constructors

        /// <summary>
        /// None of the world-transform records shown derive from this type.
        /// </summary>
        protected EmfPlusTransformRecordType(EmfPlusRecord source)
            : base(source)
        {
        }

        #endregion
    }
}
