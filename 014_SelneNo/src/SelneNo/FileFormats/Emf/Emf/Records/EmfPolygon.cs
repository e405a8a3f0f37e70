using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records.Primitives;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF Polygon record.
    /// </summary>
    public sealed class EmfPolygon : EmfPolyShape
    {
        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source SelneNo.EmfUtils record</param>
        public EmfPolygon(EmfRecord source) 
            : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfPolygon() : base(EmfRecordType.EMR_POLYGON)
        {
        }
    }
}
