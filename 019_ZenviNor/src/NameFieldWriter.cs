/// <summary>
/// Close brackets the base close between list preparation and a context sync. Strings go to
/// AddStringValue, and OnUpdate runs before base initialization.
/// </summary>
internal sealed class NameFieldWriter : PolygonMeshEntry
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
