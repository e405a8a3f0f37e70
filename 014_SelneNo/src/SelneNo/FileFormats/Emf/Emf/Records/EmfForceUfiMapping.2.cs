namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    /// <summary>
    /// State record carrying a universal font id; it can only be built from an existing record.
    /// </summary>
    public sealed class EmfForceUfiMapping : EmfStateRecordType
    {
        private EmfUniversalFontId ufi;

        public EmfForceUfiMapping(EmfRecord source) : base(source)
        {
        }

        public EmfUniversalFontId Ufi
        {
            get { return this.ufi; }
            set { this.ufi = value; }
        }
    }
}
