/*
 * Lays out a check box control as a 9-unit square box plus a label rectangle. When feja() is false
 * the box sits at the left edge with the label to its right; when true the box sits at the right
 * edge with the label to its left. Layout calls brkq() first, then draws the box, then the label.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Ole;
using System.Drawing;


internal sealed class CheckBoxRenderer : ControlPainter
{
    public CheckBoxRenderer(DocumentBase doc, CheckBoxControl checkBox)
        : base(doc, checkBox)
    {
        this.mCheckBox = checkBox;
    }

    protected override void Layout()
    {
        this.brkq();
        DrawCheckBox();
        DrawLabel();
    }

    private void DrawLabel()
    {
        this.brkm.bwow(ShapeBounds.ahac(this.mCheckBox, this.brkl).ahac(GetLabelBounds()));
    }

    private RectangleF GetLabelBounds()
    {
        // With the box on the left, the label begins after a 1-unit margin, the 9-unit box and a
        // 2-unit gap, so a Left of 10 gives a label Left of 22.
        if (!this.mCheckBox.feja())
            return RectangleF.FromLTRB(this.brkp().Left + 1 + 9 + 2, this.brkp().Top, this.brkp().Right - 2, this.brkp().Bottom);

        return RectangleF.FromLTRB(this.brkp().Left + 2, this.brkp().Top, this.brkp().Right - 9 - 1 - 2, this.brkp().Bottom);
    }

    private void DrawCheckBox()
    {
        // Centers the 9-unit box vertically: a Top of 0 and a Bottom of 20 give a box top of 10 -
        // 4.5 = 5.5.
        float checkBoxTop = (this.brkp().Top + this.brkp().Bottom) / 2f - 9f / 2f;

        RectangleF checkBoxRectangle = !this.mCheckBox.feja() ? new RectangleF(this.brkp().Left + 1, checkBoxTop, 9, 9) : new RectangleF(this.brkp().Right - 1 - 9, checkBoxTop, 9, 9);

        // The box is drawn checked whenever fejm() is nonzero.
        this.brkm.bwow(CheckPainter.dcil(checkBoxRectangle, (uint)this.mCheckBox.fejm() != 0, this.mCheckBox.feii()));
    }

    private readonly CheckBoxControl mCheckBox;
}
