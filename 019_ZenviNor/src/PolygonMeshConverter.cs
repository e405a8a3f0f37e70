/*
 * Builds a DrawingGroup from the meshes the base visitor collected, once accepting has finished.
 * Each color gets its own layer of triangles with face normals. A single shared layer, created
 * only when first needed, holds two-point lines and, when facet drawing is on, black triangle
 * edges. Every layer hangs under one root node, and each layer entry is recorded as an index
 * bucket into that layer's Items. Cancellation is checked per color and per polygon.
 */
using ZenviNor.FileFormats;
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class PolygonMeshConverter : MeshExportVisitor
{
    private readonly CancellationToken cancellationToken;
    private readonly bool drawSurfaceFacet;
    /// <summary>
    /// Replaced on each AfterAccept run; GetDrawing returns null until then.
    /// </summary>
    private DrawingGroup drawing;

    internal PolygonMeshConverter(CancellationToken token, bool drawSurfaceFacet = false)
    {
        this.cancellationToken = token;
        this.drawSurfaceFacet = drawSurfaceFacet;
    }


    internal static readonly string MetadataKey = ResourceStrings2.GetString(-923315034);
    internal static readonly string MetadataValue = ResourceStrings2.GetString(-923315029);

    /// <summary>
    /// Appends the three vertices with one shared unit normal from (v1 − v0) × (v2 − v0), so the
    /// winding order decides its direction. Items, Links and Notes grow in step, and the returned
    /// bucket holds the new positions in Items.
    /// </summary>
    static IndexBucket AddTriangle(ObjectRecord8 layer, Vector33[] triangleData, ColorRgba color)
    {
        IndexBucket triangleIndices = new IndexBucket(triangleData.Length);
        Vector33 triangleNormal = Vector33.Cross(triangleData[1] - triangleData[0], triangleData[2] - triangleData[0]);
        triangleNormal = triangleNormal.Normalized();
        foreach (Vector33 vertex in triangleData)
        {
            int length = layer.Items.Count;
            layer.Items.Add(vertex);
            triangleIndices.indices.Add(length);
            layer.Links.Add(triangleNormal);
            layer.Notes.Add(color);
        }
        layer.Metadata.AddBucket(triangleIndices);
        return triangleIndices;
    }

    internal DrawingGroup GetDrawing() { return this.drawing; }

    protected override void AfterAccept()
    {
        drawing = new DrawingGroup();
        drawing.GetExtendedData().Set(MetadataKey, MetadataValue);

        SimpleMesh surface;
        ObjectRecord8 cachedLayer;

        int vertexIndex;
        int[] index;
        Vector33[] verts;

        int j, k;

        TreeNode10 layer = new TreeNode10(ResourceStrings2.GetString(-923315015), null);
        this.drawing.GetShapes().Add(layer);
        Dictionary<ColorRgba, ObjectRecord8> dictionary = new Dictionary<ColorRgba, ObjectRecord8>();
        foreach (ColorRgba color in this.GetColorIndices().Keys)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The running count names each color layer: the first color gets 0, the next 1, each
            // formatted with a resource format string.
            var cachedLayerIndex = dictionary.Count;
            ObjectRecord8 colorLayer = new ObjectRecord8(cachedLayerIndex.ToString(ResourceStrings2.GetString(-923315062)), -1);
            // The result of IndexOfPath is what the root node stores as the child reference.
            int layerIndex = this.drawing.IndexOfPath(colorLayer);
            layer.ChildIndices.Add(layerIndex);
            dictionary.Add(color, colorLayer);
        }

        ColorRgba facetColor = new ColorRgba(0f, 0f, 0f, 1f);
        cachedLayer = null;
        index = new int[3];
        verts = new Vector33[3];
        foreach (ColorRgba color in this.GetColorIndices().Keys)
        {
            int meshIndex;
            // A color with no mesh keeps its layer, which stays empty.
            if (this.GetColorIndices().TryGetValue(color, out meshIndex) && this.GetMeshes().TryGetValue(meshIndex, out surface))
            {
                ObjectRecord8 colorLayer = dictionary[color];
                int q = 0;
                while (q < surface.PolygonVerticesIndices.Count)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Reads up to three indices; a negative index ends the polygon early and goes
                    // through EncodeEndOfPolygon, leaving k as the count read. Longer index runs
                    // are consumed in three-index chunks, and a leftover single index falls to the
                    // default case.
                    k = 0;
                    while (k < index.Length)
                    {
                        index[k] = surface.PolygonVerticesIndices[q];
                        bool flagEndOfPolygon = index[k] < 0;
                        q++;
                        k++;
                        if (flagEndOfPolygon)
                        {
                            index[k - 1] = SimpleMesh.EncodeEndOfPolygon(index[k - 1]);
                            break;
                        }
                    }

                    // Vertices is flat x, y, z, so index 4 reads Vertices[12], [13] and [14].
                    int nx = index[0] * 3;
                    int ny = index[1] * 3;
                    int nz = index[2] * 3;


                    switch (k)
                    {
                        case 2:
                            verts[0] = new Vector33(surface.Vertices[nx], surface.Vertices[nx + 1], surface.Vertices[nx + 2]);
                            verts[1] = new Vector33(surface.Vertices[ny], surface.Vertices[ny + 1], surface.Vertices[ny + 2]);
                            // Created at most once and shared by every color; its child entry is
                            // added only on creation.
                            if (cachedLayer == null)
                            {
                                cachedLayer = new ObjectRecord8(ResourceStrings2.GetString(-923315047), -1);
                                int cachedLayerCount = this.drawing.IndexOfPath(cachedLayer);
                                layer.ChildIndices.Add(cachedLayerCount);
                            }

                            // Each two-point polygon becomes one bucket of two new Items, with the
                            // polygon's color kept in Notes.
                            IndexBucket for2vetices = new IndexBucket(0);
                            for (j = 0; j < 2; j++)
                            {
                                for2vetices.indices.Add(cachedLayer.Items.Count);
                                cachedLayer.Items.Add(verts[j]);
                                cachedLayer.Notes.Add(color);
                            }
                            cachedLayer.Metadata.AddBucket(for2vetices);

                            break;

                        case 3:
                            verts[0] = new Vector33(surface.Vertices[nx], surface.Vertices[nx + 1], surface.Vertices[nx + 2]);
                            verts[1] = new Vector33(surface.Vertices[ny], surface.Vertices[ny + 1], surface.Vertices[ny + 2]);
                            verts[2] = new Vector33(surface.Vertices[nz], surface.Vertices[nz + 1], surface.Vertices[nz + 2]);

                            IndexBucket for3vetices = PolygonMeshConverter.AddTriangle(colorLayer, verts, color);

                            // Facet edges copy the triangle's vertices into the shared layer in
                            // black and link them in a closed loop. With 10 items already there,
                            // the buckets are (10,11), (11,12) and (12,10).
                            if (this.drawSurfaceFacet == true)
                            {
                                if (cachedLayer == null)
                                {
                                    cachedLayer = new ObjectRecord8(ResourceStrings2.GetString(-923315047), -1);
                                    int num = this.drawing.IndexOfPath(cachedLayer);
                                    layer.ChildIndices.Add(num);
                                }

                                int vetexIndex = cachedLayer.Items.Count;
                                for (vertexIndex = 0; vertexIndex < for3vetices.indices.Count; vertexIndex++)
                                {
                                    this.cancellationToken.ThrowIfCancellationRequested();
                                    cachedLayer.Items.Add(colorLayer.Items[for3vetices.indices[vertexIndex]]);
                                    cachedLayer.Notes.Add(facetColor);

                                    IndexBucket lineIndexPoints = new IndexBucket(0);
                                    lineIndexPoints.indices.Add(vetexIndex + vertexIndex);
                                    if (vertexIndex + 1 < for3vetices.indices.Count)
                                    {
                                        lineIndexPoints.indices.Add(vetexIndex + vertexIndex + 1);
                                    }
                                    else
                                    {
                                        lineIndexPoints.indices.Add(vetexIndex);
                                    }
                                    cachedLayer.Metadata.AddBucket(lineIndexPoints);
                                }
                            }
                            break;

                        default:
                            // Reached only when a chunk holds a single index.
                            throw new System.NotSupportedException();

                    }
                }
            }
        }
    }
}
