/*
 * Sealed path-bracket record with no fields, whose only constructor fixes its type to
 * EMR_ABORTPATH.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfAbortPath : EmfPathBracketRecordType
    {
        public EmfAbortPath() : base(EmfRecordType.EMR_ABORTPATH)
        {
        }
    }
}
