/*
 * Writes a check-box form field as a button with two appearance streams, one plain and one with a
 * cross drawn on top. Both streams are built once in the constructor. WriteControl emits the state
 * and a nested block that names both appearances. WriteResources writes the content of both
 * streams.
 */
using System.Drawing;
using System.IO;
using Aspose.Rendering;

internal sealed class CheckBoxElement : bkd
{
    private readonly bool isChecked;
    private ImageNodeElement checkedAppearance;
    private ImageNodeElement uncheckedAppearance;

    internal CheckBoxElement(Page2 page, GarmenixCheckBox checkBox) : base(page, checkBox)
    {
        // The checked state is copied at construction, so later changes to the source check box do
        // not affect what is written.
        isChecked = checkBox.GetChecked();
        CreateAppearances();
    }

    protected override FieldKind GetElementType()
    {
        return FieldKind.Btn;
    }

    protected override void WriteControl(IndexTableWriter writer)
    {
        // state holds the checked name when checked and the unchecked name otherwise. The same two
        // names label the appearances below and the final entry.
        string state = StringTable.GetString(1522541376);

        if (!isChecked) {
            state = StringTable.GetString(1522541386);
        }

        // The state entry is written only for a checked box; the final entry is always written.
        if (isChecked) {
            writer.WriteEntry(StringTable.GetString(1522541375), state);
        }

        writer.Write(StringTable.GetString(1522541345));

        writer.WriteBeginBlock();
        
        writer.Write(StringTable.GetString(1522540857));
        
        writer.WriteBeginBlock();
        
        writer.WriteLine(StringTable.GetString(1522541386));
        
        writer.WriteLine(uncheckedAppearance.ayyh());
        
        writer.WriteLine(StringTable.GetString(1522541376));
        
        writer.WriteLine(checkedAppearance.ayyh());
        
        writer.WriteEndBlock();
        
        writer.WriteEndBlock();
        
        writer.WriteEntry(StringTable.GetString(1522541355), isChecked ? StringTable.GetString(1522541376) : StringTable.GetString(1522541386));
    }

    protected override void WriteResources(IndexTableWriter writer)
    {
        checkedAppearance.WriteContent(writer);
        uncheckedAppearance.WriteContent(writer);
    }

    private void CreateAppearances()
    {
        // Both appearances share bounds at the origin sized to the field, so the drawing
        // coordinates are local to the field.
        RectangleF bounds = new RectangleF(0f, 0f, aejm().Width, aejm().Height);
        uncheckedAppearance = new ImageNodeElement(ayyc);
        uncheckedAppearance.SetBounds(bounds);
        uncheckedAppearance.SetDataStream(new MemoryStream());
        // Both streams start with the same base drawing from aejb; only the checked stream then
        // gets the cross.
        aejb(new PostScriptWriter(uncheckedAppearance.GetDataStream()), uncheckedAppearance.GetBounds());
        checkedAppearance = new ImageNodeElement(ayyc);
        checkedAppearance.SetBounds(bounds);
        checkedAppearance.SetDataStream(new MemoryStream());
        PostScriptWriter checkedWriter = new PostScriptWriter(checkedAppearance.GetDataStream());
        aejb(checkedWriter, bounds);
        DrawCross(checkedWriter, bounds);
    }

    private static void DrawCross(PostScriptWriter writer, RectangleF bounds)
    {
        // Draws two segments, top-left to bottom-right and then bottom-left to top-right. Each
        // segment is written as start point, operator, end point, operator.
        writer.Write(StringTable.GetString(1522541341));
        writer.Write(bounds.Left);
        writer.WriteNewLine();
        writer.Write(bounds.Top);
        writer.Write(StringTable.GetString(1522541318));
        writer.Write(bounds.Right);
        writer.WriteNewLine();
        writer.Write(bounds.Bottom);
        writer.Write(StringTable.GetString(1522541320));
        writer.Write(bounds.Left);
        writer.WriteNewLine();
        writer.Write(bounds.Bottom);
        writer.Write(StringTable.GetString(1522541318));
        writer.Write(bounds.Right);
        writer.WriteNewLine();
        writer.Write(bounds.Top);
        writer.Write(StringTable.GetString(1522541320));
    }
}
