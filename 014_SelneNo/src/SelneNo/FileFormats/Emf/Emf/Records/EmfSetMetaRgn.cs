namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF SetMetaRgn record
    /// </summary>
    public sealed class EmfSetMetaRgn : EmfClippingRecordType
    {

        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfSetMetaRgn(EmfRecord source) : base(source)
        {
        }
    }
}
