/// <summary>
/// Writes the text's reference rectangle height as its column data and routes strings to
/// AddStringValue instead of the base writer.
/// </summary>
internal class HeightDimensionEditor : BackgroundFillWriter
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	protected override void WriteColumnInfo()
	{
		WriteDouble(mText.ReferenceRectangleHeight);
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
