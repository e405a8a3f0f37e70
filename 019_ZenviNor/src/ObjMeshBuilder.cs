/*
 * Turns a parsed OBJ image into drawing data for rasterization. GetPageBounds first runs
 * SelectRenderMode, which picks the 3D render mode and fills cpri with either a mesh from
 * BuildMesh or the result of gfwk(). BuildMesh turns the materials into records, then writes one
 * record per visible shape holding each face's corner positions, colors and normals, and can add
 * an edge-loop record per face. In Wireframe mode, bounds come from an ObjBoundsCalculator, and
 * CreatePage collects the groups that EnumerateCanvases yields after transforming the vertices by
 * the observer matrix. renderMode is set only in SelectRenderMode, so until GetPageBounds has run,
 * EnumerateCanvases and CreatePage see its default value.
 */
using ZenviNor.FileFormats.Obj.Elements;
using ZenviNor.FileFormats.Obj.Mtl;
using ZenviNor.FileFormats.Obj.VertexData;
using ZenviNor.FileFormats.Obj.VertexData.Index;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class ObjMeshBuilder : RasterizationContextBase
{
    /// <summary>
    /// Written by SelectRenderMode and read by GetPageBounds, EnumerateCanvases and CreatePage to
    /// choose between the wireframe path and the base class path.
    /// </summary>
    private ZenviNor.ImageOptions.RenderMode3D renderMode;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty() => true;
    private ZenviNor.FileFormats.Obj.ObjImage GetObjImage() => (ZenviNor.FileFormats.Obj.ObjImage)GetSourceImage();
    internal override void __n51b57cacc4f362c6bf78da86(ZenviNor.ImageOptions.PenOptions a) => DashPatternHelper.SetPenOptions(a);
    private void SelectRenderMode()
    {
        // Only CadRasterizationOptions carry a render mode; null options or any other options type
        // fall back to Solid.
        if (GetOptions2() != null && GetOptions2().VectorRasterizationOptions != null
            && GetOptions2().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions)
        {
            renderMode = GetRasterizationOptions().RenderMode3D;
        }
        else
        {
            renderMode = ZenviNor.ImageOptions.RenderMode3D.Solid;
        }
        // Solid and SolidWithEdges both build a mesh, and only SolidWithEdges adds edge records;
        // every other mode, Wireframe included, stores the result of gfwk() instead.
        switch (renderMode)
        {
            case ZenviNor.ImageOptions.RenderMode3D.Solid:
                cpri = BuildMesh(false);
                break;
            case ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges:
                cpri = BuildMesh(true);
                break;
            default:
                cpri = GetObjImage().gfwk();
                break;
        }
    }
    
    /// <summary>
    /// Returns a group whose first shape is the node c, and c.diol gathers the IndexOfPath result
    /// of every shape record and edge record in build order. Materials go into the images in the
    /// same order as ObjRoot.Materials.
    /// </summary>
    internal DrawingGroup BuildMesh(bool a)
    {
        DrawingGroup b = new DrawingGroup();
        TreeNode10 c = new TreeNode10(ResourceStrings2.GetString(-923315015), null);
        b.GetShapes().Add(c);
        for (int j = 0; j < GetObjImage().ObjRoot.Materials.Count; j++)
            b.GetImages().Add(ToMaterialRecord(GetObjImage().ObjRoot.Materials[j]));
        // When the list from gfro() is empty, the file supplies no normals, so every face gets a
        // computed normal (the !d branch below).
        bool d = GetObjImage().ObjRoot.gfro().Count > 0;
        for (int k = 0; k < GetObjImage().ObjRoot.Shapes.Count; k++)
        {
            ObjShape l = GetObjImage().ObjRoot.Shapes[k];
            if (!IsLayerVisible(l.Name))
                continue;
            // The record is named by the shape's position k in Shapes, not by its name, so hidden
            // shapes that are skipped still use up their number.
            ObjectRecord8 f = new ObjectRecord8(k.ToString(), l.MaterialId);
            int m = b.IndexOfPath(f);
            c.diol.Add(m);
            for (int n = 0; n < l.Faces.Count; n++)
            {
                ObjFace o = l.Faces[n];
                bool e = false;
                // t collects this face's corner positions within f.Items.
                IndexBucket t = new IndexBucket(o.VertexTextureNormals.Count);
                System.Collections.Generic.List<ObjVertex> p = new List<ObjVertex>();
                System.Collections.Generic.List<Vector33> q = new List<Vector33>();
                System.Collections.Generic.List<int> r = new List<int>();
                System.Collections.Generic.List<ColorRgba> g = new List<ColorRgba>();
                System.Collections.Generic.List<Vector33> h = new List<Vector33>();
                // u is the number of items already in the record, so the corners of this face are
                // numbered u, u+1, and so on. For example, with 6 items already present and a
                // triangle face, t receives 6, 7 and 8.
                int u = f.Items.Count;
                try
                {
                    foreach (ObjVertexTextureNormalIndex ObjVertexTextureNormalIndex in o.VertexTextureNormals)
                    {
                        int i = ObjVertexTextureNormalIndex.VertexIndex;
                        t.indices.Add(u + q.Count);
                        r.Add(u + q.Count);
                        // Vertices is indexed directly, so a bad index throws inside this loop and
                        // the catch at the end drops the face before any of its data is added to
                        // f.
                        ObjVertex s = GetObjImage().ObjRoot.Vertices[i];
                        Vector33 z = ToVector(s);
                        q.Add(z);
                        if (d)
                        {
                            var normalIdx = ObjVertexTextureNormalIndex.NormalIndex;
                            // An index past the normal list or equal to -1 marks the face for a
                            // computed normal. The file normals of any vertices that did resolve
                            // are then not used.
                            if (normalIdx >= GetObjImage().ObjRoot.gfro().Count || normalIdx == -1)
                            {
                                e = true;
                            }
                            else
                            {
                                h.Add(ToVector(GetObjImage().ObjRoot.gfro()[normalIdx]));
                            }
                        }
                        p.Add(s);
                        // Vertices with their own color contribute it at full alpha; all others
                        // get the shared color gfwb, so Notes keeps one entry per corner.
                        if (s is ObjVertexColor ajv)
                        {
                            ColorRgba an = ToColor(ajv);
                            g.Add(an);
                        }
                        else g.Add(ZenviNor.FileFormats.Obj.ObjImage.gfwb);
                    }
                    // Items, Notes and Links grow in parallel, one entry per corner, so index
                    // t.indices[x] addresses the same corner in each list.
                    f.Items.AddRange(q);
                    f.Notes.AddRange(g);
                    // The file normals in h are used only if every corner resolved one; otherwise
                    // h is discarded and the computed normal below is used.
                    if (!e)
                        f.Links.AddRange(h);
                    if (e && d)
                    {
                        // Reversing the corner order flips the sign of the Newell result. The same
                        // unit normal is then repeated once per corner so that Links stays as long
                        // as Items.
                        p.Reverse();
                        Vector33 av = ComputeFaceNormal(p);
                        for (int aw = 0; aw < t.indices.Count; aw++)
                            f.Links.Add(av);
                    }
                    if (!d)
                    {
                        p.Reverse();
                        Vector33 ay = ComputeFaceNormal(p);
                        for (int az = 0; az < t.indices.Count; az++)
                            f.Links.Add(ay);
                    }
                    // fjqy is called only after Items, Notes and Links hold this face's corners,
                    // so the indices in t already point at stored entries.
                    f.Metadata.fjqy(t);
                    if (a)
                    {
                        // Each face gets its own edge record with material -1. It copies the
                        // face's positions and colors, then adds one two-index bucket per corner
                        // that links it to the next corner, with the last corner wrapping to 0. A
                        // triangle gives the pairs (0,1), (1,2) and (2,0). These indices are local
                        // to ba, while t.indices point into f.
                        ObjectRecord8 ba = new ObjectRecord8(k.ToString() + ResourceStrings2.GetString(-923315047), -1);
                        for (int bb = 0; bb < t.indices.Count; bb++)
                        {
                            ba.Items.Add(f.Items[t.indices[bb]]);
                            ba.Notes.Add(f.Notes[t.indices[bb]]);
                            IndexBucket bc = new IndexBucket(0);
                            bc.indices.Add(bb);
                            bc.indices.Add((bb + 1 < t.indices.Count) ? (bb + 1) : 0);
                            ba.Metadata.fjqy(bc);
                        }
                        // Each edge record is registered after its shape record, so c.diol has the
                        // shape index followed by one index for each face's edges.
                        int bd = b.IndexOfPath(ba);
                        c.diol.Add(bd);
                    }
                }
                catch (Exception) { }
            }
        }
        return b;
    }
    /// <summary>
    /// SelectRenderMode runs on every call, so each bounds request rebuilds cpri. Wireframe bounds
    /// use only the X and Y extents of the calculator, and all other modes use the base bounds.
    /// </summary>
    protected override bool GetPageBounds(int a, out Vector3D2 b, out Vector3D2 c)
    {
        SelectRenderMode();
        if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            ObjBoundsCalculator m = GetObjImage().gfwi();
            m.Calculate();
            float n = m.GetMinX();
            float p = m.GetMinY();
            float j = m.GetMaxX();
            float k = m.GetMaxY();
            b = new Vector3D2(n, p);
            c = new Vector3D2(j, k);
            return true;
        }
        return base.GetPageBounds(a, out b, out c);
    }
    /// <summary>
    /// This is a lazy iterator, so the mode check and all the work happen only when enumeration
    /// begins. In Wireframe mode, the observer matrix falls back to a new Matrix4 when gfxh()
    /// returns null, and the pen is black unless DrawType is UseDrawColor. In any other mode, it
    /// yields only the first child of the base page.
    /// </summary>
    public override IEnumerable<NodeBase5> EnumerateCanvases(int a)
    {
        NodeBase5 b = null;
        if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            Matrix4 c = GetRasterizationOptions().ObserverPoint.gfxh() ?? new Matrix4();
            ArgbColor3 d = ArgbColor3.FromRgb(0, 0, 0);
            if (GetRasterizationOptions().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor)
            {
                ZenviNor.Color e = GetRasterizationOptions().DrawColor;
                d = ArgbColor3.FromRgb(e.R, e.G, e.B);
            }
            foreach (ZenviNor.FileFormats.Obj.Elements.ObjShape objShape in GetObjImage().ObjRoot.Shapes)
            {
                if (!IsLayerVisible(objShape.Name))
                    continue;
                bool q = false;
                ShapeGroup s = new ShapeGroup();
                s.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(d, 0f));
                System.Collections.Generic.List<Vector3D2> t = new System.Collections.Generic.List<Vector3D2>();
                foreach (ObjFace objFace in objShape.Faces)
                {
                    if (!q)
                    {
                        s = new ShapeGroup();
                        s.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(d, 0f));
                        t = new System.Collections.Generic.List<Vector3D2>();
                    }
                    foreach (ObjVertexTextureNormalIndex ObjVertexTextureNormalIndex in objFace.VertexTextureNormals)
                    {
                        // Cancellation is checked for each vertex, so a long shape can stop
                        // partway through with OperationCanceledException.
                        CancellationToken a2 = GetCancellationToken();
                        a2.ThrowIfCancellationRequested();
                        // The modulo wraps the index into the vertex list; index 10 with 8
                        // vertices reads vertex 2.
                        int v = ObjVertexTextureNormalIndex.VertexIndex % GetObjImage().ObjRoot.Vertices.Count;
                        ObjVertex w = GetObjImage().ObjRoot.Vertices[v];
                        ZenviNor.Primitives.Point3D x = new ZenviNor.Primitives.Point3D(w.X, w.Y, w.Z, 1.0);
                        x.gjmq(c);
                        bool y = true;
                        Vector3D2 z = new Vector3D2(x.X, x.Y, x.Z);
                        // Points that repeat an earlier one in t are dropped only when q is set;
                        // otherwise every corner is kept in order.
                        if (q)
                        {
                            using (System.Collections.Generic.List<Vector3D2>.Enumerator enumerator3 = t.GetEnumerator())
                            {
                                while (enumerator3.MoveNext())
                                {
                                    if (enumerator3.Current.Equals(z))
                                    {
                                        y = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (y)
                            t.Add(z);
                    }
                    if (q)
                        continue;
                    // Each face is closed into its own path and yielded as a separate group with
                    // the same pen.
                    s.AddChild(PathGeometry3.FromPointsAndClosed(t.ToArray(), true));
                    b = s;
                    yield return b;
                }
                if (q)
                {
                    s.AddChild(PathGeometry3.FromPointsAndClosed(t.ToArray(), false));
                    b = s;
                    yield return b;
                }
                s = null;
                t = null;
            }
        }
        else
        {
            b = base.CreatePage(a)[0];
            yield return b;
        }
        yield break;
    }
    /// <summary>
    /// In Wireframe mode, the page is made of all the groups EnumerateCanvases yields for this page
    /// index, in yield order.
    /// </summary>
    protected override VisitableNode2 CreatePage(int a)
    {
        if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            VisitableNode2 b = new VisitableNode2();
            foreach (NodeBase5 c in EnumerateCanvases(a))
                b.AddChild(c);
            return b;
        }
        return base.CreatePage(a);
    }

    // Newell's method: face normal from the polygon's vertices
    private static Vector33 ComputeFaceNormal(List<ObjVertex> a)
    {
        var n = new Vector3D2();
        for (int i = 0; i < a.Count; i++)
        {
            var b = (i == a.Count - 1) ? a[0] : a[i + 1];   // last wraps to first
            n.SetX(n.GetX() + (a[i].Z + b.Z) * (b.Y - a[i].Y));
            n.SetY(n.GetY() + (a[i].X + b.X) * (b.Z - a[i].Z));
            n.SetZ(n.GetZ() + (a[i].Y + b.Y) * (b.X - a[i].X));
        }
        // The summed vector is divided by its length to get a unit normal. For the corners
        // (0,1,0), (1,0,0), (0,0,0), only the first edge adds to Z, giving (1+0)*(1-0)=1, so the
        // result is (0,0,1).
        var len = System.Math.Sqrt(n.GetX() * n.GetX() + n.GetY() * n.GetY() + n.GetZ() * n.GetZ());
        return new Vector33((float)(n.GetX() / len), (float)(n.GetY() / len), (float)(n.GetZ() / len));
    }
    private static Vector33 ToVector(ZenviNor.FileFormats.Obj.VertexData.ObjVertex a) => new Vector33(a.X, a.Y, a.Z);
    private static Vector33 ToVector(ZenviNor.FileFormats.Obj.Mtl.Obj3Values a) => new Vector33((float)a.Val1, (float)a.Val2, (float)a.Val3);
    private static ColorRgba ToColor(ObjVertexColor a) => new ColorRgba(a.R, a.G, a.B, 255f);
    private static Vector33 ToVector(Vector32 a) => new Vector33(a.GetX(), a.GetY(), a.GetZ());
    private static NamedSlotRecord ToMaterialRecord(ZenviNor.FileFormats.Obj.Mtl.ObjMaterial a)
    {
        // When gkfk is 0, Diffuse fills both of the first two vectors and the next two stay at
        // their default; otherwise gkfd, gkfe and gkfg supply them.
        if (a.gkfk == 0)
            return new NamedSlotRecord(a.Name, ToVector(a.Diffuse), ToVector(a.Diffuse), default, default, (float)a.gkfh);
        return new NamedSlotRecord(a.Name, ToVector(a.gkfd), ToVector(a.Diffuse), ToVector(a.gkfe), ToVector(a.gkfg), (float)a.gkfh);
    }
    private bool IsLayerVisible(string a)
    {
        // With no options or an empty layer list, every shape is visible. Otherwise the name must
        // match a listed layer, ignoring case, so a shape named "Wheel" matches the layer "WHEEL".
        if (GetRasterizationOptions() == null || GetRasterizationOptions().Layers == null || GetRasterizationOptions().Layers.Length == 0)
            return true;
        string[] b = GetRasterizationOptions().Layers;
        foreach (string c in b)
        {
            if (c.Equals(a, StringComparison.InvariantCultureIgnoreCase))
                return true;
        }
        return false;
    }
    internal override bool __n55312f6eceb5ad9fd10f38e0(string a)
    {
        return true;
    }
}
