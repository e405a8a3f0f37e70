/// <summary>
/// Reads and writes ScaledItem2 elements under a resource-named element name. CanHandle accepts
/// ScaledItem2 items that are not VisitableObject. WriteAttributes writes the enabled flag and the
/// scale under two resource-named keys, and no children are written. ReadExtras sets each value
/// only when its key is present and parses, leaving the other value unchanged. CreateTarget
/// supplies a new ScaledItem2 for reading into.
/// </summary>
internal class ShapePropertyHandler : ElementWriterBase
{
    protected override string GetElementName()
    {
        return ResourceStrings2.GetString(-922771706);
    }

    public override bool CanHandle(NodeBase5 item)
    {
        return !(item is VisitableObject) && item is ScaledItem2;
    }

    protected override void WriteAttributes(ShapeElement item, StreamRenderContext info)
    {
        ScaledItem2 scaledItem = item as ScaledItem2;
        info.GetLayerRenderer().WriteValue(ResourceStrings2.GetString(-922771689), scaledItem.IsEnabled2());
        info.GetLayerRenderer().WriteValue(ResourceStrings2.GetString(-922771663), scaledItem.GetScale());
    }

    protected override void WriteChildren(ShapeElement item, StreamRenderContext info)
    {
    }

    protected override void ReadExtras(ShapeElement item, ScopedValueReader data)
    {
        ScaledItem2 scaledItem = item as ScaledItem2;
        bool val;
        if (data.TryGetBool(ResourceStrings2.GetString(-922771689), out val))
        {
            scaledItem.SetEnabled3(val);
        }

        float val1;
        if (!data.TryGetFloat(ResourceStrings2.GetString(-922771663), out val1))
        {
            return;
        }

        scaledItem.SetScale(val1);
    }

    protected override ShapeElement CreateTarget()
    {
        return new ScaledItem2();
    }
}
