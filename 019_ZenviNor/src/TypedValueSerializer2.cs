/// <summary>
/// Serializes LayerReference nodes as a name property plus a point, and rebuilds them by reading
/// both back under the same resource keys. CreateEntry returns null when either value is missing.
/// It casts the point to Vector3D2 and passes it before the name to the LayerReference constructor.
/// </summary>
internal sealed class TypedValueSerializer2 : TiffTagWriter2
{
    protected override string GetElementName()
    {
        return ResourceStrings2.GetString(-923389918);
    }

    public override bool CanHandle(NodeBase5 node)
    {
        return node is LayerReference;
    }

    protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
    {
        var layer = node as LayerReference;

        context.GetLayerRenderer().WriteProperty(ResourceStrings2.GetString(-923398813), layer.GetLayerName());
        context.GetLayerRenderer().WritePoint(ResourceStrings2.GetString(-923776018), layer.GetVisibility());
    }

    protected override NodeBase5 CreateEntry(ScopedValueReader reader)
    {
        string name;
        if (!reader.TryGetString(ResourceStrings2.GetString(-923398813), out name))
        {
            return null;
        }

        Offset2D visibility;
        if (!reader.TryGetPoint(ResourceStrings2.GetString(-923776018), out visibility))
        {
            return null;
        }

        return new LayerReference((Vector3D2) visibility, name);
    }
}
