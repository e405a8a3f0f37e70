/*
 * Skips seven bytes from the current position, then passes the next Int32 plus 16 to SetOffset.
 */
using System.IO;

internal sealed class SeekingRecordHandler : RecordHandler
{
	public SeekingRecordHandler()
	{
	}

	public override void ReadRecord(StreamFilterState state)
	{
		state.GetStream().Seek(7L, SeekOrigin.Current);
		SetOffset(state.GetReader().ReadInt32() + 16);
	}
}
