/// <summary>
/// Serializes VisitableNode2 entries, and only those, as CanHandle shows. WriteValue writes each of
/// the node's three optional members under its own key and skips any member that is null.
/// CreateEntry reads the same three keys back with the matching typed Try readers and sets only the
/// members it finds. A value written under one key therefore comes back through that same key, and
/// an absent key leaves its member unset. The cast in WriteValue relies on CanHandle having
/// accepted the node first.
/// </summary>
internal sealed class NodeSerializer2 : TiffTagWriter2
{
	protected override string GetTypeName()
	{
		return ResourceStrings2.GetString(-922776004);
	}

	public override bool CanHandle(NodeBase5 a)
	{
		NodeBase5 node = a;
		return node is VisitableNode2;
	}

	protected override void WriteValue(NodeBase5 a, StreamRenderContext b)
	{
		VisitableNode2 node = a as VisitableNode2;
		if (node.GetCurrent() != null)
		{
			b.GetLayerRenderer().WriteTransform(ResourceStrings2.GetString(-923394829), node.GetCurrent());
		}
		if (node.GetNestedEntity() != null)
		{
			b.GetLayerRenderer().WriteNode(ResourceStrings2.GetString(-923395526), node.GetNestedEntity());
		}
		if (node.GetValue() != null)
		{
			b.GetLayerRenderer().WriteNode(ResourceStrings2.GetString(-923689178), node.GetValue());
		}
	}

	protected override NodeBase5 CreateEntry(ScopedValueReader a)
	{
		VisitableNode2 node = new VisitableNode2();
		if (a.TryGetTransform(ResourceStrings2.GetString(-923394829), out var value))
		{
			node.SetCurrent(value);
		}
		if (a.TryGetObject(ResourceStrings2.GetString(-923395526), out var value2))
		{
			node.SetNestedEntity(value2);
		}
		if (a.TryGetBorder(ResourceStrings2.GetString(-923689178), out var value3))
		{
			node.SetValue(value3);
		}
		return node;
	}
}
