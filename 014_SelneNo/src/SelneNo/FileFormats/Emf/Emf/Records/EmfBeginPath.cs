/*
 * Sealed path-bracket record with no fields, whose only constructor fixes its type to
 * EMR_BEGINPATH.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfBeginPath : EmfPathBracketRecordType
    {
        public EmfBeginPath() : base(EmfRecordType.EMR_BEGINPATH)
        {
        }
    }
}
