namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the transformation of the world space
    /// to the identity matrix.
    /// </summary>
    public sealed class EmfPlusResetWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Carries no operands, since the identity matrix needs none.
        /// </summary>
        public EmfPlusResetWorldTransform(EmfPlusRecord source)
            : base(source)
        {
        }
    }
}
