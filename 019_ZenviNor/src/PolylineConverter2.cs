/*
 * Converts a CGM polyline command into points: each point gets Z 0 and is transformed by the state
 * from CreateState(renderer). In bounds-only mode the points only widen the renderer's bounds and
 * null is returned; otherwise a ShapeGroup with the default line style is built. The command is
 * counted as one graphical primitive element.
 */
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Enums;
using System.Collections.Generic;

internal sealed class PolylineConverter2 : CgmCommandBase
{
    public override Dictionary<ClassCode, int> ClassCodeCounts() {
        Dictionary<ClassCode, int> counts = new Dictionary<ClassCode, int>();
        counts.Add(ClassCode.GraphicalPrimitiveElements, 1);
        return counts;
    }

    public override ShapeGroup ConvertCommand(ZenviNor.FileFormats.Cgm.Commands.Command command, CgmRenderer renderer, bool boundsOnly) {
        // This is a direct cast, so a command of another type throws InvalidCastException; a null
        // point list yields null.
        var polyline = (ZenviNor.FileFormats.Cgm.Commands.Polyline)command;
        if (polyline.Points == null) {
            return null;
        }
        List<Vector3D2> points;
        points = new List<Vector3D2>();
        foreach (ZenviNor.FileFormats.Cgm.Classes.CgmPoint cgmPoint in polyline.Points) {
            ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(cgmPoint.X, cgmPoint.Y, 0);
            var transform = CreateState(renderer);
            point.TransformPoint(transform);
            points.Add(new Vector3D2(point.X, point.Y, point.Z));
        }
        if (boundsOnly) {
            renderer.ExpandBounds(points);
            return null;
        }
        else {
            ShapeGroup group = ShapeGroup.FromShapes(points.ToArray(), false);
            ApplyDefaultLineStyle(group, renderer, command);
            return group;
        }
    }
}
