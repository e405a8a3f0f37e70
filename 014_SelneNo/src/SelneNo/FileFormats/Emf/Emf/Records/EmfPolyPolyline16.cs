/*
 * 16-bit poly-polyline record that shares the inherited Point[][] storage. It differs from
 * EmfPolyPolyline only in record type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyPolyline16 : EmfPolyPolyShape
    {
        public EmfPolyPolyline16(EmfRecord source) : base(source)
        {
        }

        public EmfPolyPolyline16() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYLINE16)
        {
        }
    }
}
