/*
 * Helpers over a Transform2, each rejecting null: map the point (v, v) and keep its X, test ayou
 * and ayox for zero, or build a Transform2 from just those two with every other argument zero.
 */
using System;

internal static class MatrixHelper
{
    public static float TransformCoordinate(Transform2 startPoint, float v)
    {
        if (startPoint == null)
            throw new ArgumentNullException("startPoint");
        return (float)startPoint.ayod(new Vector3D2(v, v)).GetX();
    }

    public static bool HasVisibleExtent(Transform2 scaleLine)
    {
        if (scaleLine == null)
            throw new ArgumentNullException("scaleLine");
        // Rounding to five places first means a value such as 0.000004 counts as zero.
        if ((Math.Round(scaleLine.ayou(), 5) == 0) || (Math.Round(scaleLine.ayox(), 5) == 0))
            return false;
        return true;
    }

    public static Transform2 CreateOffsetMatrix(Transform2 scaleLine)
    {
        if (scaleLine == null)
            throw new ArgumentNullException("scaleLine");
        return new Transform2(scaleLine.ayou(), 0, 0, scaleLine.ayox(), 0, 0);
    }
}
