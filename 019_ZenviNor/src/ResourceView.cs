/*
 * Holds a named list of entries for a U3D block and moves them through a bit-level reader and a
 * range encoder. WriteCore reads the name, a 32-bit count, then per entry a string, two 32-bit
 * values and six floats, appending each entry to the list. BuildCore emits the same fields in the
 * same order, so the two methods must change together.
 */
using System.Collections.Generic;

internal sealed class ResourceView : TreeNode9
{
    private string viewName;
    private List<ParagraphInfo> entries;

    /// <summary>
    /// Starts with an empty list so that reading can append to it directly.
    /// </summary>
    public ResourceView(U3dScene scene) : base(scene)
    {
        SetInfo(U3dBlockType.ResourceViewU3D);
        SetEntries(new List<ParagraphInfo>());
    }

    public string GetViewName()
    {
        return viewName;
    }

    public void SetViewName(string name)
    {
        viewName = name;
    }

    public List<ParagraphInfo> GetEntries()
    {
        return entries;
    }

    public void SetEntries(List<ParagraphInfo> list)
    {
        entries = list;
    }

    protected override void WriteCore(ArithmeticBitReader reader)
    {
        reader.ReadString(out viewName);
        reader.ReadUInt32(out uint count);
        // A count of 0 adds nothing; entries are appended to the existing list, so reading into a
        // populated view keeps the earlier entries.
        while (count > 0u)
        {
            reader.ReadString(out var text);
            reader.ReadUInt32(out var attributes);
            reader.ReadUInt32(out var color);
            reader.ReadSingle(out var red);
            reader.ReadSingle(out var green);
            reader.ReadSingle(out var blue);
            reader.ReadSingle(out var alpha);
            reader.ReadSingle(out var near);
            reader.ReadSingle(out var opacity);
            var list = GetEntries();
            list.Add(new ParagraphInfo
            {
                Text = text,
                Attributes = attributes,
                Fog = new VertexData3
                {
                    Rgba = new ZenviNor.Vector4F(red, green, blue, alpha),
                    Near = near,
                    Opacity = opacity,
                    Color = color
                }
            });
            count--;
        }
    }

    protected override void BuildCore(RangeEncoder writer)
    {
        ZenviNor.Vector4F rgba;
        writer.WriteString(viewName);
        // The count is taken from the current list, and the loop writes exactly that many entries.
        writer.WriteUInt32((uint)GetEntries().Count);
        foreach (ParagraphInfo entry in GetEntries())
        {
            writer.WriteString(entry.Text);
            writer.WriteUInt32(entry.Attributes);
            // Color is written before the floats to match the order in which WriteCore reads them.
            writer.WriteUInt32(entry.Fog.Color);
            rgba = entry.Fog.Rgba;
            writer.WriteSingle(rgba.R);
            writer.WriteSingle(rgba.G);
            writer.WriteSingle(rgba.B);
            writer.WriteSingle(rgba.A);
            writer.WriteSingle(entry.Fog.Near);
            writer.WriteSingle(entry.Fog.Opacity);
        }
    }
}
