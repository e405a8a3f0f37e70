/*
 * Abstract base for escape records that stores a WmfMetafileEscapes value. It has only a
 * constructor from an existing EmfRecord, so every escape record is built from a record that has
 * already been read.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Wmf.Consts;

    public abstract class EmfEscapeRecordType : EmfRecord
    {
        private WmfMetafileEscapes escape;

        protected EmfEscapeRecordType(EmfRecord source) : base(source)
        {
        }

        public WmfMetafileEscapes IEscape
        {
            get
            {
                return this.escape;
            }
            set
            {
                this.escape = value;
            }
        }
    }
}
