/*
 * Poly-polyline record that uses the same inherited Point[][] storage as EmfPolyPolygon. It
 * differs only in the record type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyPolyline : EmfPolyPolyShape
    {
        public EmfPolyPolyline(EmfRecord source) : base(source)
        {
        }

        public EmfPolyPolyline() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYLINE)
        {
        }
    }
}
