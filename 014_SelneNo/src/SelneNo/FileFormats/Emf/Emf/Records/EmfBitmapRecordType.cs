/*
 * Abstract grouping base for bitmap records; subclasses build either from an existing EmfRecord or
 * from an EmfRecordType, and both are passed straight to EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfBitmapRecordType : EmfRecord
    {
        protected EmfBitmapRecordType(EmfRecord source) : base(source)
        {
        }

        protected EmfBitmapRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
