/*
 * Paints an option button control: a 9-unit square button beside the caption, on the right when
 * feja is true and on the left otherwise, with the caption placed in the remaining width.
 */
using System.Drawing;
internal sealed class OptionButtonPainter : ControlPainter
{
    public OptionButtonPainter(ZenbeMex.DocumentBase document, ZenbeMex.Drawing.Ole.OptionButtonControl control)
        : base(document, control)
    {
        this.control = control;
    }

    private readonly ZenbeMex.Drawing.Ole.OptionButtonControl control;

    protected override void Render()
    {
        brkq();
        DrawButton();
        DrawCaption();
    }

    private void DrawCaption()
    {
        RectangleF rect = control.feja() ? RectangleF.FromLTRB(brkp().Left + 2, brkp().Top, brkp().Right - 9 - 1 - 2, brkp().Bottom) : RectangleF.FromLTRB(brkp().Left + 1 + 9 + 2, brkp().Top, brkp().Right - 2, brkp().Bottom);
        brkm.bwow(ShapeBounds.ahac(control, brkl).ahac(rect));
    }

    private void DrawButton()
    {
        // Centers the 9-unit box vertically at the midpoint minus 4.5; Top 0 and Bottom 20 give a
        // top of 5.5.
        float topCoord = (brkp().Top + brkp().Bottom) / 2f - 4.5f;
        RectangleF controlRect = (control.feja() ? new RectangleF(brkp().Right - 1 - 9, topCoord, 9, 9) : new RectangleF(brkp().Left + 1, topCoord, 9, 9));
        brkm.bwow(CheckPainter.dcik(controlRect, control.fejm() != 0, control.fekp()));
    }
}
