/*
 * Abstract base for EMF object-creation records. Subclasses either wrap an existing record or
 * start from a record type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfObjectCreationRecordType : EmfRecord
    {
        protected EmfObjectCreationRecordType(EmfRecord source) : base(source)
        {
        }
        protected EmfObjectCreationRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
