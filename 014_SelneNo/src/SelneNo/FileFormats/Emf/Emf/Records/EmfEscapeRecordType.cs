namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Wmf.Consts;

    /// <summary>
    /// Base class for all EMF Escape records;
    /// </summary>
    public abstract class EmfEscapeRecordType : EmfRecord
    {
        /// <summary>
        /// Escape code shared with the WMF escape values; subclasses add the payload.
        /// </summary>
        private WmfMetafileEscapes iEscape;

        public WmfMetafileEscapes IEscape
        {
            get => this.iEscape;

            set => this.iEscape = value;
        }
    }
}
