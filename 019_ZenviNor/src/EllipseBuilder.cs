/*
 * Converts a WHIP ellipse drawable into a styled shape group holding its path geometry, or null
 * when no geometry can be built. Raw start, end and rotation values are scaled by one fixed factor
 * before being passed to CreateGeometry, and the sweep is the scaled difference of end and start.
 */
using ZenviNor;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.ImageOptions;

internal sealed class EllipseBuilder : WhipGeometryBuilder
{
    private readonly bool useStyles;

    public EllipseBuilder(bool useStyles)
    {
        this.useStyles = useStyles;
    }

    public override NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        DwfWhipEllipse dwfWhipEllipse = (DwfWhipEllipse)drawable;
        float majorAxis = (float)dwfWhipEllipse.Major;
        float minorAxis = (float)dwfWhipEllipse.Minor;
        // With Start 0 and End 16384 the sweep is 16384 times the factor, exactly 90.
        float sweepAngle = (float)((dwfWhipEllipse.End - dwfWhipEllipse.Start) * 0.0054931640625);
        ShapeGroup group = CreateStyledLayer(drawable, renderer, this.useStyles);
        float startAngle = (float)(dwfWhipEllipse.Start * 0.0054931640625);
        float rotation = (float)dwfWhipEllipse.Rotation * 0.005493164f;
        PathGeometry3 geometry = WhipGeometryBuilder.CreateGeometry(majorAxis, minorAxis, dwfWhipEllipse.Position, sweepAngle, startAngle, rotation, renderer.GetRasterizationOptions().Quality.Arc);
        bool flag = geometry == null;
        if (flag)
        {
            return null;
        }
        group.AddChild(geometry);
        // The drawable is kept as a source object only when its rotation is NaN or zero and the
        // output is not DXF with target DXFCadR11; it takes the renderer's current shift point
        // first.
        bool flag2 = (double.IsNaN(dwfWhipEllipse.Rotation) || dwfWhipEllipse.Rotation == 0.0) && (!(renderer.GetOptions2() is DxfOptions) || ((DxfOptions)renderer.GetOptions2()).TargetFormat != FileFormat.DXFCadR11);
        if (flag2)
        {
            dwfWhipEllipse.ShiftPoint = renderer.ShiftPoint;
            group.SourceObjects.Add(drawable);
        }
        return group;
    }
}
