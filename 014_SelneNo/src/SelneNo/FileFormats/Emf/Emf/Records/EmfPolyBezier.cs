/*
 * EMF poly-Bézier record. Its points live in EmfPolyShape, and only the record type sets it apart.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyBezier : EmfPolyShape
    {
        public EmfPolyBezier(EmfRecord source) : base(source)
        {
        }

        public EmfPolyBezier() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIER)
        {
        }
    }
}
