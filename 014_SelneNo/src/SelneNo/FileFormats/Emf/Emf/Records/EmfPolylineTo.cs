using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records.Primitives;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF EMR_POLYLINETO record
    /// </summary>
    public sealed class EmfPolylineTo : EmfPolyShape
    {

        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source SelneNo.EmfUtils record</param>
        public EmfPolylineTo(EmfRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfPolylineTo() : base(EmfRecordType.EMR_POLYLINETO)
        {
        }
    }
}
