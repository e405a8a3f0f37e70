/// <summary>
/// Wraps the base close between InitializeDataList and SyncContextState, routes strings to
/// AddStringValue, and runs OnUpdate before base initialization.
/// </summary>
internal sealed class PlotSettingsWriter2 : PostLoadInitializer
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
