namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Control Record Type
    /// </summary>
    public abstract class EmfPlusControlRecordType : EmfPlusRecord
    {
        /// <summary>
        /// Emf Plus Control Record Type
        /// </summary>
        /// <param name="source">EmfPlus Record</param>
        protected EmfPlusControlRecordType(EmfPlusRecord source)
            : base(source)
        {
        }
    }
}
