/*
 * Holds the handle of the object-table entry that a delete-object record removes.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// EMR_DELETEOBJECT record
    [EmfRecordSignature("EMR_DELETEOBJECT")]
    public sealed class EmfDeleteObject : EmfRecord
    {
        private int objectHandle;

        public int ObjectHandle
        {
            get => this.objectHandle;

            set => this.objectHandle = value;
        }
    }
}
