/// <summary>
/// Wraps a base record and carries a RecordBody read state through accessors.
/// </summary>
internal sealed class ReaderWrapper2 : RecordBase4
{
	private RecordBody readState;

	internal ReaderWrapper2(RecordBase4 record)
		: base(record)
	{
	}

	internal RecordBody GetReadState()
	{
		return readState;
	}

	internal void SetReadState(RecordBody value)
	{
		readState = value;
	}
}
