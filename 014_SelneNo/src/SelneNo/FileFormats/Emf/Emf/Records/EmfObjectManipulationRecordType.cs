/*
 * Abstract base for object-manipulation records. Subclasses can only wrap an existing record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public abstract class EmfObjectManipulationRecordType : EmfRecord
    {
        protected EmfObjectManipulationRecordType(EmfRecord source) : base(source)
        {
        }
    }
}
