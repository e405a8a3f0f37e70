/*
 * EMF poly-polygon record. Its point sets are stored in the inherited APoints, and only its record
 * type is its own.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyPolygon : EmfPolyPolyShape
    {
        public EmfPolyPolygon(EmfRecord source) : base(source)
        {
        }

        public EmfPolyPolygon() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYGON)
        {
        }
    }
}
