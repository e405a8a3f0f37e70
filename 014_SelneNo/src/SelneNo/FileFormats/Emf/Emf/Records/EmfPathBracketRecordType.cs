/*
 * Abstract base for EMF path-bracket records, with no data of its own. Subclasses build from
 * either an existing record or a record type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public abstract class EmfPathBracketRecordType : EmfRecord
    {
        protected EmfPathBracketRecordType(EmfRecord source) : base(source)
        {
        }
        protected EmfPathBracketRecordType(EmfRecordType type) : base(type)
        {
        }
    }
}
