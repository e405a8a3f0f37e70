/*
 * Places copies along a path of control points. RenderPolyline sets up one transform at each
 * interior point. ProcessPath adds new canvases, each with a fresh transform, to the tool and to
 * the caller's lists. GetPropertyKey supplies a key string from the string table.
 */
using System;
using Aspose.Rendering;
using System.Collections.Generic;

internal sealed class CurveSegmentBuilder : PathRenderer3
{
    /// <summary>
    /// The first and last points serve only as neighbours. Interior point i gets transform i-1, so
    /// 5 points need at least 3 transforms, and any entries beyond that are left untouched.
    /// </summary>
    protected override void RenderPolyline(System.Drawing.PointF[] controlPoints, float scale, float angle, List<Transform2D> controlPointsArgsList, float rotationCenterX, float rotationCenterY, float startAngle, bool autoOrient, float offsetX, float offsetY)
    {
        int cpCount = controlPoints.Length;
        if (cpCount < 3)
        {
            throw new ArgumentException(StringTable.GetString(1522560048));
        }
        int num = controlPointsArgsList.Count;
        int num2 = cpCount - 2;
        if (num < num2)
        {
            throw new ArgumentException(string.Format(StringTable.GetString(1522560241), (object)num2));
        }
        // With autoOrient set, this value is overwritten at every point, so startAngle has no
        // effect in that case.
        float num3 = startAngle;
        for (int i = 1; i <= num2; i++)
        {
            Transform2D transform = controlPointsArgsList[i - 1];
            System.Drawing.PointF pointF = controlPoints[i - 1];
            System.Drawing.PointF pointF2 = controlPoints[i];
            System.Drawing.PointF pointF3 = controlPoints[i + 1];
            if (autoOrient)
            {
                float x = pointF.X;
                float x2 = pointF2.X;
                float x3 = pointF3.X;
                float y = pointF.Y;
                float y2 = pointF2.Y;
                float y3 = pointF3.Y;
                float num4 = x3 - x2;
                // Worked example: an incoming segment at 0° and an outgoing one at 90° give a
                // rotation of 0.5 × (90 + 0) = 45°. Without autoOrient, startAngle is used at
                // every point.
                float num5 = (float)(Math.Atan2(y3 - y2, num4) * 180.0 / Math.PI);
                num4 = x2 - x;
                num3 = (float)(Math.Atan2(y2 - y, num4) * 180.0 / Math.PI);
                num3 = 0.5f * (num5 + num3);
            }
            // The four operations are applied to the transform in this order: move to the point,
            // rotate, scale by offsetX and offsetY, then translate by scale and angle as x and y.
            // Reordering them changes the result, because rotation and scaling do not commute with
            // translation.
            transform.Translate(pointF2.X, pointF2.Y);
            transform.Rotate(num3);
            transform.Scale(offsetX, offsetY);
            transform.Translate(scale, angle);
        }
    }

    protected override void ProcessPath(GarmenixCanvas tool, System.Drawing.PointF[] controlPoints, ref List<GarmenixCanvas> tools, ref List<Transform2D> transforms)
    {
        // One new canvas is added per point beyond the third: 5 points add 2, and 3 or fewer
        // points add none.
        int num = controlPoints.Length - 3;
        if (num <= 0)
        {
            return;
        }
        for (int i = 0; i < num; i++)
        {
            GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
            garmenixCanvas.akwv(new Transform2D());
            tools.Add(garmenixCanvas);
            transforms.Add(garmenixCanvas.akwu());
            // Each canvas is also passed to tool.qoz. The transform added to transforms is the one
            // read back from the canvas with akwu.
            tool.qoz(garmenixCanvas);
        }
    }

    protected override string GetPropertyKey()
    {
        return StringTable.GetString(1522560144);
    }
}
