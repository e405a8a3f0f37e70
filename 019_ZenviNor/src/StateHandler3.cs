/// <summary>
/// When preparing to write, it calls ReadCount, then writes a single zero Int64 through reader.
/// </summary>
internal sealed class StateHandler3 : UcsTableRecord
{
	protected override void OnPrepareWrite()
	{
		ReadCount();
	}

	protected override void OnWriteFields()
	{
		reader.WriteInt64(0L);
	}
}
