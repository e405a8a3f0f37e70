/*
 * Turns the entities of a CAD drawing into scene nodes for each output page, either as one
 * finished page tree (CreatePage) or as a lazily yielded node sequence (EnumerateCanvases).
 * GetPageBounds runs first for a layout: it resolves the layout and space mode, reloads the layer
 * visibility lists, decides whether offsets are preserved and may shift the origin, storing the
 * layout in fields that the page builders read back. Every walk over an entity array pushes each
 * entity on a stack, filters it through ShouldRenderEntity and IsOutOfBounds, and converts it with
 * a handler looked up by type name, so handlers can inspect the current nesting through this
 * renderer. The view transform is cached and dropped whenever the viewport, base transform, insert
 * stack, table, dimension or offset flag changes. When a rasterizer exists, bounds and page
 * content come from it instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.SHX;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Renders the entities of a CAD drawing into page scenes.
/// </summary>
internal sealed partial class CadRenderer : CadPageRenderer
{
    /// <summary>
    /// Table currently being rendered; SetTable clears the cached transform because the table takes
    /// part in building it.
    /// </summary>
    private CadTableEntity tableEntity;
    private CadDimensionBase dimensionBase;
    /// <summary>
    /// Renderer that created this one. When set, GetTransform prefixes the parent's transform and
    /// FinalizePage leaves finishing the page to the parent.
    /// </summary>
    internal readonly CadRenderer parentRenderer;
    /// <summary>
    /// Entities being processed, innermost on top. Each walk pushes an entity before filtering it
    /// and pops it in a finally block, so ShouldRenderEntity, IsOutOfBounds, GetTransform and
    /// FindBlockEntity see the full nesting chain, with the entity under test at index 0 of
    /// ToArray.
    /// </summary>
    private Stack<CadEntityBase> stack;
    /// <summary>
    /// Context of the page being enumerated; only EnumerateCanvases stores it, CreatePage builds
    /// its context without keeping it.
    /// </summary>
    private RasterizationContext renderContext;

    /// <summary>
    /// The visible layer names of the current page.
    /// </summary>
    internal List<string> layerNames;

    /// <summary>
    /// The stack of the processed inserts.
    /// </summary>
    private readonly Stack<CadInsertObject> entitiesStack;

    private ArgbColor3 entityOwner;
    /// <summary>
    /// Fallback entry of the layout table, copied in InitializeLayout; null when no layout table
    /// was resolved.
    /// </summary>
    private Bounds3 layoutInfo;
    /// <summary>
    /// In layout mode ShouldRenderEntity adds paper-space checks, GetTransform stops recomputing
    /// the per-entity viewport transform, and SetupLayoutVisibilityInfo applies its rules for the
    /// requested layout list.
    /// </summary>
    private bool layoutMode;
    private CadViewport viewport;
    internal CadEntitySpaceMode spaceMode;
    /// <summary>
    /// Entity arrays being walked, one per nested call; IsOutOfBounds scans the top array for a
    /// viewport with id 1.
    /// </summary>
    internal Stack<CadEntityBase[]> arrayStack;
    /// <summary>
    /// Result of GetTransform; null means the next call rebuilds it. Setters of anything that feeds
    /// the view transform reset it to null.
    /// </summary>
    protected Matrix4 cachedTransform;
    private Matrix4 baseTransform;
    /// <summary>
    /// Layout and layout table resolved by GetPageBounds; CreatePage, EnumerateCanvases and the
    /// style sheet lookup read them back, so they reflect whichever layout GetPageBounds handled
    /// last.
    /// </summary>
    private Bounds3 currentLayout;
    private ResourceTable4 layoutTable;
    /// <summary>
    /// SHX fonts loaded from the rasterization options by preprocessBitmapDxfOptions.
    /// </summary>
    internal LinetypeFile[] shxFonts;
    internal bool auxiliaryFlag;
    /// <summary>
    /// Zoom divided by the smaller page side when low object precision is requested, otherwise 0;
    /// recomputed at the start of every page.
    /// </summary>
    internal double objectsPrecisionScale;
    private bool preserveOffset;
    /// <summary>
    /// Wireframe or Solid makes RenderEntityArray expand blocks through the block expander and
    /// makes IsEmpty return false.
    /// </summary>
    internal ExtrusionMode extrusionMode;
    /// <summary>
    /// Created on first use by RenderEntityArray and reused for later pages.
    /// </summary>
    private CadBlockExpander blockExpander;
    internal CadVportTableObject activeViewportTable;
    /// <summary>
    /// Created by GetPageLayout only in rasterized render mode; when present, page bounds and page
    /// content are delegated to it and IsEmpty returns false.
    /// </summary>
    internal CadSceneBuilder rasterizer;
    /// <summary>
    /// Cached LWDISPLAY header value; null until GetLineWeightDisplay reads it once.
    /// </summary>
    private bool? lineWeightDisplay;
    /// <summary>
    /// Negated minimum point of a drawing lying far from the origin, set in InitializeLayout and
    /// reset to zero after each page is built.
    /// </summary>
    private Vector3D2 pageOffset;
    private CadMLeaderContext plotSettings;
    /// <summary>
    /// When true, GetTransform returns a new default matrix instead of the view transform.
    /// </summary>
    private bool skipped;
    private Bounds3 extents;
    /// <summary>
    /// Plot style table resolved per page; CollectBounds installs a black default when none is
    /// loaded yet.
    /// </summary>
    private ObjectTable styles;

    private int layoutId;
    private float scaleFactor;
    /// <summary>
    /// Guards the frozen, off and plot-disabled lists, which LoadLayerInfo replaces while
    /// ShouldRenderEntity reads them.
    /// </summary>
    private readonly object layersLock;
    private List<string> frozenLayers;
    private List<string> offLayers;
    private List<string> plotDisabledLayers;
    /// <summary>
    /// Source of ATTRIB entities that ShouldRenderEntity matches against an ATTDEF to borrow their
    /// layer.
    /// </summary>
    private InsertAttribStore attributeCollector;
    /// <summary>
    /// Frozen layer names gathered from skipped viewports in IsOutOfBounds; cleared before and
    /// after each page so names never leak between pages.
    /// </summary>
    internal List<string> pendingLayerNames;
    /// <summary>
    /// Layers whose entities ShouldRenderEntity hides when the page has no explicit layer list, in
    /// addition to frozen and off layers.
    /// </summary>
    internal List<string> dimFixLayers;
    /// <summary>
    /// Enables the origin shift at the end of GetPageBounds for plan views lying entirely in
    /// positive coordinates.
    /// </summary>
    internal bool useCtbPlacement;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadRenderer"/> class.
    /// </summary>
    /// <param name="eldeTix">The CAD image.</param>
    /// <param name="fillMode">The fill mode.</param>
    /// <param name="rootHandler">The parent renderer.</param>
    public CadRenderer(EldeTix eldeTix, FillMode fillMode, CadRenderer rootHandler) : this(eldeTix, fillMode)
    {
        // The two-argument constructor runs first, so all its setup is finished before the parent
        // renderer is recorded.
        this.parentRenderer = rootHandler;
    }

    /// <summary>
    /// True only when no rasterizer exists and the extrusion mode is neither Wireframe nor Solid.
    /// </summary>
    public override bool IsEmpty()
    {
        return this.extrusionMode != ExtrusionMode.Wireframe
            && this.extrusionMode != ExtrusionMode.Solid
            && this.rasterizer == null;
    }

    /// <summary>
    /// Returns true when there is no header or no ACADVER entry, for AC1009 and AC1014, and for
    /// AC1012 only with the header flag Present; every other version gives false.
    /// </summary>
    private bool isHiddenLayoutVisible()
    {
        if (this.GetEldeTix().Header == null)
        {
            return true;
        }

        List<CadParameter> param;
        if (!this.GetEldeTix().Header.HeaderProperties.TryGetValue(CadHeaderAttribute.ACADVER, out param))
        {
            return true;
        }

        // Only the first ACADVER parameter is read, and it is cast directly, so a parameter of
        // another type throws InvalidCastException.
        CadStringParameter catp = (CadStringParameter)param[0];
        if (catp.Value == CadAcadVersion.AC1009.ToString())
        {
            return true;
        }

        if (catp.Value == CadAcadVersion.AC1012.ToString() && this.GetEldeTix().GetHeaderFlag() == HeaderFlag.Present)
        {
            return true;
        }

        return catp.Value == CadAcadVersion.AC1014.ToString();
    }

    public Vector3D2 GetPageOffset()
    {
        return this.pageOffset;
    }

    private void SetPageOffset(Vector3D2 value)
    {
        this.pageOffset = value;
    }

    public CadMLeaderContext GetPlotSettings()
    {
        return this.plotSettings;
    }

    public void SetPlotSettings(CadMLeaderContext value)
    {
        this.plotSettings = value;
    }

    /// <summary>
    /// Gets current layout Id.
    /// </summary>
    /// <returns>The int.</returns>
    public int GetLayoutIndex()
    {
        return this.layoutId;
    }

    /// <summary>
    /// Sets current layout Id.
    /// </summary>
    /// <param name="value">The <see cref="int"/>.</param>
    public void SetLayoutIndex(int value)
    {
        this.layoutId = value;
    }

    /// <summary>
    /// Null until a style table has been set through SetStyles; otherwise the table's shape font
    /// reader.
    /// </summary>
    internal ShapeFontReader GetBounds2()
    {
        if (this.GetStyles() == null)
        {
            return null;
        }

        return this.GetStyles().GetReader();
    }

    public float GetScaleFactor()
    {
        return this.scaleFactor;
    }

    public void SetScaleFactor(float value)
    {
        this.scaleFactor = value;
    }

    public bool IsLayoutMode()
    {
        return this.layoutMode;
    }

    /// <summary>
    /// Gets the current viewport.
    /// </summary>
    /// <returns>The <see cref="CadViewport"/>.</returns>
    public CadViewport GetViewport()
    {
        return this.viewport;
    }

    /// <summary>
    /// Sets the current viewport.
    /// </summary>
    /// <param name="entity">The <see cref="CadViewport"/>.</param>
    internal void SetViewport(CadViewport entity)
    {
        this.viewport = entity;
        // The viewport feeds the view transform, so the cached one must be rebuilt on the next
        // GetTransform call.
        this.cachedTransform = null;
    }

    public Matrix4 GetBaseTransform()
    {
        return this.baseTransform;
    }

    public void SetBaseTransform(Matrix4 value)
    {
        this.baseTransform = value;
        // The base transform is part of the cached product, so the cache is dropped.
        this.cachedTransform = null;
    }

    /// <summary>
    /// Gets the <see cref="CadInsertObject"/> array.
    /// </summary>
    /// <returns>
    /// The <see cref="CadInsertObject"/> array.
    /// </returns>
    public CadInsertObject[] GetInsertStack()
    {
        // Stack.ToArray lists items in pop order, so index 0 is the innermost open insert.
        return this.entitiesStack.ToArray();
    }

    public List<string> GetFrozenLayers()
    {
        // The lock orders this read against LoadLayerInfo replacing the list; the caller receives
        // the list itself.
        lock (this.layersLock)
        {
            return this.frozenLayers;
        }
    }

    public List<string> GetOffLayers()
    {
        return this.offLayers;
    }

    public List<string> GetPlotDisabledLayers()
    {
        return this.plotDisabledLayers;
    }

    public ArgbColor3 GetEntityOwner()
    {
        return this.entityOwner;
    }

    public void SetEntityOwner(ArgbColor3 value)
    {
        this.entityOwner = value;
    }

    /// <summary>
    /// Null when no insert is open, which GetTransform and ShouldRenderEntity treat as top-level
    /// drawing content.
    /// </summary>
    public CadInsertObject PeekInsert()
    {
        if (this.entitiesStack.Count > 0)
        {
            return this.entitiesStack.Peek();
        }

        return null;
    }

    /// <summary>
    /// Gets the current table entity.
    /// </summary>
    public CadTableEntity GetTable()
    {
        return this.tableEntity;
    }

    /// <summary>
    /// Sets the table entity.
    /// </summary>
    public void SetTable(CadTableEntity entity)
    {
        this.tableEntity = entity;
        this.cachedTransform = null;
    }

    public Bounds3 GetLayoutInfo()
    {
        return this.layoutInfo;
    }

    /// <summary>
    /// Gets the CAD image file.
    /// </summary>
    /// <returns>
    /// The <see cref="EldeTix"/>.
    /// </returns>
    public EldeTix GetEldeTix()
    {
        return (EldeTix)this.GetSourceImage();
    }

    public RasterizationContext GetRenderContext()
    {
        return this.renderContext;
    }

    protected void SetRenderContext(RasterizationContext value)
    {
        this.renderContext = value;
    }

    public Matrix4 GetTransform()
    {
        // A skipped renderer contributes a new default matrix and leaves the cache untouched.
        if (this.IsSkipped())
        {
            return new Matrix4();
        }

        // In paper space, a paper-space entity outside any insert that is not itself a viewport,
        // with layout mode off, gets a freshly computed viewport transform on every call,
        // overwriting the cache.
        if (this.stack.Count > 0)
        {
            CadEntityBase current = this.stack.Peek();
            if (this.spaceMode == CadEntitySpaceMode.PaperSpace)
            {
                if (current.SpaceMode == CadEntitySpaceMode.PaperSpace && this.PeekInsert() == null && current.TypeName != CadEntityTypeName.VIEWPORT && !this.IsLayoutMode())
                {
                    this.cachedTransform = ViewTransformBuilder.GetViewportTransform(this);
                }
            }
        }

        // Otherwise the cache is built once: parent transform times a translation of (1, -1, 1)
        // for a child renderer, then the view transform, then the plot settings' transform or a
        // new default matrix when that is null.
        if (this.cachedTransform == null)
        {
            Matrix4 parentTransform = new Matrix4();
            if (this.parentRenderer != null)
            {
                parentTransform = this.parentRenderer.GetTransform() * Matrix4.Translation(1d, -1d, 1d);
            }

            this.cachedTransform = parentTransform * ViewTransformBuilder.BuildViewTransform(this, true, true, true) * (this.GetPlotSettings().GetTransform() ?? new Matrix4());
        }

        return this.cachedTransform;
    }

    internal void SetCachedTransform(Matrix4 value)
    {
        this.cachedTransform = value;
    }

    internal bool IsSkipped()
    {
        return this.skipped;
    }

    internal void SetSkipped(bool value)
    {
        this.skipped = value;
    }

    internal override bool GetPreserveOffset()
    {
        return this.preserveOffset;
    }

    internal override void SetPreserveOffset(bool value)
    {
        this.preserveOffset = value;
        // The offset flag changes how the view transform is built, hence the cache reset.
        this.cachedTransform = null;
    }

    /// <summary>
    /// Gets the current dimension.
    /// </summary>
    public CadDimensionBase GetDimension()
    {
        return this.dimensionBase;
    }

    /// <summary>
    /// Sets the dimension.
    /// </summary>
    public void SetDimension(CadDimensionBase entity)
    {
        this.dimensionBase = entity;
        this.cachedTransform = null;
    }

    public InsertAttribStore GetAttributeCollector()
    {
        return this.attributeCollector;
    }

    public Bounds3 GetExtents()
    {
        return this.extents;
    }

    public void SetExtents(Bounds3 value)
    {
        this.extents = value;
    }

    public ObjectTable GetStyles()
    {
        return this.styles;
    }

    private void SetStyles(ObjectTable value)
    {
        this.styles = value;
    }

    public bool GetLineWeightDisplay()
    {
        // The header is consulted once; later calls return the cached value.
        if (!this.lineWeightDisplay.HasValue)
        {
            EldeTix image = this.GetEldeTix();
            if (image.Header != null && image.Header.HeaderProperties != null && image.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.LWDISPLAY))
            {
                this.lineWeightDisplay = (image.Header.HeaderProperties[CadHeaderAttribute.LWDISPLAY][0] as CadBoolParameter).Value;
            }
            else
            {
                // Missing header, property table or LWDISPLAY key means line weights are shown.
                this.lineWeightDisplay = true;
            }
        }

        return this.lineWeightDisplay.Value;
    }

    public void PushInsert(CadInsertObject insert)
    {
        this.entitiesStack.Push(insert);
        // Entering an insert changes the block transform chain, so the cache is dropped; PopInsert
        // does the same before popping.
        this.cachedTransform = null;
    }

    public CadInsertObject PopInsert()
    {
        this.cachedTransform = null;
        // Stack.Pop throws InvalidOperationException when no insert is open, so every PopInsert
        // must match an earlier PushInsert.
        return this.entitiesStack.Pop();
    }

    protected override int FindLayoutIndex(string layoutName, IList<string> layoutNames)
    {
        // A layout name equal, after lower-casing, to a fixed resource string maps to index 0, the
        // index SetupLayoutVisibilityInfo treats as model space; other names use the base lookup.
        if (layoutName.ToLowerInvariant() == ResourceStrings2.GetString(-923305419))
        {
            return 0;
        }

        return base.FindLayoutIndex(layoutName, layoutNames);
    }

    public override (SizeF, Margins, float) GetPageLayout(Image image, ImageOptionsBase options, IImageExporter exporter, int layoutIndex)
    {
        CadRasterizationOptions rasterizationOptions = options.VectorRasterizationOptions as CadRasterizationOptions;
        // The rasterizer is created as a side effect here, before any page size lookup, and then
        // decides how GetPageBounds and CreatePage work.
        if (rasterizationOptions != null && rasterizationOptions.RenderMode == RenderMode.Rasterized)
        {
            this.rasterizer = new CadSceneBuilder(this);
        }

        // A page size from LayoutPageSizes wins when it is keyed by the name of the layout at
        // layoutIndex in the key order of Layouts; for example with three layouts, index 2 looks
        // up the third key and index 3 falls through to the base computation.
        if (rasterizationOptions != null && rasterizationOptions.LayoutPageSizes != null)
        {
            Dictionary<string, SizeF> pageSizes = rasterizationOptions.LayoutPageSizes;
            EldeTix eldeTix = (EldeTix)image;
            if (eldeTix.Layouts != null)
            {
                List<string> layoutNames = new List<string>(eldeTix.Layouts.Keys);
                if (layoutNames.Count > layoutIndex)
                {
                    string layoutName = layoutNames[layoutIndex];
                    if (pageSizes.ContainsKey(layoutName))
                    {
                        // The explicit size comes with the options' margins and a scale of 1.
                        return (pageSizes[layoutName], rasterizationOptions.Margins, 1f);
                    }
                }
            }
        }

        return base.GetPageLayout(image, options, exporter, layoutIndex);
    }

    public override void PrepareOptions(ImageOptionsBase options)
    {
        // The direct cast throws InvalidCastException when the vector options are not CAD
        // rasterization options.
        this.preprocessBitmapDxfOptions((CadRasterizationOptions)options.VectorRasterizationOptions);
    }

    /// <summary>
    /// Collects the layers that are turned off, frozen or not plotted.
    /// </summary>
    internal void LoadLayerInfo()
    {
        // Fresh lists are assigned and filled inside the lock, so readers that also lock never see
        // partly filled lists.
        lock (this.layersLock)
        {
            this.frozenLayers = new List<string>();
            this.offLayers = new List<string>();
            this.plotDisabledLayers = new List<string>();
            var names = this.GetEldeTix().GetLayers().GetLayersNames();
            // The layer name collection is locked as well while it is iterated.
            lock (names)
            {
                foreach (string name in names)
                {
                    CadLayerTable layer = this.GetEldeTix().GetLayers().GetLayer(name);
                    // A negative color id places the layer in the frozen list; bit 1 of Flags
                    // places it in the off list; an explicit false PlotFlag places it in the
                    // plot-disabled list, while a missing PlotFlag does not. One layer can land in
                    // several lists.
                    if (layer.ColorId < 0)
                    {
                        this.frozenLayers.Add(name);
                    }

                    if ((layer.Flags & 1) == 1)
                    {
                        this.offLayers.Add(name);
                    }

                    if (layer.PlotFlag.HasValue && !layer.PlotFlag.Value)
                    {
                        this.plotDisabledLayers.Add(name);
                    }
                }
            }
        }
    }

    internal void InitializeLayout(int layoutIndex, out Bounds3 layout, out ResourceTable4 table)
    {
        // Resolves the layout and space mode for this index before anything reads spaceMode.
        this.SetupLayoutVisibilityInfo(layoutIndex, out layout, out table);
        // The origin is reset for every layout; GetPageBounds may shift it again later.
        this.Origin3D = new Cad3DPoint();
        this.layoutInfo = table == null ? null : table.fallback;
        this.LoadLayerInfo();
        int dwgBitmapMax = 100000;
        EldeTix image = this.GetEldeTix();
        if (image.MinPoint != null)
        {
            // The offset applies only when scaling is enabled. For example MinPoint (250000, 10)
            // exceeds 100000 in X and gives a page offset of (-250000, -10); a drawing whose
            // height or width is below 1 is shifted even when its minimum point is near the
            // origin.
            if (this.GetRasterizationOptions() != null && !this.GetRasterizationOptions().NoScaling)
            {
                if (Math.Abs(image.MinPoint.X) > dwgBitmapMax || Math.Abs(image.MinPoint.Y) > dwgBitmapMax || image.Height < 1 || image.Width < 1)
                {
                    this.SetPageOffset(new Vector3D2(-image.MinPoint.X, -image.MinPoint.Y));
                }
            }
        }
    }

    protected override bool GetPageBounds(int layoutIndex, out Vector3D2 pointMin, out Vector3D2 pointMax)
    {
        // Stores the layout and table in fields so CreatePage and EnumerateCanvases later build
        // the same context.
        this.InitializeLayout(layoutIndex, out this.currentLayout, out this.layoutTable);
        RasterizationContext data = new RasterizationContext(this.GetEldeTix(), this.layoutTable, this.currentLayout, this.GetRasterizationOptions());
        if (this.rasterizer != null)
        {
            // With a rasterizer, the visible layer list and style sheet are set here and the
            // rasterizer measures the entities; space mode, offset flag and origin are left as
            // they are.
            this.SetHiddenLayers(data);
            this.SetStyles(DashPatternHelper.ResolveStyleSheet(this.currentLayout, this.GetBackgroundColor(), this.GetEldeTix().SourcePath, this.GetRasterizationOptions().CtbSources));
            return this.rasterizer.GetBounds(data.GetEntities(), data.GetTitle(), out pointMin, out pointMax);
        }

        // The context may override the space mode that SetupLayoutVisibilityInfo derived from the
        // layout index.
        CadEntitySpaceMode? contextSpaceMode = data.GetSpaceMode();
        if (contextSpaceMode.HasValue)
        {
            this.spaceMode = contextSpaceMode.Value;
        }

        // Offsets are preserved in model space, and in paper space only when the context has no
        // entity list or its list is as long as the drawing's whole entity list.
        this.SetPreserveOffset(this.spaceMode == CadEntitySpaceMode.ModelSpace
            || this.spaceMode == CadEntitySpaceMode.PaperSpace && (data.GetEntities() == null || data.GetEntities().Length == this.GetEldeTix().EntityList.Count));
        // Any paper-space entity whose soft owner differs from the context title handle turns
        // offset preservation off again.
        if (this.spaceMode == CadEntitySpaceMode.PaperSpace && data.GetTitle() != null && data.GetEntities() != null)
        {
            foreach (CadEntityBase mainViewportEntity in data.GetEntities())
            {
                if (data.GetTitle() != mainViewportEntity.SoftOwner)
                {
                    this.SetPreserveOffset(false);
                    break;
                }
            }
        }

        CadLayoutRenderer layoutRenderer = new CadLayoutRenderer(this, data, this.currentLayout);
        pointMin = layoutRenderer.GetMinimum();
        pointMax = layoutRenderer.GetMaximum();
        // For a layout other than the first whose stored extents exceed Int32.MaxValue, the layout
        // bounds are replaced by the merged entity bounds; with merging on, CollectBounds returns
        // a minimum and a maximum point.
        if (layoutIndex != 0 && this.GetEldeTix().HasLayouts() && this.currentLayout != null && this.currentLayout.Layout != null
            && this.HasInfiniteExtents(this.currentLayout.Layout.MinExtents, this.currentLayout.Layout.MaxExtents))
        {
            this.SetHiddenLayers(data);
            this.LoadLayerInfo();
            List<Vector3D2> points = this.CollectBounds(data.GetEntities(), data.GetTitle(), true, false);
            if (points != null && points.Count > 1)
            {
                pointMin = points[0];
                pointMax = points[1];
            }
        }

        int dwgBitmapMax = 100000;
        EldeTix image = this.GetEldeTix();
        // The origin shift needs the placement flag, a plan view, and a non-negative image minimum
        // and page minimum.
        if (this.useCtbPlacement && ViewTransformBuilder.IsPlanView(this, false) && image.MinPoint != null
            && image.MinPoint.X >= 0d && image.MinPoint.Y >= 0d
            && pointMin.GetX() >= 0d && pointMin.GetY() >= 0d)
        {
            if (this.spaceMode == CadEntitySpaceMode.ModelSpace)
            {
                // Model space shifts by the page minimum: pointMin (150000, 20, 0) becomes
                // Origin3D (-150000, -20, 0). Paper space below shifts by the image minimum point
                // instead.
                if (pointMin.GetX() > dwgBitmapMax || pointMin.GetY() > dwgBitmapMax)
                {
                    this.Origin3D = new Cad3DPoint(-pointMin.GetX(), -pointMin.GetY(), -pointMin.GetZ());
                }
            }

            if (this.spaceMode == CadEntitySpaceMode.PaperSpace)
            {
                if (image.MinPoint.X > dwgBitmapMax || image.MinPoint.Y > dwgBitmapMax)
                {
                    this.Origin3D = new Cad3DPoint(-image.MinPoint.X, -image.MinPoint.Y, -image.MinPoint.Z);
                }
            }
        }

        return layoutRenderer.HasBounds();
    }

    private bool HasInfiniteExtents(Cad3DPoint minExtents, Cad3DPoint maxExtents)
    {
        // Only X and Y are tested, strictly above Int32.MaxValue; large negative values and Z do
        // not count.
        return minExtents.X > 2147483647d
            || minExtents.Y > 2147483647d
            || maxExtents.X > 2147483647d
            || maxExtents.Y > 2147483647d;
    }

    public override IEnumerable<NodeBase5> EnumerateCanvases(int pageIndex)
    {
        // As an iterator, none of this setup runs until the caller starts enumerating.
        this.cachedTransform = null;
        this.SetStyles(DashPatternHelper.ResolveStyleSheet(this.currentLayout, this.GetBackgroundColor(), this.GetEldeTix().SourcePath, this.GetRasterizationOptions().CtbSources));
        RasterizationContext data = new RasterizationContext(this.GetEldeTix(), this.layoutTable, this.currentLayout, this.GetRasterizationOptions());
        // Only this page path stores its context for later access through GetRenderContext.
        this.SetRenderContext(data);
        this.SetHiddenLayers(data);
        // Example: zoom 0 counts as 1 and a 600 by 800 page gives 1 / 600, about 0.00167; without
        // a rasterizer options object the image height and width are used.
        this.objectsPrecisionScale = (this.GetZoom() == 0d ? 1d : this.GetZoom())
            / Math.Min(
                this.GetOptions2() == null ? this.GetEldeTix().Height : this.GetOptions2().VectorRasterizationOptions.PageHeight,
                this.GetOptions2() == null ? this.GetEldeTix().Width : this.GetOptions2().VectorRasterizationOptions.PageWidth);
        // The scale survives only when Quality.ObjectsPrecision is Low; in every other case it is
        // zeroed.
        if (this.GetRasterizationOptions() == null || this.GetRasterizationOptions().Quality == null || this.GetRasterizationOptions().Quality.ObjectsPrecision != RasterizationQualityValue.Low)
        {
            this.objectsPrecisionScale = 0d;
        }

        // One counter for all top-level entities, so the first-viewport rule in IsOutOfBounds
        // applies once per page.
        Counter counter = new Counter(0);
        this.pendingLayerNames.Clear();
        foreach (CadEntityBase entity in data.GetEntities())
        {
            // Each entity is passed together with the whole array, so the callee walks only that
            // entity while the array stays on arrayStack for viewport checks.
            foreach (NodeBase5 node in this.EnumerateBlockEntities(data.GetEntities(), data.GetTitle(), entity, counter))
            {
                yield return node;
            }
        }

        // These resets run only after the last node is consumed; a consumer that stops early
        // leaves the pending names and page offset as they were.
        this.pendingLayerNames.Clear();
        this.SetPageOffset(new Vector3D2());
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        this.cachedTransform = null;
        this.SetStyles(DashPatternHelper.ResolveStyleSheet(this.currentLayout, this.GetBackgroundColor(), this.GetEldeTix().SourcePath, this.GetRasterizationOptions().CtbSources));
        RasterizationContext data = new RasterizationContext(this.GetEldeTix(), this.layoutTable, this.currentLayout, this.GetRasterizationOptions());
        this.SetHiddenLayers(data);
        // Same precision scale as in EnumerateCanvases, recomputed because either page path may
        // run alone.
        this.objectsPrecisionScale = (this.GetZoom() == 0d ? 1d : this.GetZoom())
            / Math.Min(
                this.GetOptions2() == null ? this.GetEldeTix().Height : this.GetOptions2().VectorRasterizationOptions.PageHeight,
                this.GetOptions2() == null ? this.GetEldeTix().Width : this.GetOptions2().VectorRasterizationOptions.PageWidth);
        if (this.GetRasterizationOptions() == null || this.GetRasterizationOptions().Quality == null || this.GetRasterizationOptions().Quality.ObjectsPrecision != RasterizationQualityValue.Low)
        {
            this.objectsPrecisionScale = 0d;
        }

        Counter counter = new Counter(0);
        this.pendingLayerNames.Clear();
        VisitableNode2 page;
        if (this.rasterizer == null)
        {
            // A null entity argument makes RenderEntityArray walk the whole array into one page.
            page = this.RenderEntityArray(data.GetEntities(), data.GetTitle(), null, counter);
        }
        else
        {
            page = this.rasterizer.GetSceneObjects(data.GetEntities(), data.GetTitle());
        }

        this.pendingLayerNames.Clear();
        this.SetPageOffset(new Vector3D2());
        // RenderEntityArray returns null when no node was produced; an empty page is returned
        // instead.
        return page ?? new VisitableNode2();
    }

    protected override ShapeGroup ComputeLayout(int layoutIndex, ref Vector3D2 pointMin, ref Vector3D2 pointMax)
    {
        // Clipping to the plot window applies only to paper-space pages of a non-model layout
        // while ExportAllLayoutContent is off.
        ResourceTable4 layoutPointer = LayoutResolver.Resolve(this);
        if (layoutPointer != null)
        {
            if (layoutPointer.Entries.Count > 0)
            {
                Bounds3 layout = null;
                List<string> layoutNames = new List<string>(this.GetEldeTix().Layouts.Keys);
                if (layoutIndex < layoutPointer.Entries.Count)
                {
                    layout = layoutPointer.GetEntry(layoutNames[layoutIndex]);
                }

                if (layout != null && !layout.IsModelLayout && layout.Layout != null && this.spaceMode == CadEntitySpaceMode.PaperSpace && !this.GetRasterizationOptions().ExportAllLayoutContent)
                {
                    // The window starts from the layout limits and is replaced by the two plot
                    // window corners when the plot type is Window, then scaled by
                    // AdjustWindowToScale.
                    Point3D windowMin = new Point3D(layout.Layout.MinLimits.X, layout.Layout.MinLimits.Y);
                    Point3D windowMax = new Point3D(layout.Layout.MaxLimits.X, layout.Layout.MaxLimits.Y);
                    if (!this.GetRasterizationOptions().ExportAllLayoutContent)
                    {
                        if (layout.Layout.PlotType == CadPlotType.Window)
                        {
                            Cad2DPoint firstCorner = layout.Layout.PlotWindowArea1;
                            Cad2DPoint secondCorner = layout.Layout.PlotWindowArea2;
                            windowMin = new Point3D(firstCorner.X, firstCorner.Y);
                            windowMax = new Point3D(secondCorner.X, secondCorner.Y);
                        }
                    }

                    if (!this.GetRasterizationOptions().ExportAllLayoutContent)
                    {
                        CadLayoutRenderer.AdjustWindowToScale(layout.Layout, ref windowMin, ref windowMax);
                    }

                    // Clipping needs at least one stored max extent that is non-zero and below
                    // 1e10 in magnitude.
                    if (IsReasonableValue(layout.Layout.MaxExtents.X) || IsReasonableValue(layout.Layout.MaxExtents.Y) || IsReasonableValue(layout.Layout.MaxExtents.Z))
                    {
                        if (pointMax.GetX() > windowMax.X || pointMin.GetX() < windowMin.X || pointMax.GetY() > windowMax.Y || pointMin.GetY() < windowMin.Y)
                        {
                            // Example: bounds (-5, -5)-(300, 200) against window (0, 0)-(297, 210)
                            // clip to (0, 0)-(297, 200), giving a rectangle at 0, 0 sized 297 by
                            // 200.
                            Vector3D2 clippedMin = new Vector3D2(Math.Max(pointMin.GetX(), windowMin.X), Math.Max(pointMin.GetY(), windowMin.Y));
                            Vector3D2 clippedMax = new Vector3D2(Math.Min(pointMax.GetX(), windowMax.X), Math.Min(pointMax.GetY(), windowMax.Y));
                            // When clipping leaves no area, such as bounds wholly outside the
                            // window, the original bounds are kept but still returned as a
                            // rectangle.
                            if (clippedMin.GetX() >= clippedMax.GetX() || clippedMin.GetY() >= clippedMax.GetY())
                            {
                                clippedMin = pointMin;
                                clippedMax = pointMax;
                            }

                            pointMin = clippedMin;
                            pointMax = clippedMax;
                            return ShapeGroup.FromBounds(new FloatRect((float)pointMin.GetX(), (float)pointMin.GetY(), (float)(pointMax.GetX() - pointMin.GetX()), (float)(pointMax.GetY() - pointMin.GetY())));
                        }
                    }
                }
            }
        }

        return base.ComputeLayout(layoutIndex, ref pointMin, ref pointMax);
    }

    protected override bool TryAdjustScale(ref double scale, ref double offsetX, ref double offsetY)
    {
        CadVportTableObject activeViewport = null;
        for (int i = 0; i < this.GetEldeTix().ViewPorts.Count; i++)
        {
            activeViewport = (CadVportTableObject)this.GetEldeTix().ViewPorts[i];
            // The loop stops at an unnamed entry in a one-entry table or at an entry whose
            // lower-cased name equals a fixed resource string.
            if (activeViewport.Name == null && this.GetEldeTix().ViewPorts.Count == 1 || string.Equals(activeViewport.Name.ToLowerInvariant(), ResourceStrings2.GetString(-923305336)))
            {
                break;
            }
        }

        if (activeViewport != null)
        {
            // Example: ViewHeight 100 and aspect 1.5 give width 150; on a page 600 wide and 800
            // high, scale = min(800 / 100, 600 / 150) = 4, so GrowToFit is chosen.
            double viewHeight = activeViewport.ViewHeight;
            double viewWidth = viewHeight * activeViewport.ViewAspectRatio;
            scale = Math.Min(this.GetRasterizationOptions().PageHeight / viewHeight, this.GetRasterizationOptions().PageWidth / viewWidth);
            this.SetScaleMethod(scale < 1d ? ScaleType.ShrinkToFit : ScaleType.GrowToFit);
            // The offsets center the viewport: with center (50, 30) and scale 4, offsetX = -50 +
            // 600 / 8 = 25 and offsetY = -30 + 800 / 8 = 70.
            offsetX = -activeViewport.CenterPoint.X + this.GetRasterizationOptions().PageWidth / (2d * scale);
            offsetY = -activeViewport.CenterPoint.Y + this.GetRasterizationOptions().PageHeight / (2d * scale);
            return true;
        }

        return false;
    }

    public override void SetCommonDefaultValues(CadRasterizationOptions options)
    {
        EldeTix image = this.GetEldeTix();

        // The header extents must be readable
        try
        {
            // The values are read only to prove they exist; any missing header, key, second
            // element or other parameter type lands in the catch.
            var max = new PointF((float)(image.Header.HeaderProperties[CadHeaderAttribute.EXTMAX][0] as CadDoubleParameter).Value, (float)(image.Header.HeaderProperties[CadHeaderAttribute.EXTMAX][1] as CadDoubleParameter).Value);
            var min = new PointF((float)(image.Header.HeaderProperties[CadHeaderAttribute.EXTMIN][0] as CadDoubleParameter).Value, (float)(image.Header.HeaderProperties[CadHeaderAttribute.EXTMIN][1] as CadDoubleParameter).Value);
        }
        catch (Exception)
        {
            // A missing header can therefore be reported twice as MissingHeader, here and again
            // below.
            this.AddFailure(ResourceStrings2.GetString(-923305415), RenderErrorCode.MissingHeader);
        }

        var hasNullItems = false;
        if (image.Layouts != null)
        {
            foreach (CadLayout layout in image.Layouts.Values)
            {
                if (layout == null)
                {
                    hasNullItems = true;
                    break;
                }
            }
        }

        // A null layout map, an empty one, or one holding a null layout all give a single
        // MissingLayouts failure.
        if ((image.Layouts == null || image.Layouts.Count == 0) | hasNullItems)
        {
            this.AddFailure(ResourceStrings2.GetString(-923304990), RenderErrorCode.MissingLayouts);
        }

        if (image.Header == null || image.Header.HeaderProperties.Count == 0)
        {
            this.AddFailure(ResourceStrings2.GetString(-923305012), RenderErrorCode.MissingHeader);
        }

        if (image.GetBlocks() == null || image.GetBlocks().Keys.Count == 0)
        {
            this.AddFailure(ResourceStrings2.GetString(-923305033), RenderErrorCode.MissingBlocks);
        }

        if (image.DimensionStyles == null || image.DimensionStyles.Keys.Count == 0)
        {
            this.AddFailure(ResourceStrings2.GetString(-923305062), RenderErrorCode.MissingDimensionStyles);
        }

        if (image.Styles == null || image.Styles.Count == 0)
        {
            this.AddFailure(ResourceStrings2.GetString(-923305141), RenderErrorCode.MissingStyles);
        }

        // The checks only record failures; the base defaults are applied in every case.
        base.SetCommonDefaultValues(options);
    }

    private static bool IsReasonableValue(double value)
    {
        // Zero and NaN fail here, since Math.Abs(NaN) > 0 is false; 5 passes, while 1e12 fails the
        // bound below.
        if (!(Math.Abs(value) > 0d))
        {
            return false;
        }

        return Math.Abs(value) < 1e+10;
    }

    /// <summary>
    /// Checks whether the entity should be rendered.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="parentEntityHandle">The owner handle.</param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    internal bool ShouldRenderEntity(CadEntityBase entity, string parentEntityHandle)
    {
        // Visible equal to 1 marks an entity as hidden here; detached entities are skipped next.
        if (entity == null || entity.Visible == 1)
        {
            return false;
        }

        if (entity.GetIsDetached())
        {
            return false;
        }

        // When the walk has a parent handle, an entity owned by another object is skipped, but
        // only when handle, parent handle and soft owner are all set.
        if (entity.ObjectHandle != null && parentEntityHandle != null && entity.SoftOwner != null && parentEntityHandle != entity.SoftOwner)
        {
            return false;
        }

        string layerName;
        CadEntityBase[] stackBlocks = this.stack.ToArray();
        if (this.layoutMode)
        {
            // Index 1 is the element enclosing the entity under test; a paper-space entity inside
            // a viewport is skipped while a viewport is current.
            if (this.viewport != null && entity.SpaceMode == CadEntitySpaceMode.PaperSpace && stackBlocks.Length > 1 && stackBlocks[1] is CadViewport)
            {
                return false;
            }

            if (this.GetEldeTix().Layouts == null || this.GetEldeTix().Layouts.Count == 0)
            {
                // Without layouts, the outermost stack element must lie in the page's space mode.
                if (stackBlocks[stackBlocks.Length - 1].SpaceMode != this.spaceMode)
                {
                    return false;
                }
            }
        }

        List<string> layerNamesClone = this.layerNames;
        // Inside a dimension anywhere above the entity, the page layer list is replaced by all
        // drawing layers minus two fixed resource names.
        for (int i = stackBlocks.Length - 1; i >= 1; i--)
        {
            if (stackBlocks[i].TypeName == CadEntityTypeName.DIMENSION)
            {
                layerNamesClone = new List<string>(this.GetEldeTix().GetLayers().GetLayersNames());
                layerNamesClone.Remove(ResourceStrings2.GetString(-923305162));
                layerNamesClone.Remove(ResourceStrings2.GetString(-923305210));
                break;
            }
        }

        var stackBlock = this.stack.ToArray();
        layerName = entity.LayerName;

        // An ATTDEF takes the layer of the first matching attribute of the current insert, if any.
        if (entity.TypeName == CadEntityTypeName.ATTDEF)
        {
            List<CadAttrib> attributesList = this.GetAttributeCollector().FindAttribsById((CadAttDef)entity, this.PeekInsert());
            if (attributesList.Count > 0)
            {
                layerName = attributesList[0].LayerName;
            }
        }

        // search the layer name of the parent blocks for entities on layer 0
        if (!(entity is CadInsertObject) && layerName == ResourceStrings2.GetString(-923332216))
        {
            for (int i = 0; i < stackBlock.Length; i++)
            {
                if (stackBlock[i].TypeName == CadEntityTypeName.VIEWPORT)
                {
                    break;
                }

                layerName = stackBlock[i].LayerName;
                if (layerName != ResourceStrings2.GetString(-923332216))
                {
                    break;
                }
            }
        }

        // An empty layer list means visibility comes from the per-layer lists; viewports always
        // skip these checks.
        if (layerNamesClone.Count == 0 && entity.TypeName != CadEntityTypeName.VIEWPORT)
        {
            lock (this.layersLock)
            {
                if (!(entity is CadInsertObject))
                {
                    // Non-insert entities are hidden on frozen, off and dimension-fix layers, and
                    // on plot-disabled layers when there are no options or the mode is AsPrint.
                    if (this.frozenLayers.Contains(layerName) || this.offLayers.Contains(layerName) || this.dimFixLayers.Contains(layerName))
                    {
                        return false;
                    }

                    if (this.GetRasterizationOptions() == null || (this.GetRasterizationOptions() != null && this.GetRasterizationOptions().VisibilityMode == VisibilityMode.AsPrint))
                    {
                        if (this.plotDisabledLayers.Contains(layerName))
                        {
                            return false;
                        }
                    }
                }

                if (entity is CadInsertObject)
                {
                    bool insertLayer = false;
                    if (layerName != ResourceStrings2.GetString(-923332216))
                    {
                        insertLayer = true;
                    }
                    else
                    {
                        // The scan runs from the outermost stack element inward and stops at the
                        // first insert met, so a layer-0 insert gets layer checks only when it is
                        // the outermost insert itself. Frozen layers are not checked for inserts.
                        for (int i = stackBlock.Length - 1; i >= 0; i--)
                        {
                            if (stackBlock[i] is CadInsertObject)
                            {
                                if (!ReferenceEquals(stackBlock[i], entity))
                                {
                                    break;
                                }

                                insertLayer = true;
                            }
                        }
                    }

                    if (insertLayer)
                    {
                        if (this.offLayers.Contains(layerName) || this.dimFixLayers.Contains(layerName))
                        {
                            return false;
                        }
                    }

                    if (insertLayer)
                    {
                        if (this.GetRasterizationOptions() == null || (this.GetRasterizationOptions() != null && this.GetRasterizationOptions().VisibilityMode == VisibilityMode.AsPrint))
                        {
                            if (this.plotDisabledLayers.Contains(layerName))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }

        // With a layer list, the resolved layer must be in it; viewports bypass the list.
        if (entity.TypeName != CadEntityTypeName.VIEWPORT && layerNamesClone.Count != 0)
        {
            return layerNamesClone.Contains(layerName);
        }

        return true;
    }

    /// <summary>
    /// Loads the SHX fonts given in the rasterization options.
    /// </summary>
    /// <param name="options">The rasterization options.</param>
    private void preprocessBitmapDxfOptions(CadRasterizationOptions options)
    {
        // Fonts come from three sources in order: code-page entries, font paths, then named
        // streams; all are collected into one array.
        List<LinetypeFile> fonts = new List<LinetypeFile>();

        if (options.ShxCodePages != null)
        {
            for (int i = 0; i < options.ShxCodePages.Count; i++)
            {
                ShxCodePage codePage = options.ShxCodePages[i];
                string fontName = codePage.FileName;
                // A relative name is resolved against the folder of the drawing's source path;
                // files that do not exist are skipped without error.
                if (!Path.IsPathRooted(fontName))
                {
                    fontName = Path.GetDirectoryName(this.GetEldeTix().SourcePath) + Path.DirectorySeparatorChar + fontName;
                }

                if (File.Exists(fontName))
                {
                    LinetypeFile newFont = LinetypeFile.Load(fontName);
                    if (newFont != null && newFont.GetDefinition().GetNameBytes() != null)
                    {
                        // The code page from the options sets the font's encoding; when cached
                        // name strings exist, the second one becomes the font name.
                        newFont.GetDefinition().SetEncoding(CodePagesConvertHelper.GetCode(codePage.CodePage));
                        string[] nameParts = NameRegistry2.GetCachedStrings(newFont.GetDefinition().GetNameBytes());
                        if (nameParts != null)
                        {
                            newFont.GetDefinition().SetName(nameParts[1]);
                        }
                    }

                    fonts.Add(newFont);
                }
            }
        }

        if (options.ShxFonts != null)
        {
            for (int i = 0; i < options.ShxFonts.Length; i++)
            {
                string shxFont = options.ShxFonts[i];
                if (!Path.IsPathRooted(shxFont))
                {
                    shxFont = Path.GetDirectoryName(this.GetEldeTix().SourcePath) + Path.DirectorySeparatorChar + shxFont;
                }

                if (File.Exists(shxFont))
                {
                    LinetypeFile newFont = LinetypeFile.Load(shxFont);
                    if (newFont != null)
                    {
                        newFont.SetDescriptorParts();
                        newFont.GetDefinition().NormalizeNames();
                        fonts.Add(newFont);
                    }
                }
            }
        }

        if (options.ShxSources != null)
        {
            foreach (KeyValuePair<string, Stream> shxFontsSource in options.ShxSources)
            {
                LinetypeFile newFont = LinetypeFile.Load(shxFontsSource.Key, shxFontsSource.Value);
                if (newFont != null)
                {
                    newFont.SetDescriptorParts();
                    newFont.GetDefinition().NormalizeNames();
                    fonts.Add(newFont);
                }
            }
        }

        // The font array is replaced on every call, not merged with earlier results.
        this.shxFonts = fonts.ToArray();
    }

    /// <summary>
    /// Checks whether a viewport entity is to be rendered; other entities always are.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="viewportCounter">The counter of processed viewports.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    private bool IsOutOfBounds(CadEntityBase entity, Counter viewportCounter)
    {
        // Returns true when the entity should be drawn; only viewports can be rejected here.
        if (entity.TypeName == CadEntityTypeName.VIEWPORT)
        {
            CadViewport localViewport = (CadViewport)entity;
            bool isPolyline3D = false;

            // For AC1015 drawings, a viewport with id 1 anywhere in the current entity array
            // blocks the first-viewport rule below.
            if (this.GetEldeTix().Header.AcadVersion == CadAcadVersion.AC1015)
            {
                foreach (CadEntityBase cadEntity in this.arrayStack.Peek())
                {
                    if (cadEntity is CadViewport && ((CadViewport)cadEntity).ViewPortId == 1)
                    {
                        isPolyline3D = true;
                        break;
                    }
                }
            }

            // A viewport is skipped and its frozen layers queued when: its scale is within 0.0001
            // of 1 and it is the first such viewport with id 0 and no id-1 viewport exists; or its
            // id is 1; or its old status is below 1; or its new status has bit 131072 set. The
            // counter advances only when the scale test passes, since && short-circuits.
            if (Math.Abs(ViewportHelper.GetViewportScale(localViewport, this) - 1d) < 0.0001f && (++viewportCounter == 1 && localViewport.ViewPortId == 0 && !isPolyline3D)
                || localViewport.ViewPortId == 1
                || (!localViewport.HasNewStatus && localViewport.Status < 1)
                || (localViewport.HasNewStatus && (localViewport.ViewPortStatus & 131072) > 0))
            {
                this.pendingLayerNames.AddRange(ViewportHelper.GetFrozenLayerNames(localViewport, this.GetEldeTix().GetLayers()));
                return false;
            }

            if (localViewport.SpaceMode == CadEntitySpaceMode.ModelSpace && this.spaceMode == CadEntitySpaceMode.PaperSpace)
            {
                // A model-space viewport on a paper-space page is skipped only when it carries a
                // space mode code.
                if (localViewport.SpaceModeCode.HasValue)
                {
                    return false;
                }
            }

            // The first element of the array is the entity being checked itself, so the loop starts
            // at index 1; a viewport already further up the stack is not rendered again inside
            // itself, which prevents endless nesting.
            CadEntityBase[] stackArray = this.stack.ToArray();
            for (int i = 1; i < stackArray.Length; i++)
            {
                var stackEntity = stackArray[i] as CadViewport;
                if (stackEntity != null && ReferenceEquals(stackEntity, localViewport))
                {
                    return false;
                }
            }
        }

        return true;
    }

    private void SetupLayoutVisibilityInfo(int layoutId, out Bounds3 layouts, out ResourceTable4 layoutPointer)
    {
        // Index 0 means model space and any other index paper space, unless the rules below change
        // it.
        this.spaceMode = layoutId == 0 ? CadEntitySpaceMode.ModelSpace : CadEntitySpaceMode.PaperSpace;
        layoutPointer = LayoutResolver.Resolve(this);
        layouts = null;
        // With resolved layout entries, the entry is chosen by the layout name at that index; an
        // index past the entry count leaves the layout null.
        if (layoutPointer != null && layoutPointer.Entries.Count > 0)
        {
            List<string> layoutNames = new List<string>(this.GetEldeTix().Layouts.Keys);
            if (layoutId < layoutPointer.Entries.Count)
            {
                layouts = layoutPointer.GetEntry(layoutNames[layoutId]);
            }
        }
        else
        {
            layoutPointer = null;
            if (layoutId == 0 && this.layoutMode)
            {
                // Without entries, layout 0 stays model space when there are no options, no layout
                // list or several requested layouts.
                if (this.GetRasterizationOptions() == null || (this.GetRasterizationOptions().Layouts != null && this.GetRasterizationOptions().Layouts.Length > 1) || this.GetRasterizationOptions().Layouts == null)
                {
                    this.spaceMode = CadEntitySpaceMode.ModelSpace;
                    return;
                }
            }

            if (this.layoutMode && this.GetRasterizationOptions().Layouts != null && this.GetRasterizationOptions().Layouts.Length == 1)
            {
                // A single requested layout means model space only when its lower-cased name
                // equals the fixed resource string, paper space otherwise.
                this.spaceMode = string.Equals(this.GetRasterizationOptions().Layouts[0].ToLowerInvariant(), ResourceStrings2.GetString(-923305419)) ? CadEntitySpaceMode.ModelSpace : CadEntitySpaceMode.PaperSpace;
            }
        }
    }

    public TransformEntry CreateEntityInput(CadEntityBase entity)
    {
        // Pairs the resolved entity color with its computed line width; handlers receive this as
        // their style input.
        ArgbColor3 color = CadColorResolver.ResolveEntityColor(entity, this, null);
        return new TransformEntry(color, LineWeightCalculator.GetLineWidth(entity, this));
    }

    private void ApplyEntityStyle(NodeBase5 node, TransformEntry input)
    {
        // Leaf shapes with a stroke get the stroke replaced by its clone before width and brush
        // are set from the input; a solid fill is recolored, other paints are kept.
        ShapeGroup shape = node as ShapeGroup;
        if (shape != null && shape.GetStroke() != null)
        {
            shape.SetStroke(shape.GetStroke().Clone());
            shape.SetTransformApplied(false);
            shape.GetStroke().SetWidth(input.GetScale());
            shape.GetStroke().SetBrush(new SolidFill(input.GetOwner()));
            if (shape.GetPaint() != null && shape.GetPaint() is SolidFill)
            {
                shape.SetPaint(new SolidFill(input.GetOwner()));
            }

            return;
        }

        // Containers are walked recursively, so every stroked shape beneath takes the entity
        // style.
        ContainerElement container = node as ContainerElement;
        if (container != null)
        {
            for (int i = 0; i < container.ChildCount(); i++)
            {
                this.ApplyEntityStyle(container[i], input);
            }
        }
    }

    internal VisitableNode2 RenderEntityArray(CadEntityBase[] entities, string parentEntityHandle, CadEntityBase entity, Counter viewportCounter)
    {
        // The array is pushed before the null check, and popped only after the loop.
        this.arrayStack.Push(entities);
        NodeBase5 node;
        ICadEntityHandler handler;
        VisitableNode2 page = new VisitableNode2();
        if (entities == null)
        {
            return page;
        }

        // A single entity restricts the walk to it, while the whole array stays on arrayStack for
        // viewport checks.
        CadEntityBase[] items = entity == null ? entities : new CadEntityBase[] { entity };
        if (this.extrusionMode == ExtrusionMode.Wireframe || this.extrusionMode == ExtrusionMode.Solid)
        {
            if (this.blockExpander == null)
            {
                this.blockExpander = new CadBlockExpander(this);
            }

            items = this.blockExpander.Expand(items, parentEntityHandle);
        }

        string label;
        bool exportIds = this.GetOptions2() != null && this.GetOptions2().ShouldExportIds();
        foreach (CadEntityBase item in items)
        {
            try
            {
                // Pushed before filtering so the checks see the entity at index 0; the finally pop
                // also runs on continue and on exceptions.
                this.stack.Push(item);
                if (!this.ShouldRenderEntity(item, parentEntityHandle))
                {
                    continue;
                }

                if (!this.IsOutOfBounds(item, viewportCounter))
                {
                    continue;
                }

                handler = EntityHandlerRegistry.GetHandler(item.TypeName);
                if (handler != null)
                {
                    TransformEntry input = this.CreateEntityInput(item);
                    label = item.ObjectHandle != null ? item.ObjectHandle : item.GetUID();
                    // Without ID export, a visitable node is replaced by the handler's clone of
                    // it.
                    node = handler.Convert(item, this, input);
                    if (node is VisitableNode2 && !exportIds)
                    {
                        node = handler.Clone(node as VisitableNode2);
                    }

                    if (node == null)
                    {
                        continue;
                    }

                    // The label is the object handle, or the generated UID when there is no
                    // handle.
                    if (label != null)
                    {
                        node.SetLabel(label);
                    }

                    handler.Apply(item, node);
                    // AddNode appends the node, or its children for closed handlers, to this page.
                    this.AddNode(handler, item, node, page);
                }
            }
            finally
            {
                this.stack.Pop();
            }

            // Cancellation is checked after every entity, including skipped ones.
            this.GetCancellationToken().ThrowIfCancellationRequested();
        }

        this.arrayStack.Pop();
        // Returns null when nothing was added; CreatePage turns that into an empty page.
        if (page.ChildCount() <= 0)
        {
            return null;
        }

        return page;
    }

    internal IEnumerable<NodeBase5> EnumerateBlockEntities(CadEntityBase[] entities, string parentEntityHandle, CadEntityBase entity, Counter viewportCounter)
    {
        this.arrayStack.Push(entities);
        if (entities == null)
        {
            yield break;
        }

        // The layer filter flag is computed but the selection itself is applied later in AddNode.
        bool hasLayerFilter = this.GetOptions2() != null && this.GetOptions2().Layers != null && this.GetOptions2().Layers.Length != 0;
        bool exportIds = this.GetOptions2() != null && this.GetOptions2().ShouldExportIds();
        CadEntityBase[] items = entity != null ? new CadEntityBase[] { entity } : entities;
        if (items.Length == 0)
        {
            yield break;
        }

        foreach (CadEntityBase item in items)
        {
            // The finally pop runs when the item finishes or when the consumer disposes the
            // iterator mid-item.
            this.stack.Push(item);
            try
            {
                if (!this.ShouldRenderEntity(item, parentEntityHandle) || !this.IsOutOfBounds(item, viewportCounter))
                {
                    continue;
                }

                foreach (NodeBase5 node in this.EnumerateEntityNodes(item, hasLayerFilter, exportIds))
                {
                    yield return node;
                }
            }
            finally
            {
                this.stack.Pop();
            }

            this.GetCancellationToken().ThrowIfCancellationRequested();
        }

        this.arrayStack.Pop();
    }

    private IEnumerable<NodeBase5> EnumerateEntityNodes(CadEntityBase entity, bool hasLayerFilter, bool exportIds)
    {
        // Only handlers that also implement IEntityExtractor produce nodes here; other entity
        // types yield nothing.
        ICadEntityHandler handler = EntityHandlerRegistry.GetHandler(entity.TypeName);
        IEntityExtractor extractor = handler as IEntityExtractor;
        if (handler != null && extractor != null)
        {
            TransformEntry input = this.CreateEntityInput(entity);
            string label = entity.ObjectHandle == null ? entity.GetUID() : entity.ObjectHandle;
            foreach (NodeBase5 item in extractor.Enumerate(entity, this, input))
            {
                NodeBase5 node = item;
                if (node is VisitableNode2 && !exportIds)
                {
                    node = handler.Clone(node as VisitableNode2);
                }

                if (node == null)
                {
                    continue;
                }

                if (label != null)
                {
                    node.SetLabel(label);
                }

                handler.Apply(entity, node);
                // With a null page, AddNode wraps the node in a new page, returns the node itself
                // when IDs are exported, or returns null when its layer is not selected.
                NodeBase5 result = this.AddNode(handler, entity, node, null);
                if (result == null)
                {
                    continue;
                }

                yield return result;
            }
        }

        this.GetCancellationToken().ThrowIfCancellationRequested();
    }

    private NodeBase5 AddNode(ICadEntityHandler handler, CadEntityBase entity, NodeBase5 node, VisitableNode2 page)
    {
        bool exportLayers = this.GetOptions2() != null && this.GetOptions2().ShouldExportLayers();
        bool exportIds = this.GetOptions2() != null && this.GetOptions2().ShouldExportIds();
        string layerName = entity.LayerName;
        bool layerSelected = false;
        // Layer selection applies only when layer export is on and the entity has a layer; names
        // are compared trimmed and case-insensitively, so " Walls " matches "walls", and an empty
        // selection accepts all layers.
        if (exportLayers && !string.IsNullOrEmpty(layerName))
        {
            if (this.GetOptions2().Layers != null && this.GetOptions2().Layers.Length != 0)
            {
                string[] selectedLayers = this.GetOptions2().Layers;
                for (int i = 0; i < selectedLayers.Length; i++)
                {
                    if (selectedLayers[i].Trim().Equals(layerName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        layerSelected = true;
                        break;
                    }
                }
            }
            else
            {
                layerSelected = true;
            }

            if (!layerSelected)
            {
                return null;
            }
        }

        // With ID export the node is tagged and added unchanged, keeping its own structure.
        if (exportIds)
        {
            this.SetNodeAttributes(layerSelected, exportIds, node, layerName, node.GetLabel());
            if (page != null)
            {
                page.AddChild(node);
            }

            if (page != null)
            {
                return page;
            }

            return node;
        }

        if (page == null)
        {
            page = new VisitableNode2();
        }

        // A closed handler's node without a clip path is flattened: each child is tagged and added
        // directly. The node must be both a visitable node and a container for these casts.
        if (handler.GetIsClosed() && ((VisitableNode2)node).GetClipPath() == null)
        {
            ContainerElement container = (ContainerElement)node;
            for (int i = 0; i < container.ChildCount(); i++)
            {
                NodeBase5 child = container[i];
                this.SetNodeAttributes(layerSelected, exportIds, child, layerName, node.GetLabel());
                page.AddChild(child);
            }
        }
        else
        {
            // When layer export is off, layerSelected stays false, so only the ID tag can be set.
            this.SetNodeAttributes(layerSelected, exportIds, node, layerName, node.GetLabel());
            page.AddChild(node);
        }

        return page;
    }

    private bool IsUnmarked(NodeBase5 node)
    {
        // Returns true only when neither the node nor any descendant carries a fixed extended-data
        // key; null counts as marked.
        if (node == null)
        {
            return false;
        }

        if (node.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923311254)))
        {
            return false;
        }

        ContainerElement container = node as ContainerElement;
        if (container != null)
        {
            for (int i = 0; i < container.ChildCount(); i++)
            {
                if (!this.IsUnmarked(container[i]))
                {
                    return false;
                }
            }
        }

        return true;
    }

    protected override void FinalizePage(VisitableNode2 page, Vector3D2 pointMin, Vector3D2 pointMax, Transform2 transform, bool recalculate)
    {
        // Only the top-level renderer finalizes; nested renderers leave it to their parent.
        if (this.parentRenderer == null)
        {
            base.FinalizePage(page, pointMin, pointMax, transform, recalculate);
        }
    }

    private void SetNodeAttributes(bool setLayer, bool setId, NodeBase5 node, string layerName, string label)
    {
        // The layer key is written when missing, empty, or equal to the same fixed layer string
        // used as the layer-0 fallback in ShouldRenderEntity.
        if (setLayer)
        {
            bool missingLayer = false;
            if (!node.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923305194)))
            {
                missingLayer = true;
            }
            else if (string.IsNullOrEmpty(node.GetExtendedData()[ResourceStrings2.GetString(-923305194)]))
            {
                missingLayer = true;
            }
            else if (node.GetExtendedData()[ResourceStrings2.GetString(-923305194)] == ResourceStrings2.GetString(-923332216))
            {
                missingLayer = true;
            }

            if (missingLayer)
            {
                node.GetExtendedData().Set(ResourceStrings2.GetString(-923305194), layerName);
            }
        }

        if (setId)
        {
            // An existing ID is never overwritten, and a null label writes nothing.
            if (node.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923311349)))
            {
                return;
            }

            if (label != null)
            {
                node.GetExtendedData().Set(ResourceStrings2.GetString(-923311349), label);
            }
        }
    }

    public List<Vector3D2> CollectBounds(CadEntityBase[] entities, string parentEntityHandle, bool mergeBounds, bool storeBounds)
    {
        // A default style table with black background lets handlers measure entities before any
        // page set real styles.
        if (this.GetStyles() == null)
        {
            this.SetStyles(new ObjectTable(ArgbColor3.Black.ToArgb()));
        }

        this.arrayStack.Push(entities);
        List<Vector3D2> retValues;
        List<Vector3D2> entityBounds;
        bool done;
        List<Vector3D2> points;
        bool raysOnly;
        ICadEntityHandler handler;
        Counter viewportCounter = new Counter(0);
        retValues = new List<Vector3D2>();
        if (entities == null)
        {
            return retValues;
        }

        // The first pass measures everything except rays; a second pass with rays only runs when
        // fewer than two points were found.
        raysOnly = false;
        do
        {
            // The viewport counter restarts each pass, so the first-viewport rule applies again.
            viewportCounter = new Counter(0);
            foreach (CadEntityBase entity in entities)
            {
                this.GetCancellationToken().ThrowIfCancellationRequested();
                try
                {
                    this.stack.Push(entity);
                    if (!this.ShouldRenderEntity(entity, parentEntityHandle))
                    {
                        continue;
                    }

                    if (!this.IsOutOfBounds(entity, viewportCounter))
                    {
                        continue;
                    }

                    if (!this.MatchesRayPass(entity, raysOnly))
                    {
                        continue;
                    }

                    handler = EntityHandlerRegistry.GetHandler(entity.TypeName);
                    if (handler != null)
                    {
                        points = handler.GetPoints(entity, this);
                        if (points != null)
                        {
                            retValues.AddRange(points);
                            if (mergeBounds)
                            {
                                // With merging, the list shrinks to a minimum and a maximum point
                                // after every entity, so it never grows past two.
                                retValues = CadLayoutRenderer.GetMinMaxBounds(retValues);
                            }

                            if (storeBounds && points.Count > 0)
                            {
                                // Per-entity bounds are stored on the entity as its own minimum
                                // and maximum corners.
                                entityBounds = CadLayoutRenderer.GetMinMaxBounds(points);
                                entity.Bounds = new List<Cad3DPoint>();
                                entity.Bounds.Add(new Cad3DPoint(entityBounds[0].GetX(), entityBounds[0].GetY(), entityBounds[0].GetZ()));
                                entity.Bounds.Add(new Cad3DPoint(entityBounds[1].GetX(), entityBounds[1].GetY(), entityBounds[1].GetZ()));
                            }
                        }
                    }
                }
                finally
                {
                    this.stack.Pop();
                }
            }

            // Without bounds the rays are measured in a second pass
            if (retValues.Count < 2)
            {
                if (raysOnly)
                {
                    done = true;
                }
                else
                {
                    raysOnly = true;
                    done = false;
                }
            }
            else
            {
                done = true;
            }
        }
        while (!done);

        this.arrayStack.Pop();
        return retValues;
    }

    private bool MatchesRayPass(CadEntityBase entity, bool raysOnly)
    {
        // Viewports take part in both passes.
        if (entity.TypeName == CadEntityTypeName.VIEWPORT)
        {
            return true;
        }

        bool isRay = entity.TypeName == CadEntityTypeName.RAY;
        if (raysOnly)
        {
            return isRay;
        }

        return !isRay;
    }

    internal void SetHiddenLayers(RasterizationContext data)
    {
        // The visible layer list comes from the context's names; an empty list makes
        // ShouldRenderEntity fall back to the per-layer lists.
        this.layerNames = new List<string>();
        if (data.GetEntityNames() != null)
        {
            this.layerNames.AddRange(data.GetEntityNames());
        }

        // Extents are replaced on every call with the context's source bounds.
        this.SetExtents(data.GetSourceBounds());
    }

    internal CadEntityBase FindBlockEntity(CadEntityBase entity)
    {
        bool found = false;
        // Walks from the innermost element outward; after the entity, or for an ATTRIB any ATTDEF,
        // is found, the next insert or dimension is returned; null when neither is found.
        foreach (CadEntityBase item in this.stack.ToArray())
        {
            if (ReferenceEquals(item, entity) || entity is CadAttrib && item is CadAttDef)
            {
                found = true;
            }
            else if (found)
            {
                if (item is CadInsertObject || item is CadDimensionBase)
                {
                    return item;
                }
            }
        }

        return null;
    }

    internal override void SetRasterMeshQuality(PenOptions penOptions)
    {
        // Pen options are passed to the dash pattern helper unchanged.
        DashPatternHelper.SetPenOptions(penOptions);
    }
}
