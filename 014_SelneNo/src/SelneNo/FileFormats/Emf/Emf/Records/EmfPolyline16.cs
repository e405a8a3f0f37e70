using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records.Primitives;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF EMR_POLYLINE16 record.
    /// </summary>
    public sealed class EmfPolyline16 : EmfPolyShape
    {

        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfPolyline16(EmfRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfPolyline16() : base(EmfRecordType.EMR_POLYLINE16)
        {
        }
    }
}
