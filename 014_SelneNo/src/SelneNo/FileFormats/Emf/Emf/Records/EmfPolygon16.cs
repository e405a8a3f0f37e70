using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records.Primitives;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF EMR_POLYGON16 record.
    /// </summary>
    public sealed class EmfPolygon16 : EmfPolyShape
    {

        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source SelneNo.EmfUtils record</param>
        public EmfPolygon16(EmfRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfPolygon16() : base(EmfRecordType.EMR_POLYGON16)
        {
        }
    }
}
