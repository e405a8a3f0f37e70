/// <summary>
/// Turns the triangles of a B-rep image into drawing nodes, either as a wireframe or as a solid
/// mesh with optional edges. GetPageBounds calls PrepareDrawing first, which fixes renderMode and,
/// in the solid modes, stores a finished drawing in cpri. GetEntities and BuildResult then branch
/// on that field, so bounds must be requested before entities. In wireframe mode each triangle is
/// transformed by the observer point's matrix and returned as its own ShapeGroup, with bounds from
/// BoundsCalculator4. In the other modes the triangles are grouped and passed to
/// PolygonMeshConverter, and the base class builds the page.
/// </summary>
internal sealed class ImageSaveContext : RasterizationContextBase {
    private ZenviNor.ImageOptions.RenderMode3D renderMode;

    private ZenviNor.FileFormats.Sat.BRepImage GetBRepImage() {
        return (ZenviNor.FileFormats.Sat.BRepImage) dxae();
    }

    private Vector3D2 ToVector(ZenviNor.Vector3F a) {
        return new Vector3D2(a.X, a.Y, a.Z);
    }

    /// <summary>
    /// Overwrites the coordinates of a in place, so the caller's vector is changed; w = 1 lets the
    /// matrix's translation apply, and the fourth result component is dropped.
    /// </summary>
    private void TransformPoint(Vector3D2 a, Matrix4 b) {
        double[] c = b.Transform(new double[] {a.GetX(), a.GetY(), a.GetZ(), 1});
        a.SetX(c[0]);
        a.SetY(c[1]);
        a.SetZ(c[2]);
    }

    private ZenviNor.FileFormats.ObserverPoint GetObserverPoint() {
        // Uses a default ObserverPoint when dxao() returns null.
        return dxao() != null ? dxao().ObserverPoint : new ZenviNor.FileFormats.ObserverPoint();
    }

    private System.Collections.Generic.IEnumerable<NodeBase5> GetGeometry(ZenviNor.FileFormats.ObserverPoint a) {
        // A default-constructed Matrix4 is used when the observer point has no matrix, so
        // TransformPoint always gets one.
        Matrix4 b = a.gfxh();
        if (b == null) b = new Matrix4();
        ArgbColor3 c;
        // The pen is black unless options exist and ask for UseDrawColor, in which case the
        // configured ARGB draw color is used.
        if (dxao() == null || dxao().DrawType != ZenviNor.ImageOptions.DrawTypes.UseDrawColor)
            c = ArgbColor3.FromRgb(0, 0, 0);
        else
            c = ArgbColor3.FromArgb(dxao().DrawColor.A, dxao().DrawColor.R, dxao().DrawColor.G, dxao().DrawColor.B);
        // One three-slot buffer is refilled for every triangle.
        Vector3D2[] d = new Vector3D2[3];
        // This iterator runs lazily while the caller enumerates it, and it yields nothing when
        // there is no entity map. Cancellation is checked before each triangle.
        if (GetBRepImage().GetEntityMap() != null)
            foreach (System.Collections.Generic.List<YmiTriple> e in GetBRepImage().GetEntityMap().Values)
                foreach (YmiTriple f in e) {
                    dxaq().ThrowIfCancellationRequested();
                    ShapeGroup g = new ShapeGroup();
                    g.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(c, 0f));
                    d[0] = f.GetFirst();
                    d[1] = f.GetSecond();
                    d[2] = f.GetThird();
                    foreach (Vector3D2 h in d) TransformPoint(h, b);
                    // Only wireframe closes the outline, so the third edge of each triangle is
                    // drawn.
                    if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
                        g.__n9eb54ca4a111363b43bf8d40(PathGeometry3.FromPointsAndClosed(d, true));
                    else
                        g.__n9eb54ca4a111363b43bf8d40(PathGeometry3.FromPoints(d));
                    yield return g;
                }
    }

    /// <summary>
    /// Creates the group on the first element, so an empty sequence returns null. BuildResult
    /// relies on that null to return an empty DrawingGroup.
    /// </summary>
    private VisitableNode2 BuildGroup(System.Collections.Generic.IEnumerable<NodeBase5> a) {
        VisitableNode2 b = null;
        foreach (NodeBase5 c in a) {
            dxaq().ThrowIfCancellationRequested();
            if (b == null) b = new VisitableNode2();
            b.__n9eb54ca4a111363b43bf8d40(c);
        }
        return b;
    }

    private void PrepareDrawing() {
        // The options' render mode is used only with CadRasterizationOptions; in every other case
        // Solid is chosen.
        if (dxam() != null && dxam().VectorRasterizationOptions != null && dxam().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions)
            renderMode = dxao().RenderMode3D;
        else
            renderMode = ZenviNor.ImageOptions.RenderMode3D.Solid;
        // In the solid modes the converted mesh is built now, with true requesting edges.
        // Wireframe and any other mode store an empty group, because their geometry is generated
        // later in GetEntities.
        switch (renderMode) {
            case ZenviNor.ImageOptions.RenderMode3D.Solid:
                cpri = BuildResult(false);
                break;
            case ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges:
                cpri = BuildResult(true);
                break;
            default:
                cpri = new DrawingGroup();
                break;
        }
    }
    public override bool IsSupported() {
        return true;
    }
    internal override void __n51b57cacc4f362c6bf78da86(ZenviNor.ImageOptions.PenOptions a) {
        DashPatternHelper.SetPenOptions(a);
    }

    protected override bool GetPageBounds(int a, out Vector3D2 b, out Vector3D2 c) {
        // This must come first, since renderMode is set here and every later branch reads it.
        PrepareDrawing();
        if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe) {
            // Bounds are computed over the same image and observer point that GetGeometry uses.
            BoundsCalculator4 d = new BoundsCalculator4(GetBRepImage(), GetObserverPoint());
            d.Calculate();
            float g = d.etty();
            float f = d.etua();
            float h = d.etuc();
            float e = d.ettz();
            float i = d.etub();
            float j = d.etud();
            b = new Vector3D2(g, f, h);
            c = new Vector3D2(e, i, j);
            return true;
        }
        return base.GetPageBounds(a, out b, out c);
    }
    public override System.Collections.Generic.IEnumerable<NodeBase5> GetEntities(int a) {
        // In wireframe mode this yields one ShapeGroup per triangle; otherwise it yields only the
        // first node of the base page for index a.
        if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe) {
            foreach (NodeBase5 b in GetGeometry(GetObserverPoint()))
                yield return b;
        } else {
            yield return base.CreatePage(a)[0];
        }
    }

    internal DrawingGroup BuildResult(bool a) {
        // Only wireframe applies the configured observer point; the other modes build geometry
        // from a default one.
        ZenviNor.FileFormats.ObserverPoint b = renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe ? GetObserverPoint() :  new ZenviNor.FileFormats.ObserverPoint();
        VisitableNode2 c = BuildGroup(GetGeometry(b));
        // A null group means there were no triangles.
        if (c != null) {
            PolygonMeshConverter i = new PolygonMeshConverter(dxaq(), a);
            i.fbap(c);
            return i.GetDrawing();
        }
        return new DrawingGroup();
    }
}
