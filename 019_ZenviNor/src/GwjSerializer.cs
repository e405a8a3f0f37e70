/// <summary>
/// Serializes PathGeometry3 nodes by their closed flag alone, writing and reading it under the same
/// resource-table key.
/// </summary>
internal sealed class GwjSerializer : TiffTagWriter2
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetTypeName()
	{
		return ResourceStrings2.GetString(-922774903);
	}
	public override bool CanHandle(NodeBase5 node)
	{
		return node is PathGeometry3;
	}
	protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
	{
		PathGeometry3 emfRgb;
		PathGeometry3 g = node as PathGeometry3;
		emfRgb = g;
		context.GetLayerRenderer().SetBool(ResourceStrings2.GetString(-923395197), emfRgb.IsClosed());
	}
	protected override NodeBase5 CreateEntry(ScopedValueReader reader)
	{
		var geometry = new PathGeometry3();
		bool closed;
		// When the key is absent, the new geometry keeps its default closed state rather than
		// failing.
		if (reader.TryGetBool(ResourceStrings2.GetString(-923395197), out closed))
		{
			geometry.SetClosed(closed);
		}
		return geometry;
	}
}
