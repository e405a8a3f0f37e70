/*
 * Labelled list of 3D points whose centroid is their arithmetic mean.
 */
using System.Collections.Generic;

internal sealed class PointCluster
{
    public List<Vector3D2> Points;
    public string Label;

    public PointCluster(List<Vector3D2> points, string label)
    {
        Points = points;
        Label = label;
    }

    public Vector3D2 GetCentroid()
    {
        // An empty list returns the origin instead of dividing by zero.
        if (Points.Count == 0)
        {
            return new Vector3D2(0d, 0d, 0d);
        }
        Vector3D2 sum = new Vector3D2(0d, 0d, 0d);
        foreach (Vector3D2 point in Points)
        {
            sum += point;
        }
        // The reciprocal is computed in float and then widened; for 3 points the factor is 1f/3 ≈
        // 0.33333334.
        return sum * (double)(1f / Points.Count);
    }
}
