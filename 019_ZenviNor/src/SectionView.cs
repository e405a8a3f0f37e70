/// <summary>
/// VBA project object whose Close initializes the data list before the base close and syncs context
/// state afterward; OnInitialize updates before the base runs.
/// </summary>
internal sealed class SectionView : VbaProjectObject
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string path)
	{
		AddStringValue(path);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
