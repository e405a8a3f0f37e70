/// <summary>
/// Places copies of a shape along a polyline by filling one transform for each interior control
/// point. ExpandPathPoints adds one child group with a fresh transform for every point beyond the
/// first three, keeping the node and transform lists aligned. DrawPathSegments then walks the
/// interior points in order. It updates each transform from the point, an angle, the scale factors
/// and the end point.
/// </summary>
internal sealed class PathFigureBuilder : ShapeRenderer2
{
    protected override void DrawPathSegments(System.Drawing.PointF[] controlPoints, float endPointX, float endPointY, System.Collections.Generic.List<TransformMatrix> bezierTransforms, float width, float height, float angle, bool setupAngleAutomatically, float scaleX, float scaleY)
    {
        int pointCount = controlPoints.Length;
        int transformCount = bezierTransforms.Count;
        var segmentCount = pointCount - 2;
        // At least three points are needed so every interior point has two neighbours. Five points
        // give three segments and need at least three transforms.
        if (pointCount < 3)
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312813579));
        }

        if (transformCount < segmentCount)
        {
            throw new System.ArgumentException(string.Format(StringDecoder.DecodeString(312814538), segmentCount));
        }

        float currentAngle = angle;
        for (int i = 1; i <= segmentCount; i++)
        {
            // Interior point i drives the transform at index i - 1, so transforms are consumed
            // from the start of the list.
            var matrix = bezierTransforms[i - 1];
            float deltaX; float nextAngle;
            var previousPoint = controlPoints[i - 1];
            var currentPoint = controlPoints[i];
            var nextPoint = controlPoints[i + 1];
            // The angle becomes the mean of the outgoing and incoming directions in degrees, so
            // incoming 0 and outgoing 90 give 45. Otherwise the given angle is used
            // for every point.
            if (setupAngleAutomatically)
            {
                deltaX = nextPoint.X - currentPoint.X;
                nextAngle = (float)(System.Math.Atan2(nextPoint.Y - currentPoint.Y, deltaX) * 180.0 / 3.1415926535897931);
                deltaX = currentPoint.X - previousPoint.X;
                currentAngle = (float)(System.Math.Atan2(currentPoint.Y - previousPoint.Y, deltaX) * 180.0 / 3.1415926535897931);
                currentAngle = 0.5f * (nextAngle + currentAngle);
            }

            // The four calls run in this fixed order on the same matrix for every point.
            matrix.bonq(currentPoint.X, currentPoint.Y);
            matrix.bons(currentAngle);
            matrix.bonp(scaleX, scaleY);
            matrix.bonq(endPointX, endPointY);
        }
    }

    protected override void ExpandPathPoints(ShapeGroup2 curveNode, System.Drawing.PointF[] controlPoints, ref System.Collections.Generic.List<ShapeGroup2> bezierNodes, ref System.Collections.Generic.List<TransformMatrix> bezierTransforms)
    {
        // Three points add no nodes and five add two. With fewer than three the count is negative
        // and the loop adds nothing. Each new group is attached under curveNode and its transform
        // is recorded at the same index.
        int extraCount = controlPoints.Length - 3;
        for (int i = 0; i < extraCount; i++)
        {
            var node = new ShapeGroup2();
            node.SetRenderTransform(new TransformMatrix());
            bezierNodes.Add(node);
            bezierTransforms.Add(node.RenderTransform);
            curveNode.AddChild(node);
        }
    }

    /// <summary>
    /// Returns a constant string.
    /// </summary>
    protected override string __n409dfededf9e12e679365000()
    {
        return StringDecoder.DecodeString(312814507);
    }
}
