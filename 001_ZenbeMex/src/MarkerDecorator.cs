/// <summary>
/// Renders a list-box form control as drawing shapes: background, border, an optional marker glyph,
/// then the text box. Shapes are added in that order, so each later one sits above the earlier
/// ones. Both the glyph choice and the text indent depend on the control's fore-color setting.
/// </summary>
internal sealed class MarkerDecorator : FormControlRenderer
{
    public MarkerDecorator(ZenbeMex.DocumentBase d, ListBoxControl e) : base(d, e)
    {
        this.listBox = e;
    }

    protected override void PaintContent()
    {
        this.PaintBackground();
        this.PaintBorder();
        this.DrawGlyph();
        this.DrawText();
    }

    private void DrawText()
    {
        float indent;
        // The text starts 18 units in when the setting is Option and 9 units otherwise. The top,
        // right and bottom edges match the control bounds.
        indent = (this.listBox.GetForeColor() == ForeColorValue.Option) ? 18f : 9f;
        global::System.Drawing.RectangleF textBounds;
        textBounds = global::System.Drawing.RectangleF.FromLTRB(this.GetControlBounds().Left + indent, this.GetControlBounds().Top, this.GetControlBounds().Right, this.GetControlBounds().Bottom);
        this.Canvas.AddChild(FormControlShapeFactory.FromEditControl(this.listBox, this.Document).InsertTextBoxShape(textBounds));
    }

    private void DrawGlyph()
    {
        // Plain draws no glyph. Single-select mode draws a radio button, and every other mode
        // draws a check box.
        if (this.listBox.GetForeColor() == ForeColorValue.Plain)
        {
            return;
        }

        if (this.listBox.GetBackColor() == MultiSelectMode.Single)
        {
            this.DrawRadioButton();
        }
        else
        {
            this.DrawCheckBox();
        }
    }

    private void DrawCheckBox()
    {
        global::System.Drawing.RectangleF glyphBounds;
        // Both glyph kinds use a 9-by-9 square inset 3 units from the control's top-left corner,
        // and are always drawn unchecked.
        glyphBounds = new global::System.Drawing.RectangleF(this.GetControlBounds().Left + (float)3, this.GetControlBounds().Top + (float)3, (float)9, (float)9);
        this.Canvas.AddChild(ControlShapes.CheckBoxGlyph(glyphBounds, false, TriState.Unchecked));
    }

    private void DrawRadioButton()
    {
        global::System.Drawing.RectangleF glyphBounds;
        glyphBounds = new global::System.Drawing.RectangleF(this.GetControlBounds().Left + (float)3, this.GetControlBounds().Top + (float)3, (float)9, (float)9);
        this.Canvas.AddChild(ControlShapes.RadioButtonGlyph(glyphBounds, false, TriState.Unchecked));
    }

    private readonly ListBoxControl listBox;
}
