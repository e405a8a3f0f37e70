/*
 * Holds an EMF modify-world-transform record; only the mode is stored, with no matrix field. An
 * instance can wrap an existing record or be created empty with EMR_MODIFYWORLDTRANSFORM as its
 * type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfModifyWorldTransform : EmfTransformRecordType
    {
        private EmfModifyWorldTransformMode modifyWorldTransformMode;

        public EmfModifyWorldTransform(EmfRecord source) : base(source)
        {
        }

        public EmfModifyWorldTransform() : base(EmfRecordType.EMR_MODIFYWORLDTRANSFORM)
        {
        }

        public EmfModifyWorldTransformMode ModifyWorldTransformMode
        {
            get { return this.modifyWorldTransformMode; }
            set { this.modifyWorldTransformMode = value; }
        }
    }
}
