using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF SetWorldTransform record
    /// </summary>
    public sealed class EmfSetWorldTransform : EmfTransformRecordType
    {

        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfSetWorldTransform(EmfRecord source) : base(source)
        {
        }
        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfSetWorldTransform() : base(EmfRecordType.EMR_SETWORLDTRANSFORM)
        {
        }

    }
}
