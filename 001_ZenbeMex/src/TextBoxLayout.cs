/*
 * Captures a shape's text wrap mode, its total horizontal inner margin and the width left for
 * text. Dml shapes read these from their text box frame defaults, and other shapes from their
 * TextBox margins. The width is then the shape width minus the margin and, when the stroke is on,
 * minus its weight.
 */
using ZenbeMex.Drawing;

internal sealed class TextBoxLayout
{
    private readonly TextBoxWrapMode wrapMode;
    private readonly double margin;
    private readonly double width;

    internal TextBoxLayout(global::ZenbeMex.Drawing.Shape shape)
    {
        if ((shape.MarkupLanguage == ShapeMarkupLanguage.Dml))
        {
            GroupShape2 data;
            data = shape.GetShapeData() as GroupShape2;
            // Dml shapes without this data or without a text box get no wrapping and a zero
            // margin, but their width is still computed.
            if (((data == null) || (data.GetTextBox() == null)))
            {
                this.wrapMode = TextBoxWrapMode.None;
                this.margin = 0.0d;
            }
            else
            {
                ChartDefaults defaults;
                defaults = data.GetTextBox().GetFrame().GetDefaults();
                this.wrapMode = defaults.GetWrapMode();
                int marginSum = (defaults.GetRightInset() + defaults.GetLeftInset());
                // The inset sum goes through UnitConverter4.ToPoints, while non-Dml margins are
                // added as they are.
                this.margin = UnitConverter4.ToPoints(marginSum);
            }
        }
        else
        {
            global::ZenbeMex.Drawing.TextBox textBox;
            textBox = shape.TextBox;
            this.wrapMode = textBox.TextBoxWrapMode;
            this.margin = (textBox.InternalMarginLeft + textBox.InternalMarginRight);
        }

        // Must run after margin is set, because ComputeWidth reads it; for example, width 100,
        // margin 14.4 and stroke weight 1 give 84.6.
        this.width = this.ComputeWidth(shape);
    }

    internal TextBoxWrapMode GetWrapMode()
    {
        return this.wrapMode;
    }

    internal double GetMargin()
    {
        return this.margin;
    }

    internal double GetWidth()
    {
        return this.width;
    }

    private double ComputeWidth(global::ZenbeMex.Drawing.Shape shape)
    {
        double num = (shape.Width - this.GetMargin());
        Stroke stroke = shape.Stroke;
        if (stroke.On)
        {
            num -= stroke.Weight;
        }

        return num;
    }
}
