namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Emf Plus Drawing Record Type
    /// </summary>
    public abstract class EmfPlusDrawingRecordType : EmfPlusRecord
    {
        // Emf Plus Drawing Record
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawingRecordType" /> class.
        /// </summary>
        /// <param name="source">EMF Plus Record</param>
        protected EmfPlusDrawingRecordType(EmfPlusRecord source)
            : base(source)
        {
        }
    }
}
