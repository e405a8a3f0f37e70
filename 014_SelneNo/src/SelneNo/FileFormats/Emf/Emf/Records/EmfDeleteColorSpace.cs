namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMR_DELETECOLORSPACE record
    /// This record deletes a logical color space, releasing the resources associated with it.
    /// </summary>
    [EmfRecordSignature("EMR_DELETECOLORSPACE")]
    public sealed class EmfDeleteColorSpace : EmfObjectManipulationRecordType
    {
        /// <summary>
        /// Refers to IhCS of an earlier EmfCreateColorSpace or EmfCreateColorSpaceW record.
        /// </summary>
        private int ihCS;

        public int IhCS
        {
            get => this.ihCS;

            set => this.ihCS = value;
        }
    }
}
