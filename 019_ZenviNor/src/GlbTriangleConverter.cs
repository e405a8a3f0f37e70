/*
 * Turns mesh triangles into path shapes. GetVertexGroups reads each triangle index record from the
 * mesh and gathers its three corner positions into one array. CreateShape transforms one such
 * array by the world matrix into a ShapeGroup and then applies line style. CountPrimitives and
 * GetPrimitiveTypes report the three triangle topologies handled.
 */
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.ImageOptions;

internal sealed class GlbTriangleConverter : PrimitiveBuilderBase
{
    public override int CountPrimitives()
    {
        return 3;
    }

    public override List<PrimitiveType> GetPrimitiveTypes()
    {
        return new List<PrimitiveType>() { PrimitiveType.TRIANGLES, PrimitiveType.TRIANGLE_STRIP, PrimitiveType.TRIANGLE_FAN };
    }

    public override List<Vector3[]> GetVertexGroups(IMeshData2 primitive)
    {
        List<Vector3[]> vertexArray = new List<Vector3[]>();
        foreach (TriangleIndex v in primitive.GetNodes())
        {
             vertexArray.Add(new Vector3[] {
                     primitive.GetPosition(v.A),
                     primitive.GetPosition(v.B),
                     primitive.GetPosition(v.C),
                 }
            );
        }
        // Null, not an empty list, when the mesh yields no triangles.
        return vertexArray.Count > 0 ? vertexArray : null;
    }

    public override ShapeGroup CreateShape(Vector3[] primitiveVertices, GltfRasterizer data, ColorRgba vertexKey, Matrix4x4 worldMatrix)
    {
        if (primitiveVertices.Length == 0)
        {
            return null;
        }

        ShapeGroup result = new ShapeGroup();

        List<Vector3D2> tempVertex = new List<Vector3D2>();
        foreach (Vector3 v in primitiveVertices)
        {
            Vector3 vector = Vector3.Transform(new Vector3(v.X, v.Y, v.Z), worldMatrix);
            tempVertex.Add(new Vector3D2(vector.X, vector.Y, vector.Z));
        }

        // In wireframe mode the path is closed so the edge from the last vertex back to the first
        // is drawn; otherwise the open point path is used.
        if (data.GetRenderMode() == RenderMode3D.Wireframe)
        {
            result.AddChild(PathGeometry3.FromPointsAndClosed(tempVertex.ToArray(), true));
        }
        else
        {
            result.AddChild(PathGeometry3.FromPoints(tempVertex.ToArray()));
        }

        ApplyLineStyle(result, data, vertexKey);

        return result;
    }
}
