/*
 * Record carrying one object handle that derives directly from EmfRecord; it can be made new as
 * EMR_DELETEOBJECT or from an existing record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfDeleteObject : EmfRecord
    {
		private int objectHandle;

		public EmfDeleteObject(EmfRecord record) : base(record)
		{
		}

		public EmfDeleteObject() : base(EmfRecordType.EMR_DELETEOBJECT)
		{
		}

		public int ObjectHandle
		{
			get
			{
				return this.objectHandle;
			}
			set
			{
				this.objectHandle = value;
			}
		}
	}
}
