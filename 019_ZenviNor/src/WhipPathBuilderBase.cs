/// <summary>
/// Builds a path from the DWF Whip logical points in the range [startInd, endInd). Each point
/// becomes a 2D vector and, when vectorization parameters with a non-identity affine matrix are
/// given, is mapped in place using a clone of itself as the source. A range with endInd below
/// startInd throws when the array is created.
/// </summary>
internal abstract class WhipPathBuilderBase : DrawableElementFactory
{
    protected PathGeometry3 CreatePath(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] points, int startInd, int endInd,
        bool isClosed, CodecBase strVectorizationParams)
    {
        Vector3D2[] logPoints = new Vector3D2[endInd - startInd];
        for (int i = startInd; i < endInd; i++)
        {
            // handle affine and perspective parameters
            logPoints[i - startInd] = new Vector3D2(points[i].X, points[i].Y);
            if (strVectorizationParams != null && !strVectorizationParams.IsAffineMatrixIdentity())
            {
                strVectorizationParams.ApplyAffinePerspective(PointExtensions2.Clone(logPoints[i - startInd]), ref logPoints[i - startInd]);
            }
        }
        return PathGeometry3.FromPointsAndClosed(logPoints, isClosed);
    }
}
