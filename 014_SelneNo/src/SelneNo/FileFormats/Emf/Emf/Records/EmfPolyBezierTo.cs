/*
 * Poly-Bézier-to record. Only the record type passed to the base sets it apart from EmfPolyBezier.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyBezierTo : EmfPolyShape
    {
        public EmfPolyBezierTo(EmfRecord source) : base(source)
        {
        }

        public EmfPolyBezierTo() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIERTO)
        {
        }
    }
}
