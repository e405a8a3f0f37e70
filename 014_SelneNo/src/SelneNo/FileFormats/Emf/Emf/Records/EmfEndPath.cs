/*
 * Path-bracket record with no fields; its only constructor fixes the type to EMR_ENDPATH.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfEndPath : EmfPathBracketRecordType
    {
        public EmfEndPath() : base(EmfRecordType.EMR_ENDPATH)
        {
        }
    }
}
