/// <summary>
/// Writes the vertex's identifier as an integer, zero when it has none, and routes strings to
/// WriteStringField.
/// </summary>
internal sealed class VertexIdEditor : Vertex2DObject
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	protected override void WriteExtraData()
	{
		WriteInteger(GetVertex().VertexId.GetValueOrDefault());
	}

	public override void WriteString(string value)
	{
		WriteStringField(value);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
