/*
 * 16-bit poly-Bézier-to record that shares EmfPolyShape's Point array. It imports Consts, so the
 * record type name needs no qualification.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfPolyBezierTo16 : EmfPolyShape
    {
        public EmfPolyBezierTo16(EmfRecord record) : base(record)
        {
        }

        public EmfPolyBezierTo16() : base(EmfRecordType.EMR_POLYBEZIERTO16)
        {
        }
    }
}
