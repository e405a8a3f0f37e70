/*
 * Sealed path-bracket record with no fields, whose only constructor fixes its type to
 * EMR_CLOSEFIGURE.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfCloseFigure : EmfPathBracketRecordType
    {
        public EmfCloseFigure() : base(EmfRecordType.EMR_CLOSEFIGURE)
        {
        }
    }
}
