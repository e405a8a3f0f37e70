/*
 * Turns mesh index pairs into two-point line segments and builds a styled line shape from them.
 * GetVertexGroups looks up the positions at each pair's Row and Column indices. It returns null
 * rather than an empty list when the mesh has no pairs. CreateShape transforms the vertices by the
 * matrix and joins the first two into a line coloured through ApplyLineStyle.
 */
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using System;
using System.Collections.Generic;

internal sealed class LineGeometryBuilder : PrimitiveBuilderBase
{
    public override int CountPrimitives()
    {
        return 2;
    }

    public override List<PrimitiveType> GetPrimitiveTypes()
    {
        return new List<PrimitiveType>{ PrimitiveType.LINES, PrimitiveType.LINE_LOOP, PrimitiveType.LINE_STRIP };
    }

    public override List<System.Numerics.Vector3[]> GetVertexGroups(IMeshData2 meshData)
    {
        List<System.Numerics.Vector3[]> list = new List<System.Numerics.Vector3[]>();
        foreach (IndexPair3 current in meshData.GetMeshes())
        {
            list.Add(new System.Numerics.Vector3[]
            {
                    meshData.GetPosition(current.Row),
                    meshData.GetPosition(current.Column)
            });
        }
        // An empty result is reported as null.
        if (list.Count <= 0)
        {
            return null;
        }
        return list;
    }

    public override ShapeGroup CreateShape(System.Numerics.Vector3[] vertices, GltfRasterizer rasterizer, ColorRgba color, System.Numerics.Matrix4x4 m)
    {
        // An empty vertex array produces no shape.
        if (vertices.Length == 0)
        {
            return null;
        }
        List<Vector3D2> list = new List<Vector3D2>();
        foreach (System.Numerics.Vector3 vector in vertices)
        {
            // Vector3.Transform treats the vertex as a position, so the matrix's translation
            // applies.
            System.Numerics.Vector3 vector2 = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(vector.X, vector.Y, vector.Z), m);
            list.Add(new Vector3D2(vector2.X, vector2.Y, vector2.Z));
        }
        // Only the first two transformed vertices become the line's ends.
        ShapeGroup line = ShapeGroup.FromShapeUnion(list[0], list[1]);
        this.ApplyLineStyle(line, rasterizer, color);
        return line;
    }
}
