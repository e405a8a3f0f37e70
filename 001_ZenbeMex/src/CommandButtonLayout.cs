using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Drawing;
/// <summary>
/// Exports image based on ole control.
/// </summary>
internal sealed class CommandButtonLayout : FormControlRenderer
{
    /// <summary>
    /// The shape of the control.
    /// </summary>
    private readonly
        ZenbeMex.Drawing.Ole.CommandButtonControl commandButton;

    public CommandButtonLayout(ZenbeMex.DocumentBase document, ZenbeMex.Drawing.Ole.CommandButtonControl control) : base(document, control)
        => this.commandButton = control;

    protected override void PaintContent()
    {
        PaintBackground();
        // The background is painted first and the frame second, so the frame is drawn over the
        // background fill.
        Content.Append(ControlShapes.RaisedFrameHeavy(GetControlBounds()));
        this.PaintCaption();
    }

    /// <summary>
    /// Inserts the caption text box, inset by 4 points on the left and right.
    /// </summary>
    private void PaintCaption()
    {
        // For example, with bounds from 10 to 110, the caption spans 14 to 106. Top and bottom
        // stay the same.
        var bounds = System.Drawing.RectangleF.FromLTRB(GetControlBounds().Left + 4f,
            GetControlBounds().Top, GetControlBounds().Right - 4f,
            GetControlBounds().Bottom);
        Content.Append(FormControlShapeFactory.FromCommandButton(commandButton, Document).InsertTextBoxShape(bounds));
    }
}
