/*
 * Writes a ShapeGroup's attributes and children through the layer renderer and rebuilds a
 * ShapeGroup from a ScopedValueReader. Each member uses the same resource key on both sides, so
 * the keys in WriteValue and CreateEntry must stay paired. CanHandle restricts the serializer to
 * ShapeGroup nodes.
 */
using System;

/// <summary>
/// Writes and reads shape group attributes.
/// </summary>
internal sealed class MetadataSerializer : TiffTagWriter2
{
    protected override string GetElementName()
    {
        return ResourceStrings2.GetString(-922775602);
    }

    public override bool CanHandle(NodeBase5 node)
    {
        return node is ShapeGroup;
    }

    protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
    {
        ShapeGroup group = node as ShapeGroup;
        // The clip mode is always written. Every other member is written only when it is non-null,
        // so an absent member simply has no key in the output.
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922799595), group.GetClip());
        if (group.GetCurrent() != null)
        {
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923394829), group.GetCurrent());
        }

        if (group.GetPaint() != null)
        {
            // Paint, nested entity, pen and value are written as child elements, not as
            // attributes.
            context.GetLayerRenderer().WriteChild(ResourceStrings2.GetString(-923453373), group.GetPaint());
        }

        if (group.GetNestedEntity() != null)
        {
            context.GetLayerRenderer().WriteChild(ResourceStrings2.GetString(-923395526), group.GetNestedEntity());
        }

        if (group.GetPen() != null)
        {
            context.GetLayerRenderer().WriteChild(ResourceStrings2.GetString(-923564251), group.GetPen());
        }

        if (group.GetValue() != null)
        {
            context.GetLayerRenderer().WriteChild(ResourceStrings2.GetString(-923689178), group.GetValue());
        }
    }

    /// <summary>
    /// Each member is set only when its key is present. A missing key leaves the new group's own
    /// default untouched.
    /// </summary>
    protected override NodeBase5 CreateEntry(ScopedValueReader reader)
    {
        ShapeGroup group = new ShapeGroup();
        Transform2 transform;
        if (reader.TryGetTransform(ResourceStrings2.GetString(-923394829), out transform))
        {
            group.SetCurrent(transform);
        }

        ShapeGroup nested;
        if (reader.TryGetObject(ResourceStrings2.GetString(-923395526), out nested))
        {
            group.SetNestedEntity(nested);
        }

        LinkTarget border;
        if (reader.TryGetBorder(ResourceStrings2.GetString(-923689178), out border))
        {
            group.SetValue(border);
        }

        PenSettings pen;
        if (reader.TryGetDecoration(ResourceStrings2.GetString(-923564251), out pen))
        {
            group.SetPen(pen);
        }

        Brush3 brush;
        if (reader.TryGetBrush(ResourceStrings2.GetString(-923453373), out brush))
        {
            group.SetPaint(brush);
        }

        // Alternate is only the starting value passed by reference. SetClip is called only when
        // the key is found.
        Enum clip = PolygonFillMode.Alternate;
        if (reader.TryGetEnum(ResourceStrings2.GetString(-922799595), ref clip))
        {
            group.SetClip((PolygonFillMode)clip);
        }

        return group;
    }
}
