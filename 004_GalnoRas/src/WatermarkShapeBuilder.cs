/*
 * Base for builders that turn a watermark into a drawing shape for a section; subclasses create
 * the shape and can call the shared helpers. ApplyLayout sizes and places the shape from a result
 * that the watermark computes for the section's page setup. ApplyStroke turns an optional line
 * format into the shape's outline.
 */
using System;

using GalnoRas.Watermark.Contents;

using ZenbeMex;
using ZenbeMex.Drawing;

internal abstract class WatermarkShapeBuilder
{
    public abstract Shape CreateShape(GalnoRas.Watermark.Watermark watermark, Section section, SettingsCollection settings);

    protected static void ApplyLayout(Shape shape, GalnoRas.Watermark.Watermark watermark, Section section, ProtectionSettings settings)
    {
        WatermarkBase2 result = watermark.BuildResult(new PageSetupMetrics(section));
        DoublePoint size = result.GetSize();
        shape.Width = size.GetY();
        shape.Height = size.GetX();
        // The result takes the shape's width and height before its position is read below.
        result.SetSize(new DoublePoint(shape.Width, shape.Height));
        shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
        shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
        shape.WrapType = WrapType.None;
        shape.Rotation = MathHelpers2.NormalizeAngle(watermark.RotateAngle);
        shape.Left = result.GetPosition().GetLeft();
        shape.Top = result.GetPosition().GetTop();
        shape.Stroked = false;
        // The largest possible z-order value means no other shape can be given a higher one.
        shape.ZOrder = int.MaxValue;
        // Null settings leave the name and alternative text unchanged, and null values inside the
        // settings become empty strings.
        if (settings != null)
        {
            shape.Name = settings.Name ?? string.Empty;
            shape.AlternativeText = settings.AlternativeText ?? string.Empty;
        }
    }

    protected static void ApplyStroke(Shape shape, OfficeLineFormat lineFormat)
    {
        if (lineFormat != null && lineFormat.Enabled)
        {
            shape.Stroked = true;
            shape.Stroke.Color = ColorConverter.ToDrawingColor(lineFormat.Color);
            shape.Stroke.Weight = lineFormat.Weight;
            shape.Stroke.Opacity = lineFormat.Opacity;
            shape.Stroke.DashStyle = ToDashStyle(lineFormat.DashStyle);
            shape.Stroke.LineStyle = lineFormat.LineStyle;
            return;
        }
        // A null or disabled line format turns the outline off.
        shape.Stroked = false;
    }

    /// <summary>
    /// Each supported dash style maps to its short variant, and any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static DashStyle ToDashStyle(OfficeDashStyle dashStyle)
    {
        switch (dashStyle)
        {
            case OfficeDashStyle.Solid:
                return DashStyle.Solid;
            case OfficeDashStyle.Dot:
                return DashStyle.ShortDot;
            case OfficeDashStyle.Dash:
                return DashStyle.ShortDash;
            case OfficeDashStyle.DashDot:
                return DashStyle.ShortDashDot;
            case OfficeDashStyle.DashDotDot:
                return DashStyle.ShortDashDotDot;
        }
        throw new ArgumentOutOfRangeException("dashStyle");
    }
}
