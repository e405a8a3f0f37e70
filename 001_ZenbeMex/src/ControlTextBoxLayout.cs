/*
 * Paints a text box form control: background and border first, then a text box shape built from
 * the control, placed in an inner rectangle and passed to exiv.ahsr.
 */
using System.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Fonts;
using VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment;

/// <summary>
/// TextBox object.
/// </summary>
internal sealed class ControlTextBoxLayout : FormControlRenderer
{
    public ControlTextBoxLayout(ZenbeMex.DocumentBase d, TextBoxControl e)
        : base(d, e)
    {
        this.textBox = e;
    }

    protected override void PaintContent()
    {
        this.PaintBackground();
        this.PaintBorder();

        this.exiv.ahsr(FormControlShapeFactory.FromTextBox(this.textBox, this.Document).InsertTextBoxShape(this.GetTextBounds()));
    }

    private RectangleF GetTextBounds()
    {
        // Insets 9 left, 4 top, 3 right and 2 bottom: a 100 by 20 control at the origin gives
        // (9,4) to (97,18).
        return RectangleF.FromLTRB(this.GetControlBounds().Left + 9, this.GetControlBounds().Top + 4,
            this.GetControlBounds().Right - 3, this.GetControlBounds().Bottom - 2);
    }

    private readonly TextBoxControl textBox;
}
