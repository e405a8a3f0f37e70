/*
 * Close prepares the data list before the base close and syncs context state after it, and
 * OnInitialize runs OnUpdate before the base initialization.
 */
using ZenviNor.CoreExceptions;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class TextEditorControl : LargeRadialDimensionObject
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string s)
	{
		AddStringValue(s);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
