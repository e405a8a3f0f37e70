/*
 * Builds one render-ready copy of a source DrawingGroup, shaped by the raster options, and serves
 * that copy to the page renderer. GetPageBounds and CreatePage both go through GetState. GetState
 * runs BuildState on its first call and then returns the cached result for every later call and
 * every page index. BuildState combines the observer view with the source transform and sets the
 * background. It copies effects, then either the source images or a single draw-colour slot, then
 * the paths, recoloured in draw-colour mode, then only the shapes whose layer passes
 * IsLayerVisible. Once the state is cached, later option changes no longer reach it.
 */
using System;
using System.Collections.Generic;

internal abstract class RasterizationContextBase : CadPageRenderer
{
    protected DrawingGroup source;

    private DrawingGroup state;

    private ZenviNor.ImageOptions.CadRasterizationOptions rasterOptions;

    public RasterizationContextBase(DrawingGroup visitor, ZenviNor.Image container, FillMode fillMode) : base(
        container, fillMode)
    {
        source = visitor;
        state = null;
    }

    /// <summary>
    /// Prefers the rasterOptions field and otherwise asks the base class. The result may be null,
    /// and every check below treats null as default settings.
    /// </summary>
    internal ZenviNor.ImageOptions.CadRasterizationOptions GetRasterOptions()
    {
        return (rasterOptions == null) ? GetRasterizationOptions() : rasterOptions;
    }

    private DrawingGroup GetState()
    {
        if (state == null) state = this.BuildState();
        return state;
    }

    private bool ShowsAllLayers()
    {
        return GetRasterOptions() == null || GetRasterOptions().Layers == null || GetRasterOptions().Layers.Length == 0;
    }

    /// <summary>
    /// True with no options, no observer point, or all three rotation angles exactly 0f. BuildState
    /// then uses the identity matrix and never calls gfxh.
    /// </summary>
    internal bool HasIdentityView()
    {
        return GetRasterOptions() == null || (GetRasterOptions().ObserverPoint == null || (GetRasterOptions().ObserverPoint.AngleRotateX == 0f
            && GetRasterOptions().ObserverPoint.AngleRotateY == 0f
            && GetRasterOptions().ObserverPoint.AngleRotateZ == 0f));
    }

    private bool UsesDrawColor()
    {
        return GetRasterOptions() != null
               && GetRasterOptions().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor;
    }

    protected virtual DrawingGroup BuildState()
    {
        Matrix42 ctm;
        if (HasIdentityView())
        {
            ctm = Matrix42.Identity();
        }
        else
        {
            var transMatrix = GetRasterOptions().ObserverPoint.gfxh();
            // Copies the 4x4 elements row by row, cast to float, into the view matrix.
            ctm = new Matrix42((float)transMatrix.GetElements()[0, 0], (float)transMatrix.GetElements()[0, 1], (float)transMatrix.GetElements()[0, 2], (float)transMatrix.GetElements()[0, 3],
                (float)transMatrix.GetElements()[1, 0], (float)transMatrix.GetElements()[1, 1], (float)transMatrix.GetElements()[1, 2], (float)transMatrix.GetElements()[1, 3],
                (float)transMatrix.GetElements()[2, 0], (float)transMatrix.GetElements()[2, 1], (float)transMatrix.GetElements()[2, 2], (float)transMatrix.GetElements()[2, 3],
                (float)transMatrix.GetElements()[3, 0], (float)transMatrix.GetElements()[3, 1], (float)transMatrix.GetElements()[3, 2], (float)transMatrix.GetElements()[3, 3]);
        }

        var lr = new DrawingGroup();
        lr.SetTransform(ctm * this.source.GetTransform());
        lr.SetFilter(source.GetFilter());
        // Without options the background is opaque white, with all four components at 1.
        lr.SetPaint(GetRasterOptions() != null
            ? new ColorRgba(Color2.fgne(GetRasterOptions().BackgroundColor.A, GetRasterOptions().BackgroundColor.R,
                GetRasterOptions().BackgroundColor.G, GetRasterOptions().BackgroundColor.B))
            : new ColorRgba(1f, 1f, 1f, 1f));
        var visitor = lr;
        AppendList<SurfaceMaterial>(visitor.GetEffects(), this.source.GetEffects());
        var rgb = new ColorRgba(0f);
        int o2d = -1;
        if (UsesDrawColor())
        {
            var cc = GetRasterOptions().DrawColor;
            // Scales 0 to 255 channel bytes down to 0 to 1, so R 255 and G 51 become 1.0 and 0.2.
            rgb = new ColorRgba(cc.R / 255f, cc.G / 255f, cc.B / 255f, cc.A / 255f);
            var dc = rgb.ToVector3();
            // The second vector is one tenth of the draw colour, so (1, 0.2, 0) gives (0.1, 0.02,
            // 0). o2d takes the index that IndexOfImage returns for the new slot.
            var cstm = dc * 0.1F;
            o2d = visitor.IndexOfImage(new NamedSlotRecord(ResourceStrings2.GetString(-923314998), cstm, dc, Vector33.Zero(), Vector33.Zero(), 0f));
        }
        else
        {
            AppendList<NamedSlotRecord>(visitor.GetImages(), this.source.GetImages());
        }

        // Presetting capacity avoids repeated growth while the paths are added.
        visitor.GetPaths().Capacity = this.source.GetPaths().Capacity;
        foreach (ObjectRecord8 e in this.source.GetPaths())
        {
            ObjectRecord8 ncp = e.Clone();
            if (UsesDrawColor())
            {
                // In draw-colour mode, a path with notes gets a fresh list of the same length that
                // holds only the draw colour, and the source path's list is left alone. A path
                // without notes is pointed at the o2d slot instead.
                if (e.HasNotes())
                {
                    int count = e.Notes.Count;
                    ncp.Notes = new List<ColorRgba>(count);
                    for (int i = 0; i < count; i++)
                    {
                        ncp.Notes.Add(rgb);
                    }
                }
                else
                {
                    ncp.Index = o2d;
                }
            }

            visitor.GetPaths().Add(ncp);
        }

        foreach (TreeNode10 b in this.source.GetShapes())
        {
            // Only shapes on a visible layer are copied, each into a new node with both of its
            // lists appended.
            if (IsLayerVisible(b.dioh))
            {
                var copyblk = new TreeNode10(b.dioh, b.dioi, b.dioj);
                AppendList<TreeNode10>(copyblk.diok, b.diok);
                AppendList<int>(copyblk.diol, b.diol);
                visitor.GetShapes().Add(copyblk);
            }
        }

        visitor.ApplyBlur(1f);
        visitor.AddEffect(visitor.GetFilter().cozy());

        return visitor;
    }

    /// <summary>
    /// Grows a to the combined count before AddRange, so the append finds enough room; b is only
    /// read.
    /// </summary>
    internal static void AppendList<TElem>(List<TElem> a, List<TElem> b)
    {
        int cnt = a.Count + b.Count;
        if (a.Capacity < cnt) a.Capacity = cnt;
        a.AddRange(b);
    }

    internal virtual bool IsLayerVisible(string name)
    {
        if (ShowsAllLayers()) return true;
        foreach (string s in GetRasterOptions().Layers)
        {
            // Layer names match ignoring case under the invariant culture, so a Layers entry WALLS
            // shows a layer named walls.
            if (s.Equals(name, StringComparison.InvariantCultureIgnoreCase)) return true;
        }

        return false;
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        // Bounds start inverted, with min at double.MaxValue and max at double.MinValue, and are
        // then filled from the cached state. The method reports true for every page index.
        min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
        max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
        GetState().Recalculate(ref min, ref max, new Transform2(), false);

        return true;
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        var batches = new VisitableNode2();
        // Each call wraps the same cached state object in a new node, whatever the page index.
        batches.AddChild(GetState());

        return batches;
    }
}
