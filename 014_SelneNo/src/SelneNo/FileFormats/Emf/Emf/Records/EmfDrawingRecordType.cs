/*
 * Abstract grouping base for drawing records; subclasses build either from an existing EmfRecord
 * or from an EmfRecordType, and both are passed straight to EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfDrawingRecordType : EmfRecord
    {
        protected EmfDrawingRecordType(EmfRecord source) : base(source)
        {
        }

        protected EmfDrawingRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
