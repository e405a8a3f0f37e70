/// <summary>
/// Dimension writer that keeps written strings as values
/// </summary>
internal sealed class RecordWriter : LinearDimensionWriter
{
	public override void Close()
	{
		// The data list must exist before the base closes, and the context is synced only after
		// closing.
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
		// Runs the update before the base initialization.
		OnUpdate();
		base.OnInitialize();
	}
}
