/*
 * Writes a check box form field and its two looks. The constructor reads the checked state and
 * builds an unchecked and a checked appearance block, each a memory buffer holding a rectangle at
 * the field's size; the checked one also gets two diagonals. WriteBody writes the state entries
 * and a nested dictionary that names the off block and then the on block by index. WriteTrailer
 * then writes the content of both blocks after the body.
 */
using System.Drawing;
using System.IO;

/// <summary>
/// Writes a check box with its checked and unchecked appearances.
/// </summary>
internal sealed class CheckBoxBlockRenderer : FormFieldWriter
{
    /// <summary>
    /// Read once in the constructor, so a later change to the control's state is not reflected in
    /// the written field.
    /// </summary>
    private readonly bool isChecked;
    private ResourceBlock3 onAppearance;
    private ResourceBlock3 offAppearance;

    internal CheckBoxBlockRenderer(CanvasRenderer renderer, Aspose.Rendering.GarmenixCheckBox ctrl) : base(renderer, ctrl)
    {
        this.isChecked = ctrl.IsChecked();
        CreateAppearances();
    }

    protected override ControlKind GetFlags()
    {
        return ControlKind.Btn;
    }

    protected override void WriteBody(ImageResourceWriter writer)
    {
        // The two decoded state names are used both as the state value and as the keys of the
        // appearance entries below, so the two sets of strings must stay the same.
        string state = StringTable.DecodeString(2109725730);
        if (!isChecked)
        {
            state = StringTable.DecodeString(2109725736);
        }

        // This named value is written only for a checked box; an unchecked box leaves the entry
        // out and relies on the value written at the end.
        if (isChecked)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109725783), state);
        }

        writer.WriteText(StringTable.DecodeString(2109725789));
        writer.WriteOpen();
        writer.WriteText(StringTable.DecodeString(2109726278));
        writer.WriteOpen();

        // The off appearance is listed first and the on appearance second, each key followed by
        // the index its block reports.
        writer.WriteTextLine(StringTable.DecodeString(2109725736));
        writer.WriteTextLine(offAppearance.DescribeIndex());

        writer.WriteTextLine(StringTable.DecodeString(2109725730));
        writer.WriteTextLine(onAppearance.DescribeIndex());

        writer.WriteClose();
        writer.WriteClose();

        // Picks the same pair of names as state, so the value written here always matches the
        // appearance chosen above.
        writer.WriteNamedValue(StringTable.DecodeString(2109725771), isChecked ? StringTable.DecodeString(2109725730) : StringTable.DecodeString(2109725736));
    }

    protected override void WriteTrailer(ImageResourceWriter writer)
    {
        onAppearance.WriteContent(writer);
        offAppearance.WriteContent(writer);
    }

    private void CreateAppearances()
    {
        // Both appearances use a rectangle at the origin with the field's width and height, so
        // their drawing is in the block's own coordinates, not the page's.
        RectangleF rf = new RectangleF(0, 0, Bounds().Width, Bounds().Height);

        // unchecked state
        offAppearance = new ResourceBlock3(layer);
        offAppearance.SetBounds(rf);
        offAppearance.SetBuffer(new MemoryStream());
        PdfWriter offWriter = new PdfWriter(offAppearance.GetBuffer());
        FormFieldWriter.WriteRectangle(offWriter, offAppearance.GetBounds());

        // checked state
        onAppearance = new ResourceBlock3(layer);
        onAppearance.SetBounds(rf);
        onAppearance.SetBuffer(new MemoryStream());
        PdfWriter onWriter = new PdfWriter(onAppearance.GetBuffer());
        // Passing rf directly draws the same box as GetBounds does for the off appearance, because
        // SetBounds was just given rf.
        FormFieldWriter.WriteRectangle(onWriter, rf);

        DrawCross(onWriter, rf);
    }

    /// <summary>
    /// For a 20 by 10 rectangle at the origin it writes the coordinates of two diagonals, corner
    /// (0,0) to (20,10) and corner (0,10) to (20,0), each point followed by a decoded operator.
    /// </summary>
    private static void DrawCross(PdfWriter writer, RectangleF r)
    {
        writer.WriteText(StringTable.DecodeString(2109725809));
        writer.WriteFloat(r.Left);
        writer.WriteNewLine();
        writer.WriteFloat(r.Top);
        writer.WriteText(StringTable.DecodeString(2109725820));
        writer.WriteFloat(r.Right);
        writer.WriteNewLine();
        writer.WriteFloat(r.Bottom);
        writer.WriteText(StringTable.DecodeString(2109725802));

        writer.WriteFloat(r.Left);
        writer.WriteNewLine();
        writer.WriteFloat(r.Bottom);
        writer.WriteText(StringTable.DecodeString(2109725820));
        writer.WriteFloat(r.Right);
        writer.WriteNewLine();
        writer.WriteFloat(r.Top);
        writer.WriteText(StringTable.DecodeString(2109725802));
    }
}
