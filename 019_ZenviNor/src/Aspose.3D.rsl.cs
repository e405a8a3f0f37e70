/// <summary>
/// Turns textured quads and colour-grouped meshes into a GLB or glTF model, recognises PNG export
/// requests, and triangulates planar 3D polygons with holes by splicing holes into the outer ring
/// and clipping ears. GlbExporter2 reads quads and meshes from its base visitor in AfterAccept,
/// feeds them to mesh builders and writes the model to the stream given at construction.
/// PolygonTriangulator2 keeps its rings, normal and output as instance state, so Triangulate must
/// run before GetResultPoints is read; its static NormalizeRings and RemapPoints project points
/// onto one plane and translate them. The remaining small types hold a matrix, write a text block
/// to a stream, report fixed codes and compare a threshold with a view width.
/// </summary>
internal sealed class GlbExporter2 : MeshExportVisitor {
    private readonly System.IO.Stream outputStream;
    private readonly ZenviNor.ImageOptions.GlbOptions glbOptions;
    private readonly ZenviNor.ImageOptions.GltfOptions gltfOptions;
    /// <summary>
    /// Argument checks run in order: output first, then the options type, then image; image is only
    /// checked for null and is not kept. Exactly one of glbOptions and gltfOptions ends up
    /// non-null, and AfterAccept uses that to pick the output format.
    /// </summary>
    internal GlbExporter2(System.IO.Stream output, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Image image) {
        outputStream = output ?? throw new System.ArgumentNullException(nameof(output));
        if ((object)options is ZenviNor.ImageOptions.GlbOptions) {
            glbOptions = options as ZenviNor.ImageOptions.GlbOptions;
        }
        else {
            // Any options object that is neither type leaves this null too, so the check below
            // throws.
            gltfOptions = options as ZenviNor.ImageOptions.GltfOptions;
        }

        if (glbOptions == null && gltfOptions == null) {
            throw new System.ArgumentException("Options must be GlbOptions or GltfOptions");
        }

        if (image == null) {
            throw new System.ArgumentNullException(nameof(image));
        }
    }

    /// <summary>
    /// Builds the whole model in one pass: textured quads go into one builder, all coloured
    /// polygons into a second, then every logical mesh gets its own node in the "Default" scene
    /// before the model is saved.
    /// </summary>
    protected override void AfterAccept() {
        Vector33[] quad;
        BitmapTexture texture;
        ZenviNor.FileFormats.GLB.Materials.MaterialBuilder material;
        string[] scaleParts;
        float scaleU;
        float scaleV;
        ZenviNor.FileFormats.SimpleMesh mesh;
        // A single builder variable is shared by a loop and then reset, so textured quads end up
        // in one builder and coloured geometry in a separate one; each builder is named by its
        // position in this list.
        System.Collections.Generic.List<IMeshBuilder<ZenviNor.FileFormats.GLB.Materials.MaterialBuilder>> builders = new System.Collections.Generic.List<IMeshBuilder<ZenviNor.FileFormats.GLB.Materials.MaterialBuilder>>();
        IMeshBuilder<ZenviNor.FileFormats.GLB.Materials.MaterialBuilder> builder = null;
        int first, second;
        ZenviNor.FileFormats.GLB.GlbData model;
        ZenviNor.FileFormats.GLB.Materials.MaterialBuilder colorMaterial;
        int position, count;
        // Gives each quad's material a unique name, "0", "1" and so on, in enumeration order.
        int textureIndex = 0;
        foreach (System.ValueTuple<BitmapTexture, Vector33[]> entry in GetFilledQuads()) {
            texture = entry.Item1;
            quad = entry.Item2;
            if (quad.Length != 4) {
                throw new System.ArgumentException(string.Format("OBJ material must have exactly four vertices for GLB export, got {0}", quad.Length));
            }

            // Each quad gets its own double-sided material whose base colour comes from that
            // texture's pixel data.
            material = new ZenviNor.FileFormats.GLB.Materials.MaterialBuilder(textureIndex.ToString()).WithChannelImage(ZenviNor.FileFormats.GLB.Materials.KnownChannel.BaseColor, (ZenviNor.FileFormats.GLB.Materials.ImageBuilder) texture.GetPixelData());
            material.DoubleSided = true;
            scaleU = 1f;
            scaleV = 1f;
            // An auxiliary entry of the form "u;v" overrides the UV scale, parsed with the
            // invariant culture; for "2;0.5", scaleU is 2 and scaleV is 0.5. If the split does not
            // give exactly two parts, both stay 1; a part that fails to parse becomes 0, because
            // float.TryParse writes 0 on failure.
            if (texture.GetExtendedData().ContainsKey(MeshExportVisitor.AuxiliaryKey)) {
                scaleParts = texture.GetExtendedData()[MeshExportVisitor.AuxiliaryKey].Split(new char[] { ';' });
                if (scaleParts.Length == 2) {
                    float.TryParse(scaleParts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleU);
                    float.TryParse(scaleParts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleV);
                }
            }

            PositionVertex p0 = new PositionVertex(quad[0].X, quad[0].Y, quad[0].Z);
            PositionVertex p1 = new PositionVertex(quad[1].X, quad[1].Y, quad[1].Z);
            PositionVertex p2 = new PositionVertex(quad[2].X, quad[2].Y, quad[2].Z);
            PositionVertex p3 = new PositionVertex(quad[3].X, quad[3].Y, quad[3].Z);
            // The four corners get UVs (0,0), (0,scaleV), (scaleU,scaleV) and (scaleU,0) in quad
            // order, so the quad's vertex order fixes how the texture lies on it.
            TexCoordVertex uv = new TexCoordVertex(0f, 0f);
            Change<PositionVertex, TexCoordVertex, EmptyAccessor> v0 = new Change<PositionVertex, TexCoordVertex, EmptyAccessor>(in p0, in uv);
            uv = new TexCoordVertex(0f, scaleV);
            Change<PositionVertex, TexCoordVertex, EmptyAccessor> v1 = new Change<PositionVertex, TexCoordVertex, EmptyAccessor>(in p1, in uv);
            uv = new TexCoordVertex(scaleU, scaleV);
            Change<PositionVertex, TexCoordVertex, EmptyAccessor> v2 = new Change<PositionVertex, TexCoordVertex, EmptyAccessor>(in p2, in uv);
            uv = new TexCoordVertex(scaleU, 0f);
            Change<PositionVertex, TexCoordVertex, EmptyAccessor> v3 = new Change<PositionVertex, TexCoordVertex, EmptyAccessor>(in p3, in uv);
            // Created lazily, only once, when the first quad arrives; builders is still empty
            // here, so its name is "0".
            if (builder == null) {
                int builderIndex = builders.Count;
                builder = new PrimitiveBuilder<PositionVertex, TexCoordVertex>(builderIndex.ToString());
            }

            // The quad is split along the v0–v2 diagonal into triangles (v0,v1,v2) and (v0,v2,v3).
            builder.UsePrimitive(material, 3).AddTriangle(v0, v1, v2);
            builder.UsePrimitive(material, 3).AddTriangle(v0, v2, v3);
            textureIndex++;
        }

        // Resetting builder to null makes the coloured loop start a fresh builder instead of
        // appending to the textured one.
        if (builder != null) {
            builders.Add(builder);
            builder = null;
        }

        // This three-slot buffer is reused for every polygon, and slots past count keep values
        // from earlier polygons; the third slot is only read in the triangle case.
        int[] indices = new int[3];
        int colorIndex = 0;
        // Materials are numbered only for colours whose mesh is found, so colorIndex has no gaps.
        foreach (ColorRgba color in GetColorIndices().Keys) {
            int meshKey;
            if (GetColorIndices().TryGetValue(color, out meshKey) && GetMeshes().TryGetValue(meshKey, out mesh)) {
                colorMaterial = new ZenviNor.FileFormats.GLB.Materials.MaterialBuilder(colorIndex.ToString()).WithBaseColor(new System.Numerics.Vector4(color.GetRed(), color.GetGreen(), color.GetBlue(), color.GetAlpha()));
                // Any alpha below 1 switches the material to blended transparency; an alpha of 1
                // or more stays opaque.
                colorMaterial.AlphaMode = ZenviNor.FileFormats.GLB.ToolKit.Toolkit.ToToolkit(color.GetAlpha() < 1f ? ZenviNor.FileFormats.GLB.AlphaMode.BLEND : ZenviNor.FileFormats.GLB.AlphaMode.OPAQUE);
                colorMaterial.DoubleSided = true;
                // Decodes the flat index stream in chunks of at most three: reading stops early at
                // a negative index, which marks a polygon's last vertex and is converted back with
                // EncodeEndOfPolygon. A chunk of two indices becomes a line and a chunk of three
                // becomes a triangle; a chunk of one throws NotSupportedException.
                for (position = 0; position < mesh.PolygonVerticesIndices.Count;) {
                    for (count = 0; count < indices.Length;) {
                        indices[count] = mesh.PolygonVerticesIndices[position];
                        if (indices[count] < 0) {
                            indices[count] = ZenviNor.FileFormats.SimpleMesh.EncodeEndOfPolygon(indices[count]);
                            position++;
                            count++;
                            break;
                        }

                        position++;
                        count++;
                    }

                    // Vertices is a flat x,y,z array, so vertex index 2 starts at offset 6 and
                    // reads Vertices[6], [7] and [8].
                    first = indices[0] * 3;
                    second = indices[1] * 3;
                    int third = indices[2] * 3;
                    switch (count) {
                        case 2:
                            PositionVertex start = new PositionVertex(mesh.Vertices[first], mesh.Vertices[first + 1], mesh.Vertices[first + 2]);
                            PositionVertex end = new PositionVertex(mesh.Vertices[second], mesh.Vertices[second + 1], mesh.Vertices[second + 2]);
                            // One vertex-only builder collects lines and triangles for every
                            // colour; its name is "1" when a textured builder was already added,
                            // otherwise "0".
                            if (builder == null) {
                                int builderIndex = builders.Count;
                                builder = new VertexOnlyBuilder<PositionVertex>(builderIndex.ToString());
                            }

                            // The second argument is the vertex count per primitive, 2 here for
                            // lines.
                            builder.UsePrimitive(colorMaterial, count).AddLine(new Change<PositionVertex, EmptyAccessor, EmptyAccessor>(in start), new Change<PositionVertex, EmptyAccessor, EmptyAccessor>(in end));
                            break;
                        case 3:
                            start = new PositionVertex(mesh.Vertices[first], mesh.Vertices[first + 1], mesh.Vertices[first + 2]);
                            end = new PositionVertex(mesh.Vertices[second], mesh.Vertices[second + 1], mesh.Vertices[second + 2]);
                            PositionVertex last = new PositionVertex(mesh.Vertices[third], mesh.Vertices[third + 1], mesh.Vertices[third + 2]);
                            if (builder == null) {
                                int builderIndex = builders.Count;
                                builder = new VertexOnlyBuilder<PositionVertex>(builderIndex.ToString());
                            }

                            // Here count is 3, so the primitive holds triangles.
                            builder.UsePrimitive(colorMaterial, count).AddTriangle(new Change<PositionVertex, EmptyAccessor, EmptyAccessor>(in start), new Change<PositionVertex, EmptyAccessor, EmptyAccessor>(in end), new Change<PositionVertex, EmptyAccessor, EmptyAccessor>(in last));
                            break;
                        default:
                            throw new System.NotSupportedException();
                    }
                }

                colorIndex++;
            }
        }

        if (builder != null) {
            builders.Add(builder);
        }

        // AddMeshes turns the builders into logical meshes, and the loop places each one on its
        // own parentless node in the "Default" scene.
        model = ZenviNor.FileFormats.GLB.GlbData.CreateModel();
        ZenviNor.FileFormats.GLB.ToolKit.Toolkit.AddMeshes(model, builders.ToArray());
        for (int meshIndex = 0; meshIndex < model.LogicalMeshes.Count; meshIndex++) {
            ZenviNor.FileFormats.GLB.ToolKit.Toolkit.WithMesh(model.UseScene("Default").CreateNode(null), model.LogicalMeshes[meshIndex]);
        }

        // GlbOptions selects binary output; otherwise the constructor guaranteed GltfOptions, so
        // glTF output is written.
        if (glbOptions != null) {
            model.SaveGlbImage(outputStream, null);
        }
        else {
            model.SaveGltfImage(outputStream, null);
        }
    }
}
/// <summary>
/// Export filter that accepts PNG options with a non-null image and hands out an ImageCodec as the
/// exporter.
/// </summary>
internal sealed class PngFormatHandler2 : ICadFilterWithCriteria, IDataProvider {
    internal PngFormatHandler2() {
        // Every new instance registers another PngOptions with HandlerRegistry9 under the key
        // shown.
        HandlerRegistry9.RegisterHandler("pdf", new PngOptions());
    }

    public ImageFormat5 GetImageFormat() {
        return ImageFormat5.Png;
    }

    /// <summary>
    /// True only when options is PngOptions and image is non-null; any other options type gives
    /// false, even with an image.
    /// </summary>
    public bool Matches(CadRasterImage2 image, ImageBase options) {
        if (options is PngOptions) {
            return image != null;
        }

        return false;
    }

    /// <summary>
    /// A new codec is created on every call, so callers do not share exporter state.
    /// </summary>
    public IExporter GetFilterResult() {
        return new ImageCodec();
    }
}
/// <summary>
/// Ear-clipping triangulator for a planar polygon in 3D space with optional holes; holes are first
/// spliced into the outer ring through bridge edges, and the output is a flat list of points read
/// three at a time as triangles.
/// </summary>
internal sealed class PolygonTriangulator2 {
    /// <summary>
    /// Circular doubly linked ring in which firstChild is a node's previous neighbour and
    /// nextSibling its next one.
    /// </summary>
    private RingList outerRing;
    private System.Collections.Generic.List<RingList> holes;
    /// <summary>
    /// Orientation reference for every SideOf test; a side value of 1 means a convex turn relative
    /// to this normal.
    /// </summary>
    private Vector3D2 normal;
    private System.Collections.Generic.List<Vector3D2> resultPoints = new System.Collections.Generic.List<Vector3D2>();

    public PolygonTriangulator2() {
    }

    private static double tolerance = 1e-06;

    /// <summary>
    /// Holds the output of the last Triangulate call; points 0–2 form the first triangle, 3–5 the
    /// second, and so on.
    /// </summary>
    internal System.Collections.Generic.List<Vector3D2> GetResultPoints() {
        return resultPoints;
    }

    private void SetResultPoints(System.Collections.Generic.List<Vector3D2> points) {
        resultPoints = points;
    }

    /// <summary>
    /// Resets per-call state so the instance can be reused; when holeRings is null the holes field
    /// keeps its earlier list, which MergeHoles will already have emptied.
    /// </summary>
    private void Initialize(System.Collections.Generic.List<Vector3D2> outline, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> holeRings, Vector3D2 normalHint) {
        // Without a hint the normal is derived from the outline alone, so holes do not affect
        // orientation.
        if (normalHint == null) {
            ComputeNormal(outline);
        }
        else {
            normal = normalHint;
        }

        outerRing = new RingList();
        BuildRing(outerRing, outline);
        if (holeRings != null) {
            holes = new System.Collections.Generic.List<RingList>();
            for (int i = 0; i < holeRings.Count; i++) {
                RingList ring = new RingList();
                BuildRing(ring, holeRings[i]);
                holes.Add(ring);
            }
        }

        SetResultPoints(new System.Collections.Generic.List<Vector3D2>());
    }

    /// <summary>
    /// Newell's method: sums per-edge terms into a normal that is not normalised and whose length
    /// is twice the polygon area. For the counter-clockwise unit square
    /// (0,0,0),(1,0,0),(1,1,0),(0,1,0) only the edge from (1,1,0) to (0,1,0) adds to Z, (1−0)·(1+1)
    /// = 2, giving (0,0,2).
    /// </summary>
    private void ComputeNormal(System.Collections.Generic.List<Vector3D2> points) {
        Vector3D2 sum = new Vector3D2();
        for (int i = 0; i < points.Count; i++) {
            int j = (i + 1) % points.Count;
            sum.SetX(sum.GetX() + (points[i].GetY() - points[j].GetY()) * (points[i].GetZ() + points[j].GetZ()));
            sum.SetY(sum.GetY() + (points[i].GetZ() - points[j].GetZ()) * (points[i].GetX() + points[j].GetX()));
            sum.SetZ(sum.GetZ() + (points[i].GetX() - points[j].GetX()) * (points[i].GetY() + points[j].GetY()));
        }

        normal = sum;
    }

    /// <summary>
    /// Links the points into a closed ring, one node per input point. Equal points are mapped to
    /// the first Vector3D2 instance seen, so later ReferenceEquals checks treat repeats as one
    /// vertex, and ring.Count counts distinct points: [A,B,A,C] gives four nodes but a Count of 3.
    /// An empty list leaves first null and fails on the closing links.
    /// </summary>
    private void BuildRing(RingList ring, System.Collections.Generic.List<Vector3D2> points) {
        int i;
        SpatialNode first = null;
        SpatialNode last = null;
        Vector3D2 point;
        SpatialNode node;
        System.Collections.Generic.Dictionary<Vector3D2, Vector3D2> dict = new System.Collections.Generic.Dictionary<Vector3D2, Vector3D2>();
        int count = 0;
        for (i = 0; i < points.Count; i++) {
            if (dict.ContainsKey(points[i])) {
                point = dict[points[i]];
            }
            else {
                point = points[i];
                dict.Add(point, point);
                count++;
            }

            node = new SpatialNode(point, new System.Collections.Generic.List<SpatialNode>(), ring);
            first = i == 0 ? node : first;
            if (last != null) {
                last.nextSibling = node;
            }

            // Each node's firstChild points back to the node created before it; the first node's
            // back link is set after the loop.
            node.firstChild = last;
            last = node;
        }

        // Closes the ring: the head's previous node is the last one and the last node's next is
        // the head.
        first.firstChild = last;
        last.nextSibling = first;
        ring.Head = first;
        ring.Count = count;
    }

    /// <summary>
    /// After hole merging, clips one ear per outer pass and restarts the scan from the ring's start
    /// after every removal. The loop stops when two or fewer vertices remain, when no ear is found
    /// in a full scan, or when all remaining vertices are collinear.
    /// </summary>
    internal void Triangulate(System.Collections.Generic.List<Vector3D2> outline, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> holeRings, Vector3D2 normalHint) {
        Initialize(outline, holeRings, normalHint);
        if (holes != null) {
            if (holes.Count > 0) {
                MergeHoles();
            }
        }

        // Reflex list taken once from the merged ring, including collinear vertices, and later
        // only shrunk; ear tests check against these vertices alone.
        System.Collections.Generic.List<SpatialNode> t_list = GetReflexVertices(outerRing);
        while (outerRing.Count > 2) {
            bool earFound = false;
            foreach (SpatialNode p in outerRing.Nodes()) {
                // A vertex is an ear when it turns convexly and no listed reflex vertex lies
                // inside the triangle formed with its two neighbours.
                if (IsConvex(p) && !IsAnyVertexInside(p.firstChild.GetPoint(), p.GetPoint(), p.nextSibling.GetPoint(), t_list)) {
                    earFound = true;
                    GetResultPoints().Add(p.firstChild.GetPoint());
                    GetResultPoints().Add(p.GetPoint());
                    GetResultPoints().Add(p.nextSibling.GetPoint());
                    // Neighbours are tested while p is still linked, and any that test convex are
                    // dropped from the reflex list.
                    if (IsConvex(p.firstChild)) {
                        int i = t_list.IndexOf(p.firstChild);
                        if (i >= 0) {
                            t_list.RemoveAt(i);
                        }
                    }

                    if (IsConvex(p.nextSibling)) {
                        int i = t_list.IndexOf(p.nextSibling);
                        if (i >= 0) {
                            t_list.RemoveAt(i);
                        }
                    }

                    // The break is needed because the ring was changed while it was being
                    // enumerated; the outer loop starts a fresh scan.
                    outerRing.Remove(p);
                    break;
                }
            }

            if (IsDegenerate(outerRing) || !earFound) {
                break;
            }
        }
    }

    /// <summary>
    /// True when every vertex is collinear with its neighbours, and also for an empty ring; one
    /// non-zero side test is enough to return false.
    /// </summary>
    private bool IsDegenerate(RingList ring) {
        foreach (SpatialNode p in ring.Nodes()) {
            if (GeometryMath.SideOf(p.firstChild.GetPoint(), p.GetPoint(), p.nextSibling.GetPoint(), normal) == 0) {
                continue;
            }

            bool v = false;
            return v;
        }

        return true;
    }

    /// <summary>
    /// Collinear vertices return false, so they are never clipped as ears.
    /// </summary>
    private bool IsConvex(SpatialNode node) {
        return GeometryMath.SideOf(node.firstChild.GetPoint(), node.GetPoint(), node.nextSibling.GetPoint(), normal) == 1;
    }

    /// <summary>
    /// Index i never advances: each pass rebuilds [outer, remaining holes], bridges the first
    /// remaining hole (ring index 1) and removes it, so the loop ends when holes is empty. A hole
    /// with no bridge vertex is removed without being linked, and its area is not cut out.
    /// </summary>
    private void MergeHoles() {
        for (int i = 0; i < holes.Count;) {
            System.Collections.Generic.List<RingList> lstConsidered = new System.Collections.Generic.List<RingList>();
            lstConsidered.Add(outerRing);
            lstConsidered.AddRange(holes);
            SpatialNode v;
            SpatialNode vm;
            FindBridge(i + 1, lstConsidered, out v, out vm);
            SpatialNode vm1 = vm;
            if (vm1 != null) {
                LinkHole(vm1, v);
            }

            holes.RemoveAt(i);
        }
    }

    /// <summary>
    /// Splices the hole ring into target's ring through two duplicate nodes, giving the order ...
    /// previous of target → copy of target → holeStart → ... → hole's last node → copy of holeStart
    /// → target ... .
    /// </summary>
    private void LinkHole(SpatialNode target, SpatialNode holeStart) {
        target.GetOwner().Count += holeStart.GetOwner().Count;
        SpatialNode b2;
        b2 = holeStart;
        SpatialNode a2 = new SpatialNode(target.GetPoint(), target.GetChildren(), target.GetOwner());
        a2.firstChild = target.firstChild;
        a2.firstChild.nextSibling = a2;
        a2.nextSibling = holeStart;
        a2.nextSibling.firstChild = a2;
        SpatialNode a3;
        SpatialNode a4;
        a4 = target;
        SpatialNode a1 = null;
        // Walks the whole hole once, moving each node to target's ring, and leaves a1 on the node
        // just before holeStart.
        do {
            b2.SetOwner(target.GetOwner());
            a1 = b2;
            b2 = b2.nextSibling;
        } while (!ReferenceEquals(holeStart, b2));
        a3 = new SpatialNode(b2.GetPoint(), b2.GetChildren(), target.GetOwner());
        b2 = a1;
        b2.nextSibling = a3;
        a3.firstChild = b2;
        a3.nextSibling = a4;
        a4.firstChild = a3;
    }

    /// <summary>
    /// Chooses the hole vertex farthest from the hole's first edge and casts a ray from it,
    /// perpendicular to that edge within the plane, toward the other rings. If the hit point is an
    /// existing vertex, the first candidate there that ComparePosition accepts is used, or null if
    /// none is; otherwise a visible vertex near the hit edge is searched for.
    /// </summary>
    private void FindBridge(int holeIndex, System.Collections.Generic.List<RingList> rings, out SpatialNode holeVertex, out SpatialNode bridgeVertex) {
        holeVertex = FindFarthestVertex(rings[holeIndex]);
        SpatialBounds hit;
        Vector3D2 direction = Vector3D2.CrossProduct(rings[holeIndex].Head.nextSibling.GetPoint() - rings[holeIndex].Head.GetPoint(), normal);
        hit = CastRay(holeVertex, rings, holeIndex, direction);
        if (rings[hit.RingIndex].TryFind(hit.Coordinates, out System.Collections.Generic.List<SpatialNode> candidates)) {
            foreach (SpatialNode q in candidates) {
                if (GeometryMath.ComparePosition(q.GetPoint(), q.nextSibling.GetPoint(), q.firstChild.GetPoint(), holeVertex.GetPoint(), normal) == 1) {
                    bridgeVertex = q;
                    return;
                }
            }

            bridgeVertex = null;
            return;
        }

        bridgeVertex = FindVisibleVertex(hit, rings, holeVertex, direction);
    }

    /// <summary>
    /// Starts from the hit edge's endpoint with the smaller X, or smaller Y on a tie: for (1,5) and
    /// (1,3) it picks (1,3). Then it checks whether any reflex vertex of the hit ring lies in the
    /// triangle formed by the hole vertex, the hit point and that endpoint. With none inside, the
    /// endpoint is returned; otherwise the reflex vertex best aligned with the ray is returned.
    /// </summary>
    private SpatialNode FindVisibleVertex(SpatialBounds hit, System.Collections.Generic.List<RingList> rings, SpatialNode holeVertex, Vector3D2 direction) {
        SpatialNode d = hit.UnitScale;
        int j;
        System.Collections.Generic.List<SpatialNode> k;
        Vector3D2 i;
        Vector3D2 h, e, f;
        System.Collections.Generic.List<SpatialNode> m;
        SpatialNode vp = hit.UnitScale.nextSibling;
        f = d.GetPoint();
        e = vp.GetPoint();
        if (e.GetX() < f.GetX() || e.GetX() == f.GetX() && e.GetY() < f.GetY()) {
            d = vp;
        }

        // The chosen endpoint is matched by point reference and removed so it cannot block itself.
        k = GetReflexVertices(rings[hit.RingIndex]);
        for (j = k.Count - 1; j >= 0; --j) {
            if (ReferenceEquals(k[j].GetPoint(), d.GetPoint())) {
                k.RemoveAt(j);
                break;
            }
        }

        i = holeVertex.GetPoint();
        h = hit.Coordinates;
        Vector3D2 g1 = d.GetPoint();
        m = new System.Collections.Generic.List<SpatialNode>();
        // Swaps the hit point and endpoint so the triangle test below always sees the same
        // winding.
        if (GeometryMath.SideOf(i, h, g1, normal) == -1) {
            Vector3D2 temp = h;
            h = g1;
            g1 = temp;
        }

        foreach (SpatialNode l in k) {
            if (GeometryMath.SegmentsOnSameSide(i, h, g1, l.GetPoint(), normal)) {
                m.Add(l);
            }
        }

        if (m.Count == 0) {
            return d;
        }
        else {
            return SelectBestVertex(m, i, direction);
        }
    }

    /// <summary>
    /// Scores each candidate by (f·e)²/(e·e), which is |f|² times the squared cosine of the angle
    /// between the ray and the candidate, and keeps the highest score. With f=(1,0,0), a candidate
    /// at (3,4,0) scores 9/25 = 0.36 and one at (1,0.1,0) about 0.99, so the latter wins. A
    /// candidate at the origin scores NaN and is never picked.
    /// </summary>
    private SpatialNode SelectBestVertex(System.Collections.Generic.List<SpatialNode> candidates, Vector3D2 origin, Vector3D2 direction) {
        Vector3D2 f;
        Vector3D2 ec;
        double da = double.MinValue;
        SpatialNode db = null;
        f = direction;
        foreach (SpatialNode l in candidates) {
            ec = l.GetPoint() - origin;
            double f1 = Vector3D2.Dot(f, ec) * Vector3D2.Dot(f, ec);
            double f2 = Vector3D2.Dot(ec, ec);
            double cot = f1 / f2;
            if (cot > da) {
                db = l;
                da = cot;
            }
        }

        return db;
    }

    /// <summary>
    /// Intersects the ray with every edge of every ring except the hole's own and keeps the nearest
    /// hit by r. Hits within tolerance of the current best replace it only when the ray's start
    /// lies on side 1 of the new edge, which settles ties at shared vertices.
    /// </summary>
    private SpatialBounds CastRay(SpatialNode start, System.Collections.Generic.List<RingList> rings, int skipIndex, Vector3D2 direction) {
        SpatialBounds vz = new SpatialBounds();
        for (int i = 0; i < rings.Count; ++i) {
            if (i != skipIndex) {
                foreach (SpatialNode l in rings[i].Nodes()) {
                    Vector3D2 ip;
                    double r;
                    if (GeometryMath.TryFindClosestPoint(out ip, out r, start.GetPoint(), direction, l.GetPoint(), l.nextSibling.GetPoint(), direction)) {
                        if (System.Math.Abs(r - vz.MaxValue) < tolerance) {
                            if (GeometryMath.SideOf(l.GetPoint(), l.nextSibling.GetPoint(), start.GetPoint(), normal) == 1) {
                                vz.MaxValue = r;
                                vz.UnitScale = l;
                                vz.RingIndex = i;
                                vz.Coordinates = ip;
                            }
                        }
                        else if (r < vz.MaxValue) {
                            vz.MaxValue = r;
                            vz.UnitScale = l;
                            vz.RingIndex = i;
                            vz.Coordinates = ip;
                        }
                    }
                }
            }
        }

        return vz;
    }

    /// <summary>
    /// Returns the vertex with the largest signed area against the ring's first edge, which is the
    /// one farthest from that edge's line; if that area is below tolerance, such as when all points
    /// are collinear, Head is returned.
    /// </summary>
    private SpatialNode FindFarthestVertex(RingList ring) {
        double db = -1d;
        SpatialNode c = null;
        double d;
        Vector3D2 ymin = ring.Head.GetPoint();
        Vector3D2 ymax = ring.Head.nextSibling.GetPoint();
        foreach (SpatialNode l in ring.Nodes()) {
            d = GeometryMath.SignedArea(ymin, ymax, l.GetPoint());
            if (d > db) {
                db = d;
                c = l;
            }
        }

        if (c == null || db < tolerance) {
            return ring.Head;
        }
        else {
            return c;
        }
    }

    /// <summary>
    /// Vertices are compared by reference, which relies on BuildRing sharing instances among equal
    /// points, so candidates at a corner of the triangle are ignored rather than counted as inside.
    /// </summary>
    private bool IsAnyVertexInside(Vector3D2 a, Vector3D2 b, Vector3D2 c, System.Collections.Generic.List<SpatialNode> candidates) {
        foreach (SpatialNode y in candidates) {
            if (ReferenceEquals(y.GetPoint(), a)) {
                continue;
            }

            if (!ReferenceEquals(y.GetPoint(), b) && !ReferenceEquals(y.GetPoint(), c) && GeometryMath.SegmentsOnSameSide(a, b, c, y.GetPoint(), normal)) {
                bool w = true;
                return w;
            }
        }

        return false;
    }

    /// <summary>
    /// Collects every vertex that is not a strict convex turn, so collinear vertices count as
    /// reflex.
    /// </summary>
    private System.Collections.Generic.List<SpatialNode> GetReflexVertices(RingList ring) {
        System.Collections.Generic.List<SpatialNode> b = new System.Collections.Generic.List<SpatialNode>();
        foreach (SpatialNode l in ring.Nodes()) {
            if (GeometryMath.SideOf(l.firstChild.GetPoint(), l.GetPoint(), l.nextSibling.GetPoint(), normal) == 1) {
                continue;
            }

            b.Add(l);
        }

        return b;
    }

    /// <summary>
    /// Returns one cross product per point, built from the edges to its previous and next points
    /// with wrap-around: index 0 uses the last point as its previous one. Over a concatenated list
    /// this treats the end of one ring and the start of the next as neighbours.
    /// </summary>
    private static System.Collections.Generic.List<Vector3D2> ComputeVertexNormals(System.Collections.Generic.List<Vector3D2> points) {
        System.Collections.Generic.List<Vector3D2> b = new System.Collections.Generic.List<Vector3D2>();
        for (int i = 0; i < points.Count; ++i) {
            Vector3D2 p1 = points[(i - 1 + points.Count) % points.Count];
            Vector3D2 pc = points[i];
            Vector3D2 p2 = points[(i + 1) % points.Count];
            Vector3D2 p3 = Vector3D2.CrossProduct(p1 - pc, p2 - pc);
            b.Add(p3);
        }

        return b;
    }

    /// <summary>
    /// Component-wise mean of the vectors.
    /// </summary>
    private static Vector3D2 Average(System.Collections.Generic.List<Vector3D2> points) {
        Vector3D2 b = new Vector3D2();
        for (int i = 0; i < points.Count; ++i) {
            b += points[i];
        }

        return b / points.Count;
    }

    /// <summary>
    /// Replaces each point that has an entry in mapping, such as the original-to-projected pairs
    /// from NormalizeRings, and keeps all other points unchanged and in order.
    /// </summary>
    internal static System.Collections.Generic.List<Vector3D2> RemapPoints(System.Collections.Generic.List<Vector3D2> points, System.Collections.Generic.Dictionary<Vector3D2, Vector3D2> mapping) {
        System.Collections.Generic.List<Vector3D2> vertices = new System.Collections.Generic.List<Vector3D2>();
        for (int i = 0; i < points.Count; i++) {
            Vector3D2 p = points[i];
            if (mapping.TryGetValue(p, out Vector3D2 ip)) {
                vertices.Add(ip);
            }
            else {
                vertices.Add(p);
            }
        }

        return vertices;
    }

    /// <summary>
    /// Chooses a plane normal as the per-vertex cross product closest in angle to their average,
    /// then projects every outline and hole point with ProjectOntoLine using that normal and the
    /// first outline point. When the chosen normal is near zero, the inputs are returned unchanged
    /// and mapping stays empty.
    /// </summary>
    public static System.Tuple<System.Collections.Generic.List<Vector3D2>, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>> NormalizeRings(System.Collections.Generic.List<Vector3D2> outline, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> holeRings, out System.Collections.Generic.Dictionary<Vector3D2, Vector3D2> mapping) {
        mapping = new System.Collections.Generic.Dictionary<Vector3D2, Vector3D2>();
        // Obtain a collection of all points
        System.Collections.Generic.List<Vector3D2> allPoints = new System.Collections.Generic.List<Vector3D2>();
        allPoints.AddRange(outline);
        foreach (System.Collections.Generic.List<Vector3D2> hole in holeRings) {
            allPoints.AddRange(hole);
        }

        System.Collections.Generic.List<Vector3D2> lstDiff = ComputeVertexNormals(allPoints);
        Vector3D2 ymox = Average(lstDiff);
        Vector3D2 ymo = lstDiff[0];
        double mya = lstDiff[0].AngleTo(ymox);
        for (int i = 1; i < lstDiff.Count; i++) {
            double ab = lstDiff[i].AngleTo(ymox);
            if (ab < mya) {
                ymo = lstDiff[i];
                mya = ab;
            }
        }

        // A near-zero cross product, for example from three collinear points, gives no usable
        // direction, so nothing is projected.
        if (System.Math.Abs(ymo.GetX()) < tolerance && System.Math.Abs(ymo.GetY()) < tolerance && System.Math.Abs(ymo.GetZ()) < tolerance) {
            return new System.Tuple<System.Collections.Generic.List<Vector3D2>, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>>(outline, holeRings);
        }

        Vector3D2 origin = outline[0];
        System.Collections.Generic.List<Vector3D2> shell = new System.Collections.Generic.List<Vector3D2>();
        int j;
        Vector3D2 par2;
        for (j = 0; j < outline.Count; j++) {
            par2 = outline[j].ProjectOntoLine(ymo, origin);
            shell.Add(par2);
            // Only points that actually moved are recorded, so RemapPoints leaves points already
            // on the plane as they are.
            if (!outline[j].Equals(par2)) {
                mapping[outline[j]] = par2;
            }
        }

        System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> hole2 = new System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>();
        int k;
        Vector3D2 par3;
        System.Collections.Generic.List<Vector3D2> h;
        foreach (System.Collections.Generic.List<Vector3D2> hole in holeRings) {
            h = new System.Collections.Generic.List<Vector3D2>();
            for (k = 0; k < hole.Count; k++) {
                par3 = hole[k].ProjectOntoLine(ymo, origin);
                h.Add(par3);
                if (!hole[k].Equals(par3)) {
                    mapping[hole[k]] = par3;
                }
            }

            hole2.Add(h);
        }

        return new System.Tuple<System.Collections.Generic.List<Vector3D2>, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>>(shell, hole2);
    }
}
internal sealed class StateHolder4 : ContextBase3 {
    private AffineMatrix7 state;

    public AffineMatrix7 GetState() {
        return state;
    }

    public void SetState(AffineMatrix7 value) {
        state = value;
    }
}
/// <summary>
/// Text block that starts as "Comment" and writes its ASCII bytes after a two-byte header.
/// </summary>
internal sealed class AsciiTextBlock : ReadableLoaderBase {
    private string text = "Comment";

    public AsciiTextBlock() {
    }

    /// <summary>
    /// This constructor stores the text without the null or empty checks of SetText and does not
    /// mark the block ready.
    /// </summary>
    public AsciiTextBlock(string text) {
        this.text = text;
    }

    public string GetText() {
        return text;
    }

    /// <summary>
    /// Null or empty values are rejected; the ready flag is set only when the value actually
    /// changes, so setting the same text again leaves it as it was.
    /// </summary>
    public void SetText(string value) {
        if (value == null) {
            throw new System.ArgumentNullException("Text");
        }

        if (value.Length == 0) {
            throw new System.ArgumentOutOfRangeException("Text", "Text value can not be an empty string");
        }

        if (value != text) {
            text = value;
            SetReady(true);
        }
    }

    public override void WriteTo(System.IO.Stream stream) {
        if (stream == null) {
            throw new System.ArgumentNullException(nameof(stream));
        }

        // These two fixed header bytes come before the encoded payload.
        stream.WriteByte(0x21);
        stream.WriteByte(0xFE);
        // Encoding.ASCII turns characters outside the 0–127 range into '?'.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
        CodecFactory2.CreateCodec(BufferKind.Default).WriteData(bytes, stream);
    }
}
/// <summary>
/// Style entry with code 7 that yields the bold font style.
/// </summary>
internal sealed class BoldTextStyle2 : CommandFactoryBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetCode() {
        return 7d;
    }

    internal override FontStyle3 CreateUnit() {
        return FontStyle3.Bold;
    }
}
/// <summary>
/// Item kind identified only by the fixed code 458.
/// </summary>
internal sealed class ExtendedTextStyle : ItemKindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetCode() {
        return 458d;
    }
}
internal sealed class ThresholdFilter5 : ThresholdChecker {
    /// <summary>
    /// Matches when the resolved threshold is at least the view width: a threshold of 800 matches a
    /// width of 640 but not 1024.
    /// </summary>
    public override bool Matches(RenderOptions4 options) {
        float threshold = GetResolved().GetThreshold();
        PixelPoint size = options.GetViewSize();
        return threshold >= size.GetX();
    }
}
