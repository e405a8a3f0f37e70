/*
 * Writes selected parts of an extended record according to option flags: the flag record when
 * INVALIDATE_NON_PAGE_INFO is set, then the data record when INVALIDATE_CAMERA_STATE is set.
 */
using System.IO;

sealed class CompositeWriter2 : RecordWriterBase
{
	private readonly WriteOptions options;

	internal CompositeWriter2(WriteOptions options)
	{
		this.options = options;
	}

	internal override void WriteSelected(Record3 record, BinaryWriter writer)
	{
		// The cast throws InvalidCastException for any other record type.
		ExtendedRecord2 extended = (ExtendedRecord2)record;
		if ((this.options & WriteOptions.INVALIDATE_NON_PAGE_INFO) > 0)
		{
			new FirstFlagWriter().Write(extended.GetFlagRecord(), writer);
		}

		if ((this.options & WriteOptions.INVALIDATE_CAMERA_STATE) > 0)
		{
			new DataBlockWriter().Write(extended.GetDataRecord(), writer);
		}
	}
}
