/*
 * Holds a shape's fill type, fill color, line width, dash style and visibility. The getters are
 * internal while the setters are private, so only code in this class changes the values.
 * GetDashStyle turns a border's left style into a line dash style.
 */
using System.Drawing;
using Aspose.Slides;

internal sealed class ShapeStyle5
{
    private readonly ExportContext2 context;
    private FillType fillType;
    private Color fillColor;
    private double lineWidth;
    private LineDashStyle dashStyle;
    private bool visible;

    internal ShapeStyle5(ExportContext2 context)
    {
        this.context = context;
    }

    internal FillType FillType()
    {
        return fillType;
    }

    private void SetFillType(FillType value)
    {
        fillType = value;
    }

    internal Color FillColor()
    {
        return fillColor;
    }

    private void SetFillColor(Color value)
    {
        fillColor = value;
    }

    internal double LineWidth()
    {
        return lineWidth;
    }

    private void SetLineWidth(double value)
    {
        lineWidth = value;
    }

    internal LineDashStyle DashStyle()
    {
        return dashStyle;
    }

    private void SetDashStyle(LineDashStyle value)
    {
        dashStyle = value;
    }

    internal bool Visible()
    {
        return visible;
    }

    private void SetVisible(bool value)
    {
        visible = value;
    }

    /// <summary>
    /// Only the left border is consulted: dashed gives Dash, dotted gives Dot, and solid or any
    /// other style gives Solid.
    /// </summary>
    private static LineDashStyle GetDashStyle(BorderStyles borders)
    {
        if (borders.GetLeftStyle().Equals(BorderLeftStyle.FromStyle(BorderStyle3.Dashed)))
        {
            return LineDashStyle.Dash;
        }
        if (borders.GetLeftStyle().Equals(BorderLeftStyle.FromStyle(BorderStyle3.Solid)))
        {
            return LineDashStyle.Solid;
        }
        if (!borders.GetLeftStyle().Equals(BorderLeftStyle.FromStyle(BorderStyle3.Dotted)))
        {
            return LineDashStyle.Solid;
        }
        return LineDashStyle.Dot;
    }
}
