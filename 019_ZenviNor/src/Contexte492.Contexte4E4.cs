/*
 * Saves and restores TextShape nodes as named properties and attributes. WriteValue writes
 * opacity, line width, mode, transform, font, position, text, size and any brush, pen, style,
 * link, mesh, tag and visibility values. CreateEntry reads them back into a new TextShape. It
 * builds a shape only when font, position, text, size and line width are all present and either
 * both color references or a brush or pen can be read; otherwise it returns null.
 */
using System.IO;

internal sealed class ImageSerializer : TiffTagWriter2
{
    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-922775638);
    }

    /// <summary>
    /// Claims only TextShape nodes, which WriteValue relies on when it casts.
    /// </summary>
    public override bool CanHandle(NodeBase5 node)
    {
        return node is TextShape;
    }

    protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
    {
        TextShape shape = node as TextShape;
        context.GetLayerRenderer().WriteProperty(ResourceStrings2.GetString(-922775186), shape.GetOpacity());
        context.GetLayerRenderer().WriteProperty(ResourceStrings2.GetString(-922775173), shape.GetLineWidth());
        // Mode passes through byte before int, so only its low 8 bits are stored; CreateEntry
        // narrows it back through byte.
        context.GetLayerRenderer().WriteProperty(ResourceStrings2.GetString(-922775221), (int)(byte)shape.GetMode());
        if (shape.GetCurrent() != null)
        {
            context.GetLayerRenderer().WriteProperty(ResourceStrings2.GetString(-923394829), shape.GetCurrent());
        }
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923398754), shape.GetFont());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923776018), shape.GetPosition());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923399167), shape.GetText());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922771663), shape.GetSize());
        if (shape.GetLocation() != null)
        {
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923453373), shape.GetLocation());
        }
        if (shape.GetBounds() != null)
        {
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775261), shape.GetBounds());
        }
        if (shape.GetStyle() != null)
        {
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923395526), (NodeBase5)shape.GetStyle());
        }
        if (shape.GetValue() != null)
        {
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923689178), shape.GetValue());
        }
        if (shape.GetColor() != null)
        {
            // Mesh data is serialized into an in-memory buffer and stored as a byte-array
            // attribute.
            MemoryStream memoryStream = new MemoryStream();
            shape.GetColor().WriteTo(memoryStream);
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923395151), memoryStream.ToArray());
        }
        // Only string tags are written; tags of any other type are dropped.
        if (shape.GetTag() != null && shape.GetTag() is string)
        {
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775243), (string)shape.GetTag());
        }
        // Visibility is stored as one of two strings; CreateEntry treats the first string as
        // visible.
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775237), shape.IsVisible() ? ResourceStrings2.GetString(-923311240) : ResourceStrings2.GetString(-923439911));
    }

    protected override NodeBase5 CreateEntry(ScopedValueReader reader)
    {
        TextShape shape;
        CompactMeshData meshData;
        TextFont2 font;
        Offset2D position;
        string text;
        FloatPoint size;
        float lineWidth;
        // The && chain stops at the first missing value, so later required values are not read and
        // null is returned.
        if (reader.TryGetTextStyle(ResourceStrings2.GetString(-923398754), out font) && reader.TryGetPoint(ResourceStrings2.GetString(-923776018), out position) && reader.TryGetName(ResourceStrings2.GetString(-923399167), out text) && reader.TryGetSize(ResourceStrings2.GetString(-922771663), out size) && reader.TryGetFloat(ResourceStrings2.GetString(-922775173), out lineWidth))
        {
            Brush3 brush;
            PenSettings pen;
            ArgbColor3 firstColor;
            ArgbColor3 secondColor;
            // Both color references must be found; if either is missing, the brush and pen are
            // tried instead.
            if (reader.TryGetNodeRef(ResourceStrings2.GetString(-923395569), out firstColor) && reader.TryGetNodeRef(ResourceStrings2.GetString(-922775277), out secondColor))
            {
                shape = new TextShape(font, firstColor, secondColor, (Vector3D2)position, text, size, lineWidth);
            }
            else
            {
                reader.TryGetBrush(ResourceStrings2.GetString(-923453373), out brush);
                reader.TryGetDecoration(ResourceStrings2.GetString(-922775261), out pen);
                // Either a brush or a pen is enough; with neither, the entry is dropped.
                if (brush != null || pen != null)
                {
                    shape = new TextShape(font, brush, pen, (Vector3D2)position, text, size, lineWidth);
                }
                else
                {
                    return null;
                }
            }
            // The remaining values are optional, and each is applied only if it is found.
            int mode;
            if (reader.TryGetInt(ResourceStrings2.GetString(-922775221), out mode))
            {
                shape.SetMode((Brush4)(byte)mode);
            }
            Transform2 transform;
            if (reader.TryGetTransform(ResourceStrings2.GetString(-923394829), out transform))
            {
                shape.SetCurrent(transform);
            }
            ShapeGroup style;
            if (reader.TryGetObject(ResourceStrings2.GetString(-923395526), out style))
            {
                shape.SetStyle(style);
            }
            LinkTarget value;
            if (reader.TryGetBorder(ResourceStrings2.GetString(-923689178), out value))
            {
                shape.SetValue(value);
            }
            byte[] bytes;
            if (reader.TryGetBytes(ResourceStrings2.GetString(-923395151), out bytes))
            {
                meshData = new CompactMeshData();
                meshData.ReadFrom(new MemoryStream(bytes));
                // Mesh data for which HasNoFlags reports true is read but not attached to the
                // shape.
                if (!meshData.HasNoFlags())
                {
                    shape.SetColor(meshData);
                }
            }
            string tag;
            if (reader.TryGetName(ResourceStrings2.GetString(-922775243), out tag))
            {
                shape.SetTag(tag);
            }
            string visible;
            if (reader.TryGetName(ResourceStrings2.GetString(-922775237), out visible))
            {
                // The read value is lowercased before the comparison; any other string leaves the
                // shape invisible.
                shape.SetVisible(ResourceStrings2.GetString(-923311240).Equals(visible.ToLower()));
            }
            return shape;
        }
        return null;
    }
}
