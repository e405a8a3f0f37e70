/*
 * Abstract base for control records; its two constructors pass either an existing EmfRecord or an
 * EmfRecordType to EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfControlRecordType : EmfRecord
    {
        public EmfControlRecordType(EmfRecord source) : base(source)
        {
        }

        public EmfControlRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
