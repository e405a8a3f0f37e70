/*
 * Skips a record by moving the stream GetFlags5 bytes from its current position when that value is
 * nonzero, and always reports success.
 */
using System.IO;

internal sealed class OffsetSeeker : SizedRecordWriter3
{
	protected override bool WriteRecord(RecordBase3 treeNode, BinaryWriter streamContainer)
	{
		if (treeNode.GetFlags5() != 0)
		{
			streamContainer.BaseStream.Seek(treeNode.GetFlags5(), SeekOrigin.Current);
		}
		return true;
	}
}
