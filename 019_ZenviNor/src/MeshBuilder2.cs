/*
 * Holds a mesh as flat coordinate data plus face-index data, flags and a count. As a factory it
 * produces either an EntryBundle holding a transformed copy of itself or a MeshBuilder3 record
 * with merged vertices and an edge list. Both paths take an optional localization transform,
 * subtract ShiftPoint when it is set and non-zero, and map every point through that transform.
 * They also take the first ReferencePair in the parameters as extrusion or style data. CanCreate
 * allows both target types only when the low bit of GetOrder() is clear.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class MeshBuilder2 : PathEntityBase, IInstanceFactory
{
    private Vector3D2 shiftPoint;

    private byte flags;

    private int count;

    private int[] faceIndexData;

    /// <summary>
    /// Copies flags, count and the face-index array reference; ShiftPoint is not copied, so the
    /// clone starts without one.
    /// </summary>
    internal MeshBuilder2(MeshBuilder2 clone) : base(clone)
    {
        SetFlags(clone.GetFlags());
        SetCount(clone.GetCount());
        SetFaceIndexData(clone.GetFaceIndexData());
    }

    public Vector3D2 ShiftPoint
    {
        get
        {
            return shiftPoint;
        }

        set
        {
            this.shiftPoint = value;
        }
    }
    internal byte GetFlags()
    {
        return flags;
    }
    internal void SetFlags(byte value)
    {
        this.flags = value;
    }
    internal int GetCount()
    {
        return count;
    }
    internal void SetCount(int value)
    {
        this.count = value;
    }
    internal int[] GetFaceIndexData()
    {
        return faceIndexData;
    }

    internal void SetFaceIndexData(int[] value)
    {
        this.faceIndexData = value;
    }
    [SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        // The drawable receives a clone rather than this builder itself.
        return new DwfMeshDrawable(new MeshBuilder2(this));
    }
    [SpecialName]
    internal override byte GetKind()
    {
        // The kind code is the character S as a byte, 83.
        return Convert.ToByte('S');
    }
    public bool CanCreate(Type type, Transform2 localization)
    {
        if (type == typeof(EntryBundle))
        {
            // Only even order values permit creation.
            return (GetOrder() & 1) == 0;
        }
        else if (type == typeof(CadRecordBase))
        {
            return (GetOrder() & 1) == 0;
        }
        return false;
    }
    public object Create(Type type, Transform2 localization, params object[] parameters)
    {
        if (type == typeof(EntryBundle))
            return CreateEntryBundle(localization, parameters);
        else if (type == typeof(CadRecordBase))
            return CreateRecord(localization, parameters);
        return null;
    }
    private EntryBundle CreateEntryBundle(Transform2 localization, object[] parameters)
    {
        Transform2 objCoordinateSystem = new Transform2();
        // ayos() derives the working transform from localization; without one, a fresh Transform2
        // is used.
        if (localization != null)
            objCoordinateSystem = localization.ayos();
        MeshBuilder2 mesh;
        ReferencePair extrusion = null;
        if (parameters != null)
        {
            // Only the first ReferencePair among the parameters is used; later ones are ignored.
            foreach (object arrayMem in parameters)
            {
                var current = arrayMem as ReferencePair;
                if (current != null)
                {
                    extrusion = current;
                    break;
                }
            }
        }
        {
            double nX = objCoordinateSystem.ayou();
            double nY = objCoordinateSystem.ayow();
            double nZ = objCoordinateSystem.ayov();
            double hX = objCoordinateSystem.ayox();
            double lenOX = Math.Sqrt(nX * nX + nY * nY);
            double lenOY = Math.Sqrt(hX * hX + nZ * nZ);
            // nv is the smaller of two lengths built from transform components. Example: nX 3 and
            // nY 4 give 5, hX 0 and nZ 2 give 2, so nv is 2 and a thickness of 10 becomes 20.
            float nv = (float)Math.Min(lenOX, lenOY);
            // The left half of the pair becomes extrusion settings with scaled thickness and the
            // right half a wrapper of its value; either is null when missing.
            var pat = extrusion != null && extrusion.GetLeft() != null ? new ExtrusionSettings(extrusion.GetLeft().GetThickness() * nv, extrusion.GetLeft().GetTransform(), extrusion.GetLeft().GetValues()) : null;
            PrilatroWrapper mat = extrusion != null && extrusion.GetRight() != null ? new PrilatroWrapper(extrusion.GetRight().GetValue()) : null;
            ReferencePair modext = new ReferencePair(pat, mat);
            mesh = new MeshBuilder2();
            // SetFaceIndexData keeps the same array, so the copy shares face data with this
            // builder; the weights get a new array for the transformed coordinates.
            mesh.SetFaceIndexData(GetFaceIndexData());
            mesh.SetCount(GetCount());
            mesh.SetFlags(GetFlags());
            mesh.SetChildren(GetChildren());
            mesh.SetDegree(GetDegree());
            mesh.SetOrder(GetOrder());
            mesh.SetKnots(GetKnots());
            mesh.SetWeights(new float[GetWeights().Length]);
            // Weights are read as x, y, z triplets. With a length of 7, two triplets are converted
            // and the last slot of the new array stays 0.
            for (int i = 0; i < (GetWeights().Length / 3); i++)
            {
                var pt = new Vector3D2(GetWeights()[i * 3], GetWeights()[i * 3 + 1], GetWeights()[i * 3 + 2]);
                if (ShiftPoint != null && !ShiftPoint.IsZero())
                    pt = pt - ShiftPoint;
                var conv = objCoordinateSystem.ayod(pt);
                mesh.GetWeights()[i * 3] = (float)conv.GetX();
                mesh.GetWeights()[i * 3 + 1] = (float)conv.GetY();
                mesh.GetWeights()[i * 3 + 2] = (float)conv.GetZ();
            }
            // The transformed copy becomes the handler of a single group.
            var group = new ItemGroup(null, false);
            group.SetHandler(mesh);
            var ts = new[]
            {
                group
            };
            return new EntryBundle(ts, modext);
        }
    }
    private CadRecordBase CreateRecord(Transform2 localization, object[] parameters)
    {
        Transform2 objCoordinateSystem = new Transform2();
        if (localization != null)
            objCoordinateSystem = localization.ayos();
        ReferencePair extrusion = null;
        if (parameters != null)
        {
            foreach (object arrayMem in parameters)
            {
                extrusion = arrayMem as ReferencePair;
                if (extrusion != null)
                    break;
            }
        }
        var pmesh = new MeshBuilder3();
        List<VertexLoop2> loops = new List<VertexLoop2>();
        // When GetDegree() has the 4 flag set, face reading starts at offset 2, and TryReadFace is
        // told about the flag.
        int position = (GetDegree() & 4) == 0 ? 0 : 2;
        VertexLoop2 loop;
        // TryReadFace advances position by reference and returns false when no further face can be
        // read.
        while (VertexLoop2.TryReadFace(GetWeights(), GetFaceIndexData(), (GetDegree() & 4) != 0, ref position, out loop))
        {
            loops.Add(loop);
        }
        List<int> indices;
        Dictionary<IndexedPoint, int> points;
        Dictionary<string, Tuple<int, int>> edges;
        // Shared maps let AppendLoop reuse vertex slots across all loops; since IndexedPoint
        // compares by index, points with the same index collapse into one entry.
        BuildIndexMaps(loops, out indices, out points, out edges);
        var vertices = new Cad3DPoint[points.Count];
        // Each map value is the vertex's slot, so vertices are placed by slot rather than
        // enumeration order; the slots must run from 0 to Count minus 1.
        foreach (KeyValuePair<IndexedPoint, int> entry in points)
        {
            var pt = new Vector3D2(entry.Key.GetPoint().X, entry.Key.GetPoint().Y, entry.Key.GetPoint().Z);
            if (ShiftPoint != null && !ShiftPoint.IsZero())
                pt = pt - ShiftPoint;
            pt = objCoordinateSystem.ayod(pt);
            vertices[entry.Value] = new Cad3DPoint(pt.GetX(), pt.GetY(), pt.GetZ());
        }
        pmesh.SetVertices(new List<Cad3DPoint>(vertices));
        pmesh.SetIndices(indices);
        pmesh.SetFaceIndices(new List<int>());
        pmesh.__ndfa833fb1a877ece6f15230a(new List<double>());
        // Each edge adds two indices to the face-index list and a 0 to the double list created by
        // __ndfa833fb1a877ece6f15230a, keeping one double per edge.
        foreach (Tuple<int, int> edge in edges.Values)
        {
            pmesh.GetFaceIndices().Add(edge.Item1);
            pmesh.GetFaceIndices().Add(edge.Item2);
            pmesh.__nb56aae552bdfe21312aaf67c().Add(0d);
        }
        // The chosen ReferencePair is stored even when none was found and it is null.
        pmesh.SetLayerStyle(extrusion);
        return pmesh;
    }
    private void BuildIndexMaps(List<VertexLoop2> loops, out List<int> indices, out Dictionary<IndexedPoint, int> points, out Dictionary<string, Tuple<int, int>> edges)
    {
        indices = new List<int>();
        edges = new Dictionary<string, Tuple<int, int>>();
        points = new Dictionary<IndexedPoint, int>();
        foreach (VertexLoop2 loop in loops)
        {
            loop.AppendLoop(indices, edges, points);
        }
    }
}
