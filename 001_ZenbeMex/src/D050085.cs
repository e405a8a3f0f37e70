/// <summary>
/// Paints a command button control. Render runs brkq, draws the CheckPainter.dcip output for the
/// brkp bounds, and then draws the caption inside those bounds narrowed by 4 on each side. The file
/// also defines PlaceholderField, a fixed NamedFormat.
/// </summary>
internal sealed class CommandButtonLayout : ControlPainter
{
    private readonly global::ZenbeMex.Drawing.Ole.CommandButtonControl control;

    public CommandButtonLayout(global::ZenbeMex.DocumentBase doc, global::ZenbeMex.Drawing.Ole.CommandButtonControl control) : base(doc, control)
    {
        this.control = control;
    }

    protected override void Render()
    {
        this.brkq();

        this.brkm.bwow(CheckPainter.dcip(this.brkp()));

        this.RenderCaption();
    }

    private void RenderCaption()
    {
        // Bounds running from 0 to 100 horizontally give a caption box from 4 to 96; the top and
        // bottom are unchanged.
        global::System.Drawing.RectangleF cb = global::System.Drawing.RectangleF.FromLTRB(this.brkp().Left + 4f, this.brkp().Top, this.brkp().Right - 4f, this.brkp().Bottom);

        this.brkm.bwow(ShapeBounds.ahac(this.control, this.brkl).ahac(cb));
    }
}

internal sealed class PlaceholderField : NamedFormat
{
    internal PlaceholderField() : base(StringTable.cgza(1247617375), false, null, ArrayBuilder.akzy) { }
}
