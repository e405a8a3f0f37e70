/*
 * Reads an arc from a tool cursor and appends it to the drawing model. The header is consumed in
 * order as seven numbers: two for a start, three single values, then two for an end. The curve is
 * built from the cursor's current position and appended to the last point sequence of the model's
 * last path. Afterwards the cursor's position is moved to the end point and its current tool is
 * replaced, so the next command continues from there.
 */
using System;
using System.Collections.Generic;

internal sealed class ArcSegmentBuilder : IPathResolver {
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsResolved() {
        return false;
    }

    public void Resolve(IToolCursor reader, ref TextScanner header, ref ShapeGroup model) {
        if (reader == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394555));
        if (model == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394550));

        // Each GetValues call consumes the next values from the header, so the reads must stay in
        // this order. Any group that comes back short throws the same exception.
        int requiredDoublesCountForStart = 2;
        double[] start = reader.GetValues(ref header, requiredDoublesCountForStart);
        if (start.Length != requiredDoublesCountForStart)
            throw new Exception(ResourceStrings2.GetString(-923394529));

        requiredDoublesCountForStart = 1;
        double[] endParamStart = reader.GetValues(ref header, requiredDoublesCountForStart);
        if (endParamStart.Length != requiredDoublesCountForStart)
            throw new Exception(ResourceStrings2.GetString(-923394529));

        requiredDoublesCountForStart = 1;
        double[] startTangentZero = reader.GetValues(ref header, requiredDoublesCountForStart);
        if (startTangentZero.Length != requiredDoublesCountForStart)
            throw new Exception(ResourceStrings2.GetString(-923394529));

        requiredDoublesCountForStart = 1;
        double[] scalingFactor = reader.GetValues(ref header, requiredDoublesCountForStart);
        if (scalingFactor.Length != requiredDoublesCountForStart)
            throw new Exception(ResourceStrings2.GetString(-923394529));

        requiredDoublesCountForStart = 2;
        double[] end = reader.GetValues(ref header, requiredDoublesCountForStart);
        if (end.Length != requiredDoublesCountForStart)
            throw new Exception(ResourceStrings2.GetString(-923394529));

        // With no position yet, the arc is taken to start at the origin, so the reads below never
        // see null.
        if (reader.GetPosition() == null)
            reader.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(0, 0));

        // The current position is the curve's first point; the arc is computed from it towards the
        // end point.
        double[] firstPoint = new double[] {
            reader.GetPosition().X,
            reader.GetPosition().Y
        };

        Vector3D2[] curvePoints;

        bool success = CurveGeometry.TryBuildArc(
            start,
            endParamStart[0],
            startTangentZero[0],
            scalingFactor[0],
            firstPoint,
            end,
            out curvePoints
        );

        if (!success)
            throw new Exception(ResourceStrings2.GetString(-923394097));

        // An empty model first gets a path, so the last-child lookup below has something to
        // inspect.
        if (model.ChildCount() <= 0)
            model.AddChild(new PathGeometry3());

        // If the last child is not a path, a new path is created and attached to the model,
        // so the points added to it are kept there.
        PathGeometry3 layer = model[model.ChildCount() - 1] as PathGeometry3;
        if (layer == null) {
            layer = new PathGeometry3();
            model.AddChild(layer);
        }

        // The last point sequence is taken off the path, extended with the arc points and added
        // back as a new sequence, which keeps the path's last sequence growing contiguously.
        PointSequence3 vector = null;

        if (layer.ChildCount() > 0) {
            vector = layer[layer.ChildCount() - 1] as PointSequence3;
            layer.RemoveChild(vector);
        }

        List<Vector3D2> points = new List<Vector3D2>();

        // With no earlier sequence, the new one starts at the current position, so the stored
        // polyline begins where the arc begins.
        if (vector != null) {
            points.AddRange(vector.GetPoints());
        }
        else {
            points.Add(new Vector3D2(reader.GetPosition().X, reader.GetPosition().Y));
        }

        points.AddRange(curvePoints);

        // Moving the position to the end point lets a following segment chain on from where this
        // arc stopped.
        reader.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(end[0], end[1]));
        layer.AddChild(new PointSequence3(points.ToArray()));
        reader.SetCurrentTool(new EntityFactory7());
    }
}
