/*
 * Collects the meshes gathered by the MeshExportVisitor base into one triangle list and writes it
 * to the stream as encoded bytes. AfterAccept walks every color-index key, looks up its mesh, and
 * cuts that mesh's polygon index list into groups of at most three. A three-index group becomes a
 * triangle, and a two-index group becomes a triangle closed by an arc midpoint. Each triangle gets
 * three new vertices in a MeshBuffer. A non-empty buffer is packed into a TriangleMesh, converted
 * to bytes and written in one call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.ImageOptions;

internal sealed class DracoExporter3 : MeshExportVisitor
{
    private readonly Stream stream;

    private readonly DracoOptions options;

    internal DracoExporter3(Stream stream, ImageOptionsBase options, Image imageToReplace)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923400008));
        }
        this.stream = stream;
        // A null options value and any value that is not DracoOptions both reach the
        // ArgumentException below.
        this.options = options as DracoOptions;
        if (this.options == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923277191));
        }
    }

    protected override void AfterAccept()
    {
        var result = new MeshBuffer(new List<Vector33>(), new List<int>());
        // Reused across groups, so a two-index group still holds the previous group's third entry;
        // index3 is used only when count is 3.
        int[] vertexIndexes = new int[3];
        foreach (var face in this.GetColorIndices().Keys)
        {
            if (this.GetColorIndices().TryGetValue(face, out var meshIndex))
            {
                if (this.GetMeshes().TryGetValue(meshIndex, out var mesh))
                {
                    int position = 0;
                    // Groups run three indices at a time along the whole list, not per polygon:
                    // 0,1,2,-4 gives a triangle, then a one-index group that reaches the default
                    // case.
                    while (position < mesh.PolygonVerticesIndices.Count)
                    {
                        int count = 0;
                        while (count < vertexIndexes.Length)
                        {
                            vertexIndexes[count] = mesh.PolygonVerticesIndices[position];
                            // A negative entry ends a polygon and is passed through
                            // SimpleMesh.EncodeEndOfPolygon before it is used as a vertex number.
                            bool isEnd = vertexIndexes[count] < 0;
                            position++;
                            count++;
                            if (isEnd)
                            {
                                vertexIndexes[count - 1] = SimpleMesh.EncodeEndOfPolygon(vertexIndexes[count - 1]);
                                break;
                            }
                        }
                        // Vertices is a flat x,y,z array: vertex 5 starts at element 15.
                        int index1 = vertexIndexes[0] * 3;
                        int index2 = vertexIndexes[1] * 3;
                        int index3 = vertexIndexes[2] * 3;
                        switch (count)
                        {
                            case 2:
                                Vector33 pa = new Vector33(mesh.Vertices[index1], mesh.Vertices[index1 + 1], mesh.Vertices[index1 + 2]);
                                Vector33 pb = new Vector33(mesh.Vertices[index2], mesh.Vertices[index2 + 1], mesh.Vertices[index2 + 2]);
                                // If no midpoint is found, the pair adds nothing.
                                if (ArcInterpolator.TryGetArcMidpoint(pa, pb, out Vector33 pc))
                                {
                                    // Vertices are never shared: the first triangle takes indices
                                    // 0,1,2 and the next takes 3,4,5.
                                    int offset = result.Vertices.Count;
                                    result.Vertices.Add(pa);
                                    result.Vertices.Add(pb);
                                    result.Vertices.Add(pc);
                                    result.Indices.AddRange(new[] { offset, offset + 1, offset + 2 });
                                }
                                break;
                            case 3:
                                var p3 = new Vector33(mesh.Vertices[index1], mesh.Vertices[index1 + 1], mesh.Vertices[index1 + 2]);
                                var p4 = new Vector33(mesh.Vertices[index2], mesh.Vertices[index2 + 1], mesh.Vertices[index2 + 2]);
                                var p5 = new Vector33(mesh.Vertices[index3], mesh.Vertices[index3 + 1], mesh.Vertices[index3 + 2]);
                                int offset2 = result.Vertices.Count;
                                result.Vertices.Add(p3);
                                result.Vertices.Add(p4);
                                result.Vertices.Add(p5);
                                result.Indices.AddRange(new[] { offset2, offset2 + 1, offset2 + 2 });
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }
                }
            }
        }
        // An empty result writes nothing.
        if (result.Vertices.Count > 0 && result.Indices.Count > 0)
        {
            TriangleMesh triangleMesh = new TriangleMesh();
            // The vertex list is viewed as raw bytes, and the accessor reads them as three FLOAT32
            // values per position.
            Span<byte> bytes = MemoryMarshal.AsBytes(result.Vertices.ToArray().AsSpan());
            DataAccessor accessor = new DataAccessor(VertexAttribute2.Position, ArrayElementType.FLOAT32, 3, false, -1, 0, new ByteBuffer9(bytes));
            triangleMesh.AddEntity(accessor);
            triangleMesh.GetIndices().SetValues(result.Indices.ToArray());
            triangleMesh.SetPointCount(result.Vertices.Count);
            VertexLayout layout = new VertexLayout();
            var content = ImageBytesConverter.ToByteArray(triangleMesh, layout);

            this.stream.Write(content, 0, content.Length);
        }
    }

    /// <summary>
    /// The readonly fields fix which lists are held, but the lists stay mutable and are shared by
    /// every copy of the struct.
    /// </summary>
    private struct MeshBuffer
    {
        public readonly List<Vector33> Vertices;

        public readonly List<int> Indices;

        public MeshBuffer(List<Vector33> vertices, List<int> indices)
        {
            Vertices = vertices;
            Indices = indices;
        }
    }
}
