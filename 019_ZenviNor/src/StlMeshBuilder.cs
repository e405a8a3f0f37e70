/*
 * Turns an STL image's triangular facets into mesh records. Each facet adds three vertices, its
 * normal three times and its color three times, so the three lists stay index-aligned, along with
 * one bucket of triangle indices. With isDual set, each facet also gets an outline record that
 * holds three edge buckets. EnumerateShapes yields one RenderLayer per facet using local indices,
 * while BuildMesh packs every facet into one DrawingGroup using global indices. An image with no
 * facets yields one empty, pre-sized record.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stl.StlObjects;

internal class StlMeshBuilder : DrawingGroup
{
    private readonly ZenviNor.FileFormats.Stl.StlImage stlImage;
    /// <summary>
    /// When true, each facet also gets an outline record of its three edges.
    /// </summary>
    private readonly bool isDual;
    private StlRenderer renderer;
    /// <summary>
    /// Created on the first GetChildNode call and reused on every later call.
    /// </summary>
    private SceneViewNode viewNode;

    internal StlMeshBuilder(ZenviNor.FileFormats.Stl.StlImage stlImage, bool isDual, StlRenderer renderer)
    {
        this.stlImage = stlImage;
        this.isDual = isDual;
        this.renderer = renderer;
    }

    internal DrawingGroup GetChildNode()
    {
        if (this.viewNode == null)
        {
            this.viewNode = new SceneViewNode(this.renderer, this);
        }
        return this.viewNode;
    }

    /// <summary>
    /// The iterator is lazy, so each layer is built only when the caller advances.
    /// </summary>
    internal IEnumerable<RenderLayer> EnumerateShapes()
    {
        if (this.stlImage.GetEntityCount() > 0)
        {
            // The counter is incremented before the layer is built, so it equals the entity count
            // only on the last facet. With 3 facets, only the third layer is flagged true.
            int counter = 0;
            foreach (TriangularFacet entity in stlImage.Entities)
            {
                counter++;
                TreeNode10 csh = new TreeNode10(ResourceStrings2.GetString(-923315015), (TreeNode10)null);
                // Every layer carries the bounds of the whole image, not of its own facet.
                RenderLayer layer = new RenderLayer(stlImage.GetEntityCount() == counter, null);
                layer.SetBounds(new BoundingBox2(
                    new Vector33((float)stlImage.GetMinPoint().X, (float)stlImage.GetMinPoint().Y, (float)stlImage.GetMinPoint().Z),
                    new Vector33((float)stlImage.GetMaxPoint().X, (float)stlImage.GetMaxPoint().Y, (float)stlImage.GetMaxPoint().Z)));

                ObjectRecord8 pg = new ObjectRecord8(ResourceStrings2.GetString(-923304535), -1);
                // The index the layer gives for pg is stored in csh's path list before csh joins
                // the layer's shapes.
                int index = layer.IndexOfPath(pg);
                csh.Paths.Add(index);
                layer.GetShapes().Add(csh);
                // Each layer's record holds a single facet, so three entries per list are enough.
                pg.Items.Capacity = 3;
                pg.Links.Capacity = 3;
                pg.Notes.Capacity = 3;
                pg.Metadata.SetCapacity(1);

                pg.Items.Add(ToMeshData(entity.Vertex1));
                pg.Items.Add(ToMeshData(entity.Vertex2));
                pg.Items.Add(ToMeshData(entity.Vertex3));

                // The facet normal is repeated so every vertex in Items has a normal at the same
                // index.
                pg.Links.Add(ToMeshData(entity.Normal));
                pg.Links.Add(ToMeshData(entity.Normal));
                pg.Links.Add(ToMeshData(entity.Normal));

                pg.Notes.Add(ToMeshData(entity.ColorData));
                pg.Notes.Add(ToMeshData(entity.ColorData));
                pg.Notes.Add(ToMeshData(entity.ColorData));

                // The indices are local (0, 1, 2) because each layer has its own record.
                IndexBucket paths = new IndexBucket(3);
                paths.indices.Add(0);
                paths.indices.Add(1);
                paths.indices.Add(2);
                pg.Metadata.Append(paths);

                // The outline record copies vertices and colors, but not normals, through the
                // triangle indices, then adds the edges (0,1), (1,2) and (2,0).
                if (isDual)
                {
                    ObjectRecord8 innerPg = new ObjectRecord8(ResourceStrings2.GetString(-923434361), -1);

                    for (int j = 0; j < paths.indices.Count; j++)
                    {
                        innerPg.Items.Add(pg.Items[paths.indices[j]]);
                        innerPg.Notes.Add(pg.Notes[paths.indices[j]]);
                    }

                    for (int i = 0; i < paths.indices.Count; i++)
                    {
                        IndexBucket newPath = new IndexBucket(0);
                        newPath.indices.Add(i);
                        // The last vertex wraps back to 0 to close the triangle.
                        if (i + 1 < paths.indices.Count)
                        {
                            newPath.indices.Add(i + 1);
                        }
                        else
                        {
                            newPath.indices.Add(0);
                        }
                        innerPg.Metadata.Append(newPath);
                    }

                    int innerPgIndex = layer.IndexOfPath(innerPg);
                    csh.Paths.Add(innerPgIndex);
                }

                yield return layer;
            }
        }
        else
        {
            // With no facets, a single layer flagged as last is yielded, and its record capacities
            // come to zero.
            TreeNode10 csh = new TreeNode10(ResourceStrings2.GetString(-923315015), (TreeNode10)null);
            RenderLayer layer = new RenderLayer(true, null);
            layer.SetBounds(new BoundingBox2(
                new Vector33((float)stlImage.GetMinPoint().X, (float)stlImage.GetMinPoint().Y, (float)stlImage.GetMinPoint().Z),
                new Vector33((float)stlImage.GetMaxPoint().X, (float)stlImage.GetMaxPoint().Y, (float)stlImage.GetMaxPoint().Z)));

            ObjectRecord8 pg = new ObjectRecord8(ResourceStrings2.GetString(-923304535), -1);
            int pgIndex = layer.IndexOfPath(pg);
            csh.Paths.Add(pgIndex);
            layer.GetShapes().Add(csh);
            pg.Items.Capacity = stlImage.GetEntityCount() * 3;
            pg.Links.Capacity = stlImage.GetEntityCount() * 3;
            pg.Notes.Capacity = stlImage.GetEntityCount() * 3;
            pg.Metadata.SetCapacity(stlImage.GetEntityCount());

            yield return layer;
        }
    }

    /// <summary>
    /// Builds a single model that holds all facets in one shared record. The model and record are
    /// created on the first facet.
    /// </summary>
    internal DrawingGroup BuildMesh()
    {
        int index = default;
        ObjectRecord8 pg;
        DrawingGroup model = null;
        pg = null;
        TreeNode10 csh = new TreeNode10(ResourceStrings2.GetString(-923315015), (TreeNode10)null);
        if (this.stlImage.GetEntityCount() > 0)
        {
            // The counter starts at 0 and is incremented after each facet, so facet k uses indices
            // 3k to 3k+2. The second facet, for example, uses 3, 4 and 5.
            int counter = 0;
            foreach (var entity in stlImage.Entities)
            {
                if (model == null)
                {
                    model = new DrawingGroup();
                    pg = new ObjectRecord8(ResourceStrings2.GetString(-923304535), -1);
                    index = model.IndexOfPath(pg);

                    csh.Paths.Add(index);
                    model.GetShapes().Add(csh);
                    // Capacities are sized for the whole image once, so later Adds don't
                    // reallocate.
                    pg.Items.Capacity = stlImage.GetEntityCount() * 3;
                    pg.Links.Capacity = stlImage.GetEntityCount() * 3;
                    pg.Notes.Capacity = stlImage.GetEntityCount() * 3;
                    pg.Metadata.SetCapacity(stlImage.GetEntityCount());
                }

                pg.Items.Add(ToMeshData(entity.Vertex1));
                pg.Items.Add(ToMeshData(entity.Vertex2));
                pg.Items.Add(ToMeshData(entity.Vertex3));

                pg.Links.Add(ToMeshData(entity.Normal));
                pg.Links.Add(ToMeshData(entity.Normal));
                pg.Links.Add(ToMeshData(entity.Normal));

                pg.Notes.Add(ToMeshData(entity.ColorData));
                pg.Notes.Add(ToMeshData(entity.ColorData));
                pg.Notes.Add(ToMeshData(entity.ColorData));

                var paths = new IndexBucket(3);
                paths.indices.Add(counter * 3);
                paths.indices.Add(counter * 3 + 1);
                paths.indices.Add(counter * 3 + 2);
                pg.Metadata.Append(paths);

                if (isDual == true)
                {
                    // The outline record's name is prefixed with the facet counter, which keeps
                    // per-facet names distinct.
                    var innerPg = new ObjectRecord8(counter.ToString() + ResourceStrings2.GetString(-923315047), -1);

                    for (int j = 0; j < paths.indices.Count; j++)
                    {
                        // Vertices are copied through the global indices, but the outline's own
                        // edge buckets use local indices 0 to 2.
                        innerPg.Items.Add(pg.Items[paths.indices[j]]);
                        innerPg.Notes.Add(pg.Notes[paths.indices[j]]);
                    }

                    for (int i = 0; i < paths.indices.Count; i++)
                    {
                        var newPath = new IndexBucket(0);
                        newPath.indices.Add(i);
                        if (i + 1 < paths.indices.Count)
                        {
                            newPath.indices.Add(i + 1);
                        }
                        else
                        {
                            newPath.indices.Add(0);
                        }
                        innerPg.Metadata.Append(newPath);
                    }

                    var innerPgIndex = model.IndexOfPath(innerPg);
                    csh.Paths.Add(innerPgIndex);
                }
                counter++;
            }
        }

        else
        {
            // With no facets, an empty model with one empty record is returned.
            model = new DrawingGroup();
            pg = new ObjectRecord8(ResourceStrings2.GetString(-923304535), -1);
            int pgIndex = model.IndexOfPath(pg);
            csh.Paths.Add(pgIndex);
            model.GetShapes().Add(csh);
            pg.Items.Capacity = stlImage.GetEntityCount() * 3;
            pg.Links.Capacity = stlImage.GetEntityCount() * 3;
            pg.Notes.Capacity = stlImage.GetEntityCount() * 3;
            pg.Metadata.SetCapacity(stlImage.GetEntityCount());
        }

        return model;
    }

    private static Vector33 ToMeshData(VertexDataUnit o)
    {
        return new Vector33(o.X, o.Y, o.Z);
    }

    private static Vector33 ToMeshData(NormalDataUnit o)
    {
        return new Vector33(o.GetX(), o.GetY(), o.GetZ());
    }

    /// <summary>
    /// Without UseColor each channel falls back to 100, which gives about 0.392 grey, and alpha is
    /// always 1.
    /// </summary>
    private static ColorRgba ToMeshData(ColorDataUnit o)
    {
        int r = o.UseColor ? o.Red : 100;
        int g = o.UseColor ? o.Green : 100;
        int b = o.UseColor ? o.Blue : 100;
        return new ColorRgba(ToColorComponent(r), ToColorComponent(g), ToColorComponent(b), 1.0f);
    }

    /// <summary>
    /// Maps 0 to 255 onto 0 to 1, so 255 gives 1.0 and 100 gives about 0.392.
    /// </summary>
    private static float ToColorComponent(int i)
    {
        return i / 255f;
    }
}
