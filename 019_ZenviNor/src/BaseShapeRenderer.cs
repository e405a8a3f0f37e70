/*
 * Base for renderers that turn a STEP representation item into drawable shape groups. Subclasses
 * report a dimension count, supported item types and the shapes for an item. BuildRenderGroup
 * combines the observer's view matrix with the given transform and asks the subclass for shapes
 * under that matrix. It then wraps each shape in its own styled group, adds a solid fill at three
 * or more dimensions outside wireframe mode, and collects the groups under one composite.
 */
using System.Collections.Generic;

internal abstract class BaseShapeRenderer {
    internal abstract int GetDimensionCount();

    internal abstract List<ZenviNor.FileFormats.Stp.Items.StepItemType> GetSupportedItemTypes();

    internal abstract IEnumerable<NodeBase5> EnumerateItemShapes(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, StpRenderer options, Matrix4 transform);

    /// <summary>
    /// Scales each 0..1 channel to 0..255 by truncation without clamping, so 0.5 becomes 127 (127.5
    /// cut down).
    /// </summary>
    private static ArgbColor3 ConvertColor(ColorRgba color) {
        return new ArgbColor3((int)(color.GetAlpha() * 255f), (int)(color.GetRed() * 255f), (int)(color.GetGreen() * 255f), (int)(color.GetBlue() * 255f));
    }

    /// <summary>
    /// A null transform from the observer point yields a default-constructed Matrix4.
    /// </summary>
    protected static Matrix4 GetViewMatrix(StpRenderer options, ZenviNor.FileFormats.ObserverPoint location) {
        ZenviNor.FileFormats.ObserverPoint point = location;
        return point.GetTransform() ?? new Matrix4();
    }

    protected static void ApplyItemStyle(ShapeGroup mesh, StpRenderer options, ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item) {
        if (mesh != null) {
            ArgbColor3 color = options.GetStyles().ContainsKey(item) ? ConvertColor(options.GetStyles()[item].GetColor()) : ArgbColor3.Black;
            // Width is the reciprocal of the computed scale, so a scale of 4 gives a 0.25 pen
            // width.
            float width = (float)(1.0 / LineWeightCalculator.ComputeScale(1.0, options.GetZoom(), options.GetScaleMethod()));
            mesh.SetPen(DashPatternHelper.CreatePenFromLine(new TransformEntry(color, width)));
            float[] dashStyle = CadLineStyleScaler.GetLineStylePattern(ZenviNor.FileFormats.Cad.CadConsts.CadLineStyle.Solid, options.GetZoom());
            if (dashStyle != null) {
                mesh.GetPen().SetDashPattern(dashStyle);
                mesh.GetPen().SetStartCap(LineCap3.Flat);
                mesh.GetPen().SetEndCap(LineCap3.Flat);
            }
        }
    }

    internal virtual ShapeGroup BuildRenderGroup(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, StpRenderer options, Matrix4 transform, ZenviNor.FileFormats.ObserverPoint location) {
        ShapeGroup composite = null;
        
        var adjustedMatrix = BaseShapeRenderer.GetViewMatrix(options, location) * transform;
        foreach (var geometry in EnumerateItemShapes(item, options, adjustedMatrix))
        {
            var submesh = new ShapeGroup();
            submesh.AddChild(geometry);
            ApplyItemStyle(submesh, options, item);
            if (GetDimensionCount() >= 3 && options.GetRenderMode() != ZenviNor.ImageOptions.RenderMode3D.Wireframe)
            {
                // Relies on ApplyItemStyle having set the pen just above; the pen's brush must be
                // a SolidFill or this cast throws.
                submesh.SetFill(new SolidFill(((SolidFill)submesh.GetPen().GetBrush()).GetShape()));
            }
            // Created lazily, so an item that yields no shapes returns null and callers must
            // handle that.
            if (composite == null) {
                composite = new ShapeGroup();
            }
            composite.AddChild(submesh);
        }
        return composite;
    }
}
