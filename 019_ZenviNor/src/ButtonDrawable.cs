/// <summary>
/// Builds a button form field with two appearance blocks and writes its dictionary entries. The
/// constructor takes the checked state from the item and then creates both appearances, so they
/// exist before WriteContent and WriteTrailer run. Each appearance is a PropertyBagBlock with a
/// fresh memory buffer and the same bounds, placed at 0,0 and sized by the frame style's width and
/// height. The off block receives only the frame, while the on block receives the frame and then
/// DrawMark, which writes the corner pairs left-top, right-bottom, left-bottom and right-top with
/// resource strings between them. WriteContent writes a state entry only when checked, then two
/// nested marker blocks that list the off name with the off block's index and the on name with the
/// on block's index, and finally an entry naming the current state. WriteTrailer then writes the on
/// block before the off block.
/// </summary>
internal sealed class ButtonDrawable : RecordBase
{
    private readonly bool isChecked;
    private PropertyBagBlock onAppearance;
    private PropertyBagBlock offAppearance;

    internal ButtonDrawable(ContentPageWriter page, ScaledItem2 item) : base(page, item)
    {
        isChecked = item.IsEnabled2();
        CreateAppearances();
    }

    protected override FormFieldKind GetDataKind()
    {
        return FormFieldKind.Btn;
    }

    protected override void WriteContent(OffsetTableWriter writer)
    {
        var state = ResourceStrings2.GetString(-922784760);

        if (!isChecked)
        {
            state = ResourceStrings2.GetString(-922784738);
        }

        if (isChecked)
        {
            writer.WriteEntry(ResourceStrings2.GetString(-922784927), state);
        }

        writer.WriteRaw(ResourceStrings2.GetString(-922784285));
        writer.WriteOpenMarker();
        writer.WriteRaw(ResourceStrings2.GetString(-922785535));
        writer.WriteOpenMarker();
        writer.WriteLine(ResourceStrings2.GetString(-922784738));
        writer.WriteLine(offAppearance.FormatIndex());
        writer.WriteLine(ResourceStrings2.GetString(-922784760));
        writer.WriteLine(onAppearance.FormatIndex());
        writer.WriteCloseMarker();
        writer.WriteCloseMarker();
        writer.WriteEntry(ResourceStrings2.GetString(-922784279), isChecked ? ResourceStrings2.GetString(-922784760) : ResourceStrings2.GetString(-922784738));
    }

    protected override void WriteTrailer(OffsetTableWriter writer)
    {
        onAppearance.WriteTo(writer);
        offAppearance.WriteTo(writer);
    }

    private void CreateAppearances()
    {
        var left = 0.0F;
        var top = 0.0F;
        var frame = GetFrameStyle();
        var width = frame.GetWidth();
        frame = GetFrameStyle();
        var bounds = new FloatRect(left, top, width, frame.GetHeight());

        offAppearance = new PropertyBagBlock(FeatureFlags2);
        offAppearance.SetDisplayMode(bounds);
        offAppearance.SetDataBuffer(new System.IO.MemoryStream());
        WriteFrame(new PdfWriter(offAppearance.GetDataBuffer()), offAppearance.GetDisplayMode());

        onAppearance = new PropertyBagBlock(FeatureFlags2);
        onAppearance.SetDisplayMode(bounds);
        onAppearance.SetDataBuffer(new System.IO.MemoryStream());

        var pdf = new PdfWriter(onAppearance.GetDataBuffer());
        WriteFrame(pdf, bounds);
        DrawMark(pdf, bounds);
    }

    private static void DrawMark(PdfWriter pdf, FloatRect bounds)
    {
        pdf.WriteRaw(ResourceStrings2.GetString(-922784257));
        pdf.WriteRaw(bounds.GetLeft());
        pdf.WriteNewLine();
        pdf.WriteRaw(bounds.GetTop());

        pdf.WriteRaw(ResourceStrings2.GetString(-922784316));
        pdf.WriteRaw(bounds.GetRight());
        pdf.WriteNewLine();
        pdf.WriteRaw(bounds.GetBottom());

        pdf.WriteRaw(ResourceStrings2.GetString(-922784310));
        pdf.WriteRaw(bounds.GetLeft());
        pdf.WriteNewLine();
        pdf.WriteRaw(bounds.GetBottom());

        pdf.WriteRaw(ResourceStrings2.GetString(-922784316));
        pdf.WriteRaw(bounds.GetRight());
        pdf.WriteNewLine();
        pdf.WriteRaw(bounds.GetTop());

        pdf.WriteRaw(ResourceStrings2.GetString(-922784310));
    }
}
