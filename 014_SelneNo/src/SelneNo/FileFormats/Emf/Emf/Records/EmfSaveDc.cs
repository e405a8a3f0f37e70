using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF SaveDC record
    /// </summary>
    public sealed class EmfSaveDc : EmfStateRecordType
    {
        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfSaveDc(EmfRecord source) : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfSaveDc() : base(EmfRecordType.EMR_SAVEDC)
        {
        }
    }
}
