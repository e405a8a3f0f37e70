namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// The EMF records that set or change the world transform.
    /// </summary>
    public abstract class EmfTransformRecordType : EmfRecord
    {
        protected EmfTransformRecordType(EmfRecord source)
            : base(source)
        {
        }

        protected EmfTransformRecordType(EmfRecordType type)
            : base(type)
        {
        }
    }
}
