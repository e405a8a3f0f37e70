using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records.Primitives;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF EMR_POLYLINETO16 record.
    /// </summary>
    public sealed class EmfPolylineTo16 : EmfPolyShape
    {

        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source SelneNo.EmfUtils record</param>
        public EmfPolylineTo16(EmfRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfPolylineTo16() : base(EmfRecordType.EMR_POLYLINETO16)
        {
        }
    }
}
