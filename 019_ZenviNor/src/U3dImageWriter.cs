/*
 * Collects meshes through the visitor base and, in AfterAccept, turns them into one U3D triangle
 * mesh and one U3D line set that a scene writer saves to the given stream. For each render
 * material, the polygon index list of its mesh is cut into groups of at most three vertices: pairs
 * become lines and triples become faces. Vertices are merged per set through a sorted dictionary
 * keyed by a Vector3Comparer built with 1e-05. Materials are numbered per set in first-seen order.
 */
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.U3d.Elements;
using ZenviNor.ImageOptions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class U3dImageWriter : MeshExportVisitor
{
    private readonly Stream stream;
    private readonly U3dOptions options;

    /// <summary>
    /// Initializes a new instance of the <see cref="U3dImageWriter"/> class.
    /// </summary>
    /// <param name="streamContainer"> The stream container.</param>
    /// <param name="options"> The options.</param>
    /// <param name="image"> The cad image instance.</param>
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Reviewed. Hides virtual class parameter")]
    internal U3dImageWriter(Stream streamContainer, ImageOptionsBase options, Image image)
    {
        if (streamContainer == null)
        {
            throw new System.ArgumentNullException(nameof(streamContainer));
        }

        this.stream = streamContainer;
        // The as cast yields null for a null options object or any type other than U3dOptions, and
        // both are rejected below with ArgumentException.
        this.options = options as U3dOptions;

        if (this.options == null)
        {
            throw new System.ArgumentException(Resources.OptionsCantBeNull);
        }
    }

    /// <summary>
    /// Adds the vertex.
    /// </summary>
    /// <param name="vertices">The vertices.</param>
    /// <param name="verticeDictionary">The vertice dictionary.</param>
    /// <param name="vector3F">The vector 3 f.</param>
    /// <param name="index">The index.</param>
    /// <returns><c>true</c> if the vertex has a valid index.</returns>
    private bool AddVertex(List<Vector3F> vertices, SortedDictionary<Vector3F, int> verticeDictionary, Vector3F vector3F, out uint index)
    {
        // A lookup under the tolerance comparer reuses a stored index; a miss appends the vertex
        // and records the list count before the add, keeping dictionary and list aligned, so
        // adding A, B, A gives indices 0, 1, 0.
        var idx = -1;
        if (verticeDictionary.TryGetValue(vector3F, out idx) == false)
        {
            idx = vertices.Count;
            vertices.Add(vector3F);
            verticeDictionary.Add(vector3F, idx);
        }

        index = (uint)idx;

        return idx >= 0;
    }

    /// <summary>
    /// Saves the U3D model.
    /// </summary>
    protected override void AfterAccept()
    {
        var c = new U3dSceneWriter(this.stream);
        U3dBaseMesh m = null;
        // Each dictionary must stay paired with one list, this one with the mesh positions and the
        // line dictionary with the line points, or its indices would point into the wrong list.
        var verticeDictionary = new SortedDictionary<Vector3F, int>(new Vector3Comparer(1e-05));
        var faceMaterials = new List<ColorRgba>();
        var faceDic = new Dictionary<ColorRgba, uint>();
        U3dBaseLineSet l = null;
        var verticeDictionaryLine = new SortedDictionary<Vector3F, int>(new Vector3Comparer(1e-05));
        var lineMaterials = new List<ColorRgba>();
        var lineDic = new Dictionary<ColorRgba, uint>();
        var polygonVertexIndices = new int[3];
        foreach (var renderMaterial in this.GetColorIndices().Keys)
        {
            int simpleMeshIndex;

            if (this.GetColorIndices().TryGetValue(renderMaterial, out simpleMeshIndex)
                && this.GetMeshes().TryGetValue(simpleMeshIndex, out var simpleMesh))
            {
                // The index i advances inside the inner loop, one entry per vertex read, so the
                // outer loop has no increment of its own.
                for (int i = 0; i < simpleMesh.PolygonVerticesIndices.Count;)
                {
                    int j;
                    for (j = 0; j < polygonVertexIndices.Length; j++)
                    {
                        polygonVertexIndices[j] = simpleMesh.PolygonVerticesIndices[i++];
                        // A negative index marks a polygon's last vertex and goes through
                        // EncodeEndOfPolygon; j is raised before the break so it equals the
                        // group's vertex count. Three indices without a negative one also end the
                        // group with j = 3, and the next group starts at the fourth.
                        if (polygonVertexIndices[j] < 0)
                        {
                            polygonVertexIndices[j] = SimpleMesh.EncodeEndOfPolygon(polygonVertexIndices[j]);
                            j++;
                            break;
                        }
                    }

                    // Vertices are flat x, y, z triples, so vertex 5 starts at element 15; for a
                    // two-vertex group the third slot keeps an earlier value and is not read.
                    var iv1 = polygonVertexIndices[0] * 3;
                    var iv2 = polygonVertexIndices[1] * 3;
                    var iv3 = polygonVertexIndices[2] * 3;

                    // A group of one, where the first index read is negative, reaches the default
                    // case and throws.
                    switch (j)
                    {
                        case 2:
                            {
                                // The line set is created on first use, so it stays null when no
                                // two-vertex group occurs; the mesh below works the same way.
                                if (l == null)
                                {
                                    l = new U3dBaseLineSet("scene_LINE");
                                }

                                var v1 = new Vector3F(simpleMesh.Vertices[iv1], simpleMesh.Vertices[iv1 + 1], simpleMesh.Vertices[iv1 + 2]);
                                var v2 = new Vector3F(simpleMesh.Vertices[iv2], simpleMesh.Vertices[iv2 + 1], simpleMesh.Vertices[iv2 + 2]);
                                if (this.AddVertex(l.GetPoints(), verticeDictionaryLine, v1, out var ivi1) && this.AddVertex(l.GetPoints(), verticeDictionaryLine, v2, out var ivi2))
                                {
                                    // Material ids are positions in first-seen order, counted
                                    // separately for lines and faces, so one color may get
                                    // different ids in each.
                                    if (!lineDic.TryGetValue(renderMaterial, out var lindeMaterialIndex))
                                    {
                                        lindeMaterialIndex = (uint)lineMaterials.Count;
                                        lineMaterials.Add(renderMaterial);
                                        lineDic.Add(renderMaterial, lindeMaterialIndex);
                                    }

                                    l.GetLines().Add(new U3dLine
                                    {
                                        Positions = new U3dLineIndices(ivi1, ivi2),
                                        ShadingId = lindeMaterialIndex
                                    });
                                }

                                break;
                            }

                        case 3:
                            {
                                if (m == null)
                                {
                                    m = new U3dBaseMesh("scene_MESH");
                                }

                                var v1 = new Vector3F(simpleMesh.Vertices[iv1], simpleMesh.Vertices[iv1 + 1], simpleMesh.Vertices[iv1 + 2]);
                                var v2 = new Vector3F(simpleMesh.Vertices[iv2], simpleMesh.Vertices[iv2 + 1], simpleMesh.Vertices[iv2 + 2]);
                                var v3 = new Vector3F(simpleMesh.Vertices[iv3], simpleMesh.Vertices[iv3 + 1], simpleMesh.Vertices[iv3 + 2]);
                                if (this.AddVertex(m.GetPositions(), verticeDictionary, v1, out var iv1U3d) && this.AddVertex(m.GetPositions(), verticeDictionary, v2, out var iv2U3d) && this.AddVertex(m.GetPositions(), verticeDictionary, v3, out var iv3U3d))
                                {
                                    if (!faceDic.TryGetValue(renderMaterial, out var faceMaterialIndex))
                                    {
                                        faceMaterialIndex = (uint)faceMaterials.Count;
                                        faceMaterials.Add(renderMaterial);
                                        faceDic.Add(renderMaterial, faceMaterialIndex);
                                    }

                                    m.GetFaces().Add(new U3dFace
                                    {
                                        Positions = new U3dFaceIndices(iv1U3d, iv2U3d, iv3U3d),
                                        ShadingId = faceMaterialIndex
                                    });
                                }

                                break;
                            }

                        default:
                            throw new System.NotImplementedException();
                    }
                }
            }
        }

        // Either set may still be null here, together with its empty material list, when no group
        // of its size was found.
        c.WriteScene(m, faceMaterials, l, lineMaterials);
    }

    /// <summary>
    /// Creates the flip matrix.
    /// </summary>
    protected override Matrix4 CreateFlipMatrix()
    {
        return new Matrix4();
    }
}
