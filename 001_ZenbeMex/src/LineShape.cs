/*
 * Serializes a straight line from start to end as a nested dictionary through an IBinaryWriter.
 * The line carries a color, an optional transform and a content block. The content is also written
 * separately to the clipboard loader.
 */
using System.Drawing;

/// <summary>
/// Represents a line shape that writes its own content.
/// </summary>
internal sealed class LineShape : BlockWriter, INameProvider2
{
    private readonly TransformMatrix transform;
    private readonly string name;
    private readonly LayoutBase6 content;
    private readonly PointF start;
    private readonly PointF end;
    private readonly ColorFormat color;

    public LineShape(ElementContext context, LayoutBase6 content, PointF start, PointF end,
        ColorFormat color, TransformMatrix transform, string name) : base(context)
    {
        this.content = content;
        this.start = start;
        this.end = end;
        this.color = color;
        this.transform = transform;
        this.name = name;
    }

    /// <summary>
    /// Entries are written in a fixed order: a type string, an integer, and the transform only when
    /// Fill returns non-null. A key then opens an inner dictionary holding the coordinates as start
    /// X, start Y, end X, end Y, followed by the color components and the content block. WriteKey
    /// must come before the inner BeginDictionary, and both dictionaries must be closed.
    /// </summary>
    protected override void EmitContent(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076951729));
        writer.WriteIntEntry(StringTable2.Lookup(-2076950773), 2);
        if (Fill() != null)
        {
            writer.WriteMatrixEntry(StringTable2.Lookup(-2076951873), Fill());
        }
        writer.WriteKey(StringTable2.Lookup(-2076950728));
        writer.BeginDictionary();
        writer.WriteIntEntry(StringTable2.Lookup(-2076950743), 2);
        writer.WriteBoolArrayEntry(StringTable2.Lookup(-2076950690), new bool[] { true, true });
        writer.WriteColorEntry(StringTable2.Lookup(-2076950712), color.GetComponents());
        writer.WriteFloatArrayEntry(StringTable2.Lookup(-2076950658), new float[] { start.X, start.Y, end.X, end.Y });
        writer.WriteBlockEntry(StringTable2.Lookup(-2076950680), content);
        writer.EndDictionary();
        writer.EndDictionary();
    }

    protected override void WriteExtra(IClipboardLoader loader)
    {
        // The content is written here in addition to being referenced inside the dictionary.
        content.WriteTo(loader);
    }

    public TransformMatrix Fill()
    {
        return transform;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return name;
    }
}
