namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF RealizePalette record
    /// </summary>
    public sealed class EmfRealizePalette : EmfStateRecordType
    {
        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfRealizePalette(EmfRecord source) : base(source)
        {
        }
    }
}
