/*
 * 16-bit poly-polygon record that shares the Point[][] storage of EmfPolyPolygon. Only the record
 * type differs.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyPolygon16 : EmfPolyPolyShape
    {
        public EmfPolyPolygon16(EmfRecord source) : base(source)
        {
        }

        public EmfPolyPolygon16() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYGON16)
        {
        }
    }
}
