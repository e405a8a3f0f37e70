/*
 * Turns each face of a U3d author mesh into a three-point path, transformed by the given matrix,
 * with cancellation checked once per face; models that are not author meshes produce nothing.
 */
using System.Collections.Generic;
using global::ZenviNor.FileFormats.U3d.Elements;
using global::ZenviNor.ImageOptions;

internal sealed class U3dMeshRenderer : U3dSceneConverter
{
    internal override DisplayMode CreateSceneContext()
    {
        return DisplayMode.Fan;
    }

    internal override IEnumerable<WeightedTarget> EnumerateEntities(U3dModel model, U3dImageRenderer renderer, Matrix4 transform)
    {
        U3dAuthorMesh mesh = model as U3dAuthorMesh;
        if (mesh == null)
        {
            yield break;
        }
        // One three-slot array is refilled for every face.
        Vector3D2[] points = new Vector3D2[3];
        foreach (U3dAuthorFace face in mesh.faces)
        {
            renderer.GetCancellationToken().ThrowIfCancellationRequested();
            int positionCount = mesh.positions.Length;
            // The checks run on the int-cast indices, so a face with any negative index, or one at
            // or past positions.Length, is skipped instead of throwing.
            if ((int)face.FirstIndex < 0 || (int)face.FirstIndex >= positionCount || (int)face.SecondIndex < 0 || (int)face.SecondIndex >= positionCount || (int)face.ThirdIndex < 0 || (int)face.ThirdIndex >= positionCount)
            {
                continue;
            }
            points[0] = ToPoint3D(mesh.positions[(int)face.FirstIndex]);
            points[1] = ToPoint3D(mesh.positions[(int)face.SecondIndex]);
            points[2] = ToPoint3D(mesh.positions[(int)face.ThirdIndex]);
            foreach (Vector3D2 point in points)
            {
                TransformPoint(point, transform);
            }
            // Wireframe mode builds a closed outline, and other modes use the open point path.
            yield return new WeightedTarget
            {
                ezan = renderer.RenderMode == RenderMode3D.Wireframe ? PathGeometry3.FromPointsAndClosed(points, true) : PathGeometry3.FromPoints(points)
            };
        }
    }
}
