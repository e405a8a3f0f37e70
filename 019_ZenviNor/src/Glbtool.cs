/*
 * Builds short readable descriptions of GLB accessors and buffer views, and writes triangle lists
 * as text meshes with shared vertices. Each description is put together from formatted
 * resource-table pieces, and several pieces are added only when a value is nonzero or a flag is
 * set. An export removes duplicate corners through a tolerance-keyed dictionary, emits the vertex
 * list and then the face index triples. The material variant adds one normal per face, paired with
 * each corner.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenviNor.FileFormats.GLB;

internal static class AccessorFormatting
{
    /// <summary>
    /// Maps eleven specific strings to replacement strings by exact, case-sensitive comparison. Any
    /// other input, null included, is returned unchanged.
    /// </summary>
    internal static string NormalizeTypeName(string type)
    {
        if (type == ResourceStrings2.GetString(-923276895))
            return ResourceStrings2.GetString(-923356599);
        if (type == ResourceStrings2.GetString(-923359422))
            return ResourceStrings2.GetString(-923356578);
        if (type == ResourceStrings2.GetString(-923359403))
            return ResourceStrings2.GetString(-923356637);
        if (type == ResourceStrings2.GetString(-923356632))
            return ResourceStrings2.GetString(-923356614);
        if (type == ResourceStrings2.GetString(-923356659))
            return ResourceStrings2.GetString(-923356641);
        if (type == ResourceStrings2.GetString(-923356190))
            return ResourceStrings2.GetString(-923356175);
        if (type == ResourceStrings2.GetString(-923356224))
            return ResourceStrings2.GetString(-923356193);
        if (type == ResourceStrings2.GetString(-923359449))
            return ResourceStrings2.GetString(-923356242);
        if (type == ResourceStrings2.GetString(-923359448))
            return ResourceStrings2.GetString(-923356239);
        if (type == ResourceStrings2.GetString(-923359431))
            return ResourceStrings2.GetString(-923356284);
        if (type == ResourceStrings2.GetString(-923359479))
            return ResourceStrings2.GetString(-923356265);
        return type;
    }

    public static string Describe(this GlbAccessorSpec spec)
    {
        string result = NormalizeTypeName(spec.Type);
        // Offset and stride are added only when nonzero, so a tightly packed accessor at offset 0
        // is described by its type name followed by its component type and count.
        if (spec.ByteOffset != 0)
            result += string.Format(ResourceStrings2.GetString(-923356262), spec.ByteOffset);
        if (spec.ByteStride != 0)
            result += string.Format(ResourceStrings2.GetString(-923356345), spec.ByteStride);
        result += string.Format(ResourceStrings2.GetString(-923356380), FloatChecker.GetTypeName(spec.ComponentType, spec.Dimensions, spec.Normalized), spec.Count);
        return result;
    }

    public static string Describe(this BufferView m)
    {
        string result = string.Empty;

        // The vertex flag is checked first, so a view flagged as both vertex and index gets the
        // vertex label, and a view with neither flag gets the third label.
        if (m.IsVertexBuffer)
        {
            result += ResourceStrings2.GetString(-923356364);
        }
        else if (m.IsIndexBuffer)
        {
            result += ResourceStrings2.GetString(-923356414);
        }
        else
        {
            result += ResourceStrings2.GetString(-923356399);
        }

        System.ArraySegment<byte> content = m.Content;

        result += string.Format(ResourceStrings2.GetString(-923355921), m.LogicalIndex);
        // This is the byte length of the content segment, not an element count.
        result += string.Format(ResourceStrings2.GetString(-923355912), content.Count);
        // Stride is added only when positive, so a packed view (stride 0) has no stride part.
        if (m.ByteStride > 0)
            result += string.Format(ResourceStrings2.GetString(-923355939), m.ByteStride);

        return result;
    }

    public static string DescribeAccessor(this Accessor m)
    {
        // A single template filled with the component type name and the element count, with no
        // buffer information.
        string result = ResourceStrings2.GetString(-923356026);
        return string.Format(result, FloatChecker.GetTypeName(m.Encoding, m.Dimensions, m.Normalized), m.Count);
    }

    public static string DescribeAccessorBuffer(this Accessor m)
    {
        string result = string.Empty;

        // The accessor must have a source buffer view, whose flags choose the label in the same
        // order as the buffer view description.
        var sourceBuffer = m.SourceBufferView;
        if (sourceBuffer.IsVertexBuffer)
        {
            result += ResourceStrings2.GetString(-923356059);
        }
        else if (sourceBuffer.IsIndexBuffer)
        {
            result += ResourceStrings2.GetString(-923356046);
        }
        else
        {
            result += ResourceStrings2.GetString(-923354968);
        }

        result += string.Format(ResourceStrings2.GetString(-923356096), sourceBuffer.LogicalIndex);
        // The accessor's own index and its byte offset into the view share one formatted part.
        result += string.Format(ResourceStrings2.GetString(-923356123), m.LogicalIndex, m.ByteOffset);
        result += string.Format(ResourceStrings2.GetString(-923355672), FloatChecker.GetTypeName(m.Encoding, m.Dimensions, m.Normalized), m.Count);
        // The sparse marker is appended only for sparse accessors.
        if (m.IsSparse) result += ResourceStrings2.GetString(-923355691);
        return result;
    }

    internal static string FormatNamedAccessor(string k, Accessor v)
    {
        // Normalizes the attribute name, then joins it to the component type name with a fixed
        // separator.
        k = NormalizeTypeName(k);
        var t = FloatChecker.GetTypeName(v.Encoding, v.Dimensions, v.Normalized);
        return k + ResourceStrings2.GetString(-923333581) + t;
    }

    internal static string FormatNamedAccessorAlt(string k, Accessor v)
    {
        // For the same inputs this gives the same text as FormatNamedAccessor.
        k = NormalizeTypeName(k);
        var t = FloatChecker.GetTypeName(v.Encoding, v.Dimensions, v.Normalized);
        return k + ResourceStrings2.GetString(-923333581) + t;
    }
}

/// <summary>
/// Writes triangles as text with shared vertices. The vertex index map is an instance field that is
/// cleared at the start of each export, so every file gets its own indices.
/// </summary>
internal sealed class MeshExporter
{
    private readonly List<Vector3D2> _vertices;
    private readonly List<Vector3D2> _normals;

    /// <summary>
    /// Maps each distinct vertex to its output index. Lookups go through the tolerance comparer, so
    /// vectors within 1e-6 share one key.
    /// </summary>
    private readonly Dictionary<Vector3D2, int> _vertIndices;
    /// <summary>
    /// The same comparer also matches normals in the material export.
    /// </summary>
    private readonly ToleranceVectorComparer _verticesComparer;
    private int _baseIndex;

    internal MeshExporter()
    {
        _vertices = new List<Vector3D2>();
        _normals = new List<Vector3D2>();

        _verticesComparer = new ToleranceVectorComparer(1e-6);
        _vertIndices = new Dictionary<Vector3D2, int>(_verticesComparer);

        // A base of 1 makes the first emitted vertex and the first normal number 1 rather than 0.
        _baseIndex = 1;
    }

    internal void ExportObj(List<YmiTriple> triangles, string path)
    {
        List<string> lines = new List<string>();
        // Two header lines: a fixed one, then one carrying the triangle count.
        lines.Add(ResourceStrings2.GetString(-923331376));
        lines.Add(string.Format(ResourceStrings2.GetString(-923331395), triangles.Count));

        int[] vertexReference;

        var vertexMapping = new List<Vector3D2>();
        var faceIndices = new List<int>();
        _vertIndices.Clear();

        foreach (var t in triangles)
        {
            vertexReference = new int[3];

            for (int i = 0; i < 3; i++)
            {
                Vector3D2 v = (i == 0) ? t.GetFirst() : (i == 1) ? t.GetSecond() : t.GetThird();
                if (!_vertIndices.TryGetValue(v, out int pos))
                {
                    // A new vertex's index is the current list size plus the base. For triangles
                    // (A,B,C) and (A,C,D), A..D are numbered 1..4 and the faces become 1 2 3 and 1
                    // 3 4.
                    pos = vertexMapping.Count + _baseIndex;
                    vertexMapping.Add(v);
                    _vertIndices[v] = pos;
                }
                {
                    vertexReference[i] = pos;
                }
            }
            faceIndices.Add(vertexReference[0]);
            faceIndices.Add(vertexReference[1]);
            faceIndices.Add(vertexReference[2]);
        }

        // vertices
        foreach (var v in vertexMapping)
        {
            // Swapping commas for dots keeps decimal points as dots when the current culture
            // formats numbers with a comma.
            lines.Add(string.Format(ResourceStrings2.GetString(-923331434), v.GetX(), v.GetY(), v.GetZ()).Replace(',', '.'));
        }

        // face indices
        for (int i = 0; i < faceIndices.Count; i += 3)
        {
            // faceIndices always grows in whole triples, so i + 1 and i + 2 stay in range.
            lines.Add(string.Format(ResourceStrings2.GetString(-923331479), faceIndices[i], faceIndices[i + 1], faceIndices[i + 2]));
        }

        // Writes every line in one call, replacing any existing file at path.
        File.WriteAllLines(path, lines);
    }

    internal void ExportObjWithMaterial(List<YmiTriple> triangles, string path, DimensionBase material)
    {
        var lines = new List<string>();

        lines.Add(ResourceStrings2.GetString(-923331376));
        lines.Add(string.Format(ResourceStrings2.GetString(-923331395), triangles.Count));
        // A third header line names the material's runtime type, or uses a fallback resource
        // string when material is null.
        lines.Add(ResourceStrings2.GetString(-923331515) + (material?.GetType().Name ?? ResourceStrings2.GetString(-923331501)));

        int[] indicesReference;

        var vertexMapping = new List<Vector3D2>();
        var normalMapping = new List<Vector3D2>();
        _vertIndices.Clear();

        var faceIndices = new List<int>();
        var faceNormals = new List<int>();

        foreach (var t in triangles)
        {
            indicesReference = new int[3];
            var normalsReference = new int[3];

            for (int i = 0; i < 3; i++)
            {
                Vector3D2 v;
                // The default branch is never reached because i only runs from 0 to 2.
                switch (i) { case 0: v = t.GetFirst(); break; case 1: v = t.GetSecond(); break; case 2: v = t.GetThird(); break; default: v = default; break; };

                if (!_vertIndices.TryGetValue(v, out int pos))
                {
                    pos = vertexMapping.Count + _baseIndex;
                    vertexMapping.Add(v);
                    _vertIndices[v] = pos;
                }
                indicesReference[i] = pos;

                // The normal depends only on the triangle, so all three corners of a face get the
                // same normal index. It is recomputed for each corner.
                var n = GetPerFaceVertexNormal(t);
                // A linear search with the tolerance comparer, so each lookup costs time in
                // proportion to the number of distinct normals found so far.
                if (!normalMapping.Contains(n, _verticesComparer))
                {
                    normalMapping.Add(n);
                }
                // The index is found with the same tolerance comparer used for the match above.
                normalsReference[i] = normalMapping.FindIndex(x => _verticesComparer.Equals(x, n)) + _baseIndex;
            }
            faceIndices.Add(indicesReference[0]);
            faceIndices.Add(indicesReference[1]);
            faceIndices.Add(indicesReference[2]);

            faceNormals.Add(normalsReference[0]);
            faceNormals.Add(normalsReference[1]);
            faceNormals.Add(normalsReference[2]);
        }

        // vertices definition
        foreach (var v in vertexMapping)
        {
            lines.Add(string.Format(ResourceStrings2.GetString(-923331434), v.GetX(), v.GetY(), v.GetZ()).Replace(',', '.'));
        }

        // normals definition
        foreach (var n in normalMapping)
            lines.Add(string.Format(ResourceStrings2.GetString(-923331547), n.GetX(), n.GetY(), n.GetZ()).Replace(',', '.'));

        // print faces in [v,vn] pairs order
        for (int i = 0; i < faceIndices.Count; i += 3)
        {
            // Each face line alternates vertex and normal indices per corner; the first face of a
            // fresh export gives 1,1,2,1,3,1.
            lines.Add(string.Format(ResourceStrings2.GetString(-923331577), faceIndices[i], faceNormals[i], faceIndices[i + 1], faceNormals[i + 1], faceIndices[i + 2], faceNormals[i + 2]));
        }

        File.WriteAllLines(path, lines);
    }

    // (quick) definition of a triangle normal.
    private static Vector3D2 GetPerFaceVertexNormal(YmiTriple face)
    {
        // Both edges start at the first corner, so the cross product's direction follows the
        // corner order, and reversing the winding flips the normal.
        Vector3D2 nB = face.GetSecond() - face.GetFirst();
        Vector3D2 nC = face.GetThird() - face.GetFirst();

        var faceNormalDir = Vector3D2.NormalizedCross(nB, nC);

        return faceNormalDir;
    }
}
