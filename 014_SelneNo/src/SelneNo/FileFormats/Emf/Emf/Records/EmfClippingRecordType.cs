/*
 * Abstract grouping base for clipping records; subclasses build either from an existing EmfRecord
 * or from an EmfRecordType, and both are passed straight to EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfClippingRecordType : EmfRecord
    {
        protected EmfClippingRecordType(EmfRecord source) : base(source)
        {
        }

        protected EmfClippingRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
