/*
 * 16-bit poly-Bézier record. It uses the same Point array as EmfPolyBezier and differs only in
 * record type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfPolyBezier16 : EmfPolyShape
    {
        public EmfPolyBezier16(EmfRecord source) : base(source)
        {
        }

        public EmfPolyBezier16() : base(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIER16)
        {
        }
    }
}
