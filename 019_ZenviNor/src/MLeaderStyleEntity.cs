/// <summary>
/// Adds steps around the base close and initialize calls, and sends written strings to
/// AddStringValue.
/// </summary>
internal class MLeaderStyleEntity : MLeaderStyleRecord
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string value)
	{
		AddStringValue(value);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
