/*
 * Rasterizes a CAD drawing page by page. It works out which layouts exist and which to emit, then
 * prepares each page's space mode, origin shift and bounds. It then walks the page's entities,
 * asks a per-type converter for output and gathers the results. Nesting is tracked on shared
 * stacks of entities being drawn, block inserts and sibling arrays. The model-to-page transform is
 * cached in CachedTransform and rebuilt whenever an input to it changes. PreparePage must run for
 * a layout before RenderPage or RenderPageEntities, since it fills the layout fields those methods
 * read.
 */
using ZenviNor;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.SHX;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;

internal sealed class EldeTixRasterizer : CadRasterizerBase
{
    CadTableEntity table;
    CadDimensionBase dimension;
    /// <summary>
    /// Optional leading factor of the composed transform. When it is set, DrawPage draws nothing
    /// and the rasterizer only produces content.
    /// </summary>
    readonly TransformationMatrix baseTransform;
    //Stores the entities being rasterized, the innermost one at the head
    Stack<CadBaseEntity> entityStack;
    /// <summary>
    /// Layer names allowed on the current page, refilled by ApplyLayoutContext. An empty list means
    /// IsEntityVisible applies no layer restriction.
    /// </summary>
    internal List<string> LayerFilter;
    //Stores block-insert objects from the stack
    readonly Stack<CadInsertObject> insertStack;
    ExportContext exportContext;
    LayoutData activeLayoutData;
    bool isLegacyFormat;
    CadViewport currentViewport;
    internal CadEntitySpaceMode SpaceMode;
    /// <summary>
    /// Each RenderEntities or CollectBounds call pushes the array it walks and pops it on return or
    /// on cancellation. CheckViewport reads the top array to find sibling viewports.
    /// </summary>
    internal Stack<CadBaseEntity[]> EntityArrayStack;
    /// <summary>
    /// Cached model-to-page transform, where null means stale. SetViewport, SetBlockTransform,
    /// SetTable, SetDimension, PushInsert, PopInsert, the RenderWholeDrawing setter and page
    /// rendering all clear it, and GetTransform rebuilds it on the next call.
    /// </summary>
    protected TransformationMatrix CachedTransform;
    TransformationMatrix blockTransform;
    LayoutData currentLayoutData;
    LayoutRecord currentLayoutRecord;

    /// <summary>
    /// Gets collection of used shape fonts
    /// </summary>
    internal ShxFont[] ShxFonts;
    /// <summary>
    /// Line-scale ratio recomputed for each page in RenderPage and RenderPageEntities. It is forced
    /// to 0 unless the object precision option is Low.
    /// </summary>
    internal double pageScale;
    bool renderWholeDrawing;

    /// <summary>
    /// Ratio read from a drawing header value in the constructor. It stays 1 when the value has no
    /// separator or either part fails to parse as an integer.
    /// </summary>
    float scaleFactor = 1f;
    /// <summary>
    /// Names of layers whose entities are skipped. CollectHiddenLayers replaces the list, and
    /// CheckViewport appends frozen layers of skipped viewports while a page renders, locking on
    /// the list.
    /// </summary>
    List<string> hiddenLayers = new List<string>();
    EntityCache entityCache = new EntityCache();
    /// <summary>
    /// Extra layer names treated like hidden layers. IsEntityVisible checks them only when no layer
    /// filter is active.
    /// </summary>
    internal List<string> ExcludedLayers = new List<string>();
    /// <summary>
    /// When false, PreparePage leaves Origin where PrepareLayout put it, however far from zero the
    /// bounds lie.
    /// </summary>
    internal bool ClipEnabled = true;
    internal bool PreserveLayoutOrder = false;

    /// <summary>
    /// Gets the translation applied to the drawing
    /// </summary>
    public PagePoint Translation { get; private set; }

    /// <summary>
    /// Gets or sets the render settings
    /// </summary>
    public RenderSettings Settings { get; set; }

    /// <summary>
    /// Gets or sets the layout data of the current layout context
    /// </summary>
    public LayoutData ContextLayoutData { get; set; }

    /// <summary>
    /// Gets the drawing context of the current page
    /// </summary>
    public DrawingContextHandle DrawingContext { get; private set; }

    /// <summary>
    /// Initializes a new instance of the EldeTixRasterizer class for cad image.
    /// </summary>
    /// <param name="eldeTix">The cad image.</param>
    /// <param name="fillMode">The fill mode.</param>
    /// <param name="transform">The base transformation.</param>
    public EldeTixRasterizer(EldeTix eldeTix, FillMode fillMode, TransformationMatrix transform) : this(eldeTix, fillMode)
    {
        // Assigned after the chained constructors have finished, so the base transform is in place
        // before any page is prepared or GetTransform runs.
        baseTransform = transform;
    }

    /// <summary>
    /// Chains with a null scale string for the entity type registry.
    /// </summary>
    public EldeTixRasterizer(EldeTix eldeTix, FillMode fillMode) : this((Image)eldeTix, fillMode, (string)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the EldeTixRasterizer class for cad image.
    /// </summary>
    /// <param name="image">The cad image.</param>
    /// <param name="fillMode">The fill mode.</param>
    /// <param name="dwgScaleString">The string passed to the entity type registry</param>
    public EldeTixRasterizer(Image image, FillMode fillMode, string dwgScaleString) : base(image, fillMode)
    {
        insertStack = new Stack<CadInsertObject>();
        entityStack = new Stack<CadBaseEntity>();
        EntityArrayStack = new Stack<CadBaseEntity[]>();
        Settings = new RenderSettings(this);
        Translation = new PagePoint();
        // Configures the shared entity type registry, where RenderEntities and CollectBounds later
        // look up converters by entity type.
        EntityTypeRegistry.Configure(dwgScaleString);
        // Computed once here. IsEntityVisible, SelectSpace and GetLayoutEntries read the stored
        // flag rather than the header.
        isLegacyFormat = IsLegacyDrawing();

        // The header value is split at the first occurrence of a separator string. For a value
        // whose parts parse as 2 and 5, scaleFactor becomes 5 / 2 = 2.5.
        string scale = CadUtility.GetHeaderValue(StringTable.Get(1544451753), Drawing());
        int separatorIndex;
        bool hasSeparator = scale.Contains(StringTable.Get(1544433748));
        int left, right = 0;
        if (hasSeparator)
        {
            separatorIndex = scale.IndexOf(StringTable.Get(1544433748));
            bool parsed = int.TryParse(scale.Substring(0, separatorIndex), out left)
                          && int.TryParse(scale.Substring(separatorIndex + 1, scale.Length - 1 - separatorIndex), out right);
            if (parsed)
            {
                scaleFactor = (float)right / (float)left;
            }
        }
    }

    /// <summary>
    /// Reports true, matching RenderPageEntities, which yields one result per entity of the page.
    /// </summary>
    public override bool SupportsEntityStreaming
    {
        get { return true; }
    }

    /// <summary>
    /// Checks whether the drawing is of an old format version or has no version info
    /// </summary>
    private bool IsLegacyDrawing()
    {
        bool result;
        // A drawing with no header, or with a header lacking a version entry, is treated as
        // legacy.
        if (Drawing().Header == null)
        {
            result = true;
        }
        else
        {
            List<CadParameter> values;
            bool hasVersion = Drawing().Header.HeaderProperties.TryGetValue(CadHeaderAttribute.ACADVER, out values);
            if (hasVersion)
            {
                // Only the first parameter of the version entry is read, cast to a string
                // parameter. AC1009 and AC1014 are legacy outright, and AC1012 is legacy only when
                // the drawing was loaded as DXF.
                CadStringParameter version = (CadStringParameter)values[0];
                result = version.Value == CadAcadVersion.AC1009.ToString()
                         || (version.Value == CadAcadVersion.AC1012.ToString() && Drawing().GetDrawingVersion() == DrawingVersion.Dxf)
                         || version.Value == CadAcadVersion.AC1014.ToString();
            }
            else
            {
                result = true;
            }
        }
        return result;
    }

    internal BoundsRect GetDrawingBounds()
    {
        // Null until RenderPage or RenderPageEntities creates a drawing context, or until
        // CollectBounds creates one on demand.
        BoundsRect bounds = DrawingContext == null ? null : DrawingContext.GetBounds();
        return bounds;
    }

    /// <summary>
    /// Gets the scale factor of the rasterized image
    /// </summary>
    public float GetScaleFactor()
    {
        float value = scaleFactor;
        return value;
    }

    /// <summary>
    /// Sets the scale factor of the rasterized image
    /// </summary>
    /// <param name="scale">The scale factor</param>
    public void SetScaleFactor(float scale)
    {
        scaleFactor = scale;
    }

    public bool IsLegacyFormat()
    {
        bool value = isLegacyFormat;
        return value;
    }

    /// <summary>
    /// Gets the viewport that is rasterized
    /// </summary>
    public CadViewport GetViewport()
    {
        CadViewport value = currentViewport;
        return value;
    }

    internal void SetViewport(CadViewport value)
    {
        currentViewport = value;
        CachedTransform = null;
    }

    public TransformationMatrix GetBlockTransform()
    {
        TransformationMatrix value = blockTransform;
        return value;
    }

    public void SetBlockTransform(TransformationMatrix value)
    {
        blockTransform = value;
        CachedTransform = null;
    }

    public CadInsertObject[] GetInserts()
    {
        // Stack.ToArray lists the innermost insert first and the outermost last.
        CadInsertObject[] inserts = insertStack.ToArray();
        return inserts;
    }

    public List<string> GetHiddenLayers()
    {
        // Returns the live list, not a copy. CollectHiddenLayers assigns a new list, so a caller
        // holding an older reference keeps seeing the old names.
        List<string> value = hiddenLayers;
        return value;
    }

    public ExportContext GetExportContext()
    {
        ExportContext value = exportContext;
        return value;
    }

    public void SetExportContext(ExportContext value)
    {
        exportContext = value;
    }

    /// <summary>
    /// Gets the current insert object
    /// </summary>
    /// <returns>The Cad Block insert object at the stack head</returns>
    public CadInsertObject GetCurrentInsert()
    {
        // Null when rendering is not inside any block insert. GetTransform uses this to decide
        // whether the paper-space transform applies.
        CadInsertObject insert = insertStack.Count > 0 ? insertStack.Peek() : null;
        return insert;
    }

    /// <summary>
    /// Gets the table that is rasterized
    /// </summary>
    public CadTableEntity GetTable()
    {
        CadTableEntity value = table;
        return value;
    }

    /// <summary>
    /// Sets the table that is rasterized
    /// </summary>
    public void SetTable(CadTableEntity value)
    {
        table = value;
        CachedTransform = null;
    }

    public LayoutData GetActiveLayoutData()
    {
        LayoutData value = activeLayoutData;
        return value;
    }

    /// <summary>
    /// Gets the current drawing being rasterized
    /// </summary>
    public EldeTix Drawing()
    {
        // SourceImage is cast to EldeTix, and a source image of another type makes the cast throw
        // InvalidCastException.
        EldeTix image = (EldeTix)SourceImage;
        return image;
    }

    /// <summary>
    /// Gets the model-to-page transformation of the entity at the head of the entities stack
    /// </summary>
    public TransformationMatrix GetTransform()
    {
        bool hasEntities = entityStack.Count > 0;
        CadBaseEntity entity;
        if (hasEntities)
        {
            entity = entityStack.Peek();
            // A paper-space entity drawn directly on a paper-space page gets the paper-space
            // transform if it is outside any insert and is not itself a viewport. For legacy
            // drawings this also needs a known drawing version. Such calls overwrite the cache
            // every time, so afterwards the cached value belongs to that entity.
            bool usePaperSpace = SpaceMode == CadEntitySpaceMode.PaperSpace &&
                                 entity.SpaceMode == CadEntitySpaceMode.PaperSpace &&
                                 GetCurrentInsert() == null &&
                                 entity.TypeName != CadEntityTypeName.VIEWPORT &&
                                 (!IsLegacyFormat() || Drawing().GetDrawingVersion() != DrawingVersion.None);
            if (usePaperSpace)
            {
                CachedTransform = EntityTransforms.GetPaperSpaceTransform(this);
            }
        }

        // Otherwise the cache is rebuilt only when stale, as baseTransform × model transform ×
        // settings transform. A missing base or settings factor is replaced by a
        // default-constructed matrix.
        if (CachedTransform == null)
        {
            CachedTransform = (baseTransform ?? new TransformationMatrix()) *
                              EntityTransforms.GetModelTransform(this, true, true, true) *
                              (Settings.GetTransform() ?? new TransformationMatrix());
        }
        TransformationMatrix transform = CachedTransform;
        return transform;
    }

    internal void SetTransform(TransformationMatrix value)
    {
        // Replaces the cache directly. The value stays until a setter, an insert push or pop, or
        // the start of a page clears it.
        CachedTransform = value;
    }

    internal override bool RenderWholeDrawing
    {
        get
        {
            bool value = renderWholeDrawing;
            return value;
        }
        set
        {
            // Whole-drawing mode is one input to the model transform, so changing it clears the
            // cache.
            renderWholeDrawing = value;
            CachedTransform = null;
        }
    }

    /// <summary>
    /// Gets the dimension that is rasterized
    /// </summary>
    public CadDimensionBase GetDimension()
    {
        CadDimensionBase value = dimension;
        return value;
    }

    /// <summary>
    /// Sets the dimension that is rasterized
    /// </summary>
    public void SetDimension(CadDimensionBase value)
    {
        dimension = value;
        CachedTransform = null;
    }

    public EntityCache GetEntityCache()
    {
        EntityCache value = entityCache;
        return value;
    }

    /// <summary>
    /// Adds block-insert object to the block-insert objects stack
    /// </summary>
    public void PushInsert(CadInsertObject value)
    {
        // Every push must be matched by PopInsert. Both clear the cached transform because
        // GetTransform depends on the current insert.
        insertStack.Push(value);
        CachedTransform = null;
    }

    /// <summary>
    /// Removes the block-insert object at the head of the block-insert objects stack
    /// </summary>
    /// <returns>The removed block-insert object</returns>
    public CadInsertObject PopInsert()
    {
        CachedTransform = null;
        // Throws InvalidOperationException on an empty stack, as Stack.Pop does.
        CadInsertObject insert = insertStack.Pop();
        return insert;
    }

    public override List<LayoutEntry> GetLayoutEntries(CadRasterizationOptions rasterizationOptions)
    {
        List<LayoutEntry> entries = new List<LayoutEntry>();
        LayoutItemBuilder builder = new LayoutItemBuilder();

        // Fonts are loaded first, so ShxFonts is filled before any page is built or rendered.
        LoadShxFonts(rasterizationOptions);

        LayoutRecord record = LayoutResolver.Resolve(this);
        // When the resolver finds layouts, entries map to the drawing's layout keys by position,
        // so index i gets the i-th key as its name.
        if (record != null && record.Layouts.Count > 0)
        {
            string[] names = new List<string>(Drawing().Layouts.KeysTyped).ToArray();

            // With no requested layouts, one entry is made for every resolved layout.
            if (rasterizationOptions.Layouts == null)
            {
                for (int i = 0; i < record.Layouts.Count; i++)
                    entries.Add(new LayoutEntry(i, builder.Build(Drawing(), rasterizationOptions, i), names[i]));
                return entries;
            }
            else
            {
                List<string> layoutNames = new List<string>(Drawing().Layouts.KeysTyped);

                for (int i = 0; i < rasterizationOptions.Layouts.Length; i++)
                {
                    int index;

                    // A requested name equal, after lower-casing, to a fixed table string maps to
                    // index 0. Other names are matched case-sensitively against the layout keys,
                    // and names not found are dropped. A name requested twice gives two entries.
                    if (rasterizationOptions.Layouts[i].ToLowerInvariant() == StringTable.Get(1544451838))
                    {
                        index = 0;
                    }
                    else
                    {
                        index = layoutNames.IndexOf(rasterizationOptions.Layouts[i]);
                    }

                    if (index != -1)
                        entries.Add(new LayoutEntry(index, builder.Build(Drawing(), rasterizationOptions, index), names[index]));
                }

                return entries;
            }
        }

        // Legacy drawings without resolved layouts expose two pages: index 0 under a fixed name
        // and index 1 with an empty name.
        if (isLegacyFormat)
        {
            // No request, an empty request or more than two requested names gives both legacy
            // pages.
            if (rasterizationOptions.Layouts == null || rasterizationOptions.Layouts.Length == 0
                || rasterizationOptions.Layouts.Length > 2)
            {
                entries.Add(new LayoutEntry(0, builder.Build(Drawing(), rasterizationOptions, 0), StringTable.Get(1544451818)));
                entries.Add(new LayoutEntry(1, builder.Build(Drawing(), rasterizationOptions, 1), string.Empty));
                return entries;
            }
            else if (rasterizationOptions.Layouts != null)
            {
                // A single name selects page 0 when it equals the fixed name exactly, and page 1
                // otherwise. For example, one unknown name still yields page 1.
                if (rasterizationOptions.Layouts.Length == 1)
                {
                    if (rasterizationOptions.Layouts[0] == StringTable.Get(1544451818))
                    {
                        entries.Add(new LayoutEntry(0, builder.Build(Drawing(), rasterizationOptions, 0), StringTable.Get(1544451818)));
                        return entries;
                    }
                    else
                    {
                        entries.Add(new LayoutEntry(1, builder.Build(Drawing(), rasterizationOptions, 1), string.Empty));
                        return entries;
                    }
                }

                if (rasterizationOptions.Layouts[0] == StringTable.Get(1544451818))
                {
                    entries.Add(new LayoutEntry(0, builder.Build(Drawing(), rasterizationOptions, 0), StringTable.Get(1544451818)));
                    entries.Add(new LayoutEntry(1, builder.Build(Drawing(), rasterizationOptions, 1), string.Empty));
                    return entries;
                }
                else
                {
                    entries.Add(new LayoutEntry(0, builder.Build(Drawing(), rasterizationOptions, 0), StringTable.Get(1544451818)));
                    entries.Add(new LayoutEntry(1, builder.Build(Drawing(), rasterizationOptions, 1), string.Empty));
                    return entries;
                }
            }
        }

        // Non-legacy drawings without resolved layouts get a single page at index 0 under the
        // fixed name.
        entries.Add(new LayoutEntry(0, builder.Build(Drawing(), rasterizationOptions, 0), StringTable.Get(1544451818)));
        return entries;
    }

    /// <summary>
    /// Collects the names of the layers that are frozen, switched off or not plotted
    /// </summary>
    internal void CollectHiddenLayers()
    {
        // A new list replaces the old one, which also drops the frozen viewport layers
        // CheckViewport added during the previous page.
        hiddenLayers = new List<string>();
        lock (hiddenLayers)
        {
            CadLayerTable layer;
            List<string> names = Drawing().GetLayerTables().GetLayersNames();
            lock (names)
            {
                foreach (string name in names)
                {
                    layer = Drawing().GetLayerTables().GetLayer(name);
                    bool hidden;
                    // A layer is hidden when its color index is negative, bit 1 of its flags is
                    // set, or its plot flag is present and false. A missing plot flag counts as
                    // plottable.
                    if (layer.ColorId >= 0 && (layer.Flags & 1) != 1)
                    {
                        hidden = layer.PlotFlag.HasValue && !layer.PlotFlag.Value;
                    }
                    else
                    {
                        hidden = true;
                    }

                    if (hidden)
                    {
                        hiddenLayers.Add(name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Should be called before rasterization to predefine some essential rasterization variables
    /// </summary>
    internal void PrepareLayout(int layoutIndex, out LayoutData data, out LayoutRecord record)
    {
        // SelectSpace sets SpaceMode and picks the layout data and record for this index.
        SelectSpace(layoutIndex, out data, out record);

        // Origin is reset here, and PreparePage may move it again once the page bounds are known.
        Origin = new Cad3DPoint();
        activeLayoutData = record == null ? null : record.Data;
        CollectHiddenLayers();

        int limit = 100000;

        // The drawing is shifted so its minimum point lands at zero when scaling is on and one of
        // two cases holds: a coordinate of the minimum lies beyond ±100000, or the drawing is less
        // than one unit high or wide. For a minimum point of (250000, 40), Translation becomes
        // (-250000, -40). It is reset only after the page has rendered.
        bool shiftDrawing = Drawing().MinPoint != null
                            && GetRasterizationOptions() != null
                            && !GetRasterizationOptions().NoScaling
                            && (Math.Abs(Drawing().MinPoint.X) > limit
                                || Math.Abs(Drawing().MinPoint.Y) > limit
                                || Drawing().Height < 1
                                || Drawing().Width < 1);
        if (shiftDrawing)
        {
            Translation = new PagePoint(-Drawing().MinPoint.X, -Drawing().MinPoint.Y);
        }
    }

    protected override bool PreparePage(int layoutIndex, out PagePoint min, out PagePoint max)
    {
        // Stores the layout data and record in fields that RenderPage and RenderPageEntities read,
        // which is why this must run first for each page.
        PrepareLayout(layoutIndex, out currentLayoutData, out currentLayoutRecord);
        LayoutContext context = new LayoutContext(Drawing(), currentLayoutRecord, currentLayoutData, GetRasterizationOptions());

        // The SpaceMode chosen by SelectSpace is kept when the context reports none.
        CadEntitySpaceMode? spaceMode = context.GetSpaceMode();
        if (spaceMode.HasValue)
        {
            SpaceMode = context.GetSpaceMode().Value;
        }

        // && binds tighter than ||. Model space always renders the whole drawing. Paper space does
        // so only when the context has no entity list or lists as many entities as the drawing
        // holds.
        RenderWholeDrawing = SpaceMode == CadEntitySpaceMode.ModelSpace
                             || SpaceMode == CadEntitySpaceMode.PaperSpace
                             && (context.GetEntities() == null || context.GetEntities().Length == Drawing().Entities.Length);

        // Any listed entity owned by another layout than the context's layout handle turns
        // whole-drawing mode off for this page.
        bool checkOwners = SpaceMode == CadEntitySpaceMode.PaperSpace && context.GetLayoutHandle() != null && context.GetEntities() != null;
        if (checkOwners)
        {
            foreach (CadBaseEntity entity in context.GetEntities())
            {
                if (context.GetLayoutHandle() != entity.SoftOwner)
                {
                    RenderWholeDrawing = false;
                    break;
                }
            }
        }

        PageBuilder builder = new PageBuilder(this, context, currentLayoutData);
        min = builder.GetMin();
        max = builder.GetMax();

        // For paper layouts, PageBuilder's bounds may be replaced by bounds measured from the
        // visible entities. This happens when the drawing asks for extent recalculation and the
        // stored extents exceed 2147483647 in X or Y. The layout context and hidden layers are
        // applied first because CollectBounds checks visibility.
        bool recalculateBounds = layoutIndex != 0
                                 && Drawing().NeedsExtentsRecalculation()
                                 && currentLayoutData.Layout != null
                                 && IsOutOfRange(currentLayoutData.Layout.MinExtents, currentLayoutData.Layout.MaxExtents);
        if (recalculateBounds)
        {
            ApplyLayoutContext(context);
            CollectHiddenLayers();
            List<PagePoint> bounds = CollectBounds(context.GetEntities(), context.GetLayoutHandle(), true, false);
            // Fewer than two points means no usable box, so the builder's bounds stay. Otherwise
            // the first two points are taken as min and max.
            if (bounds != null && bounds.Count > 1)
            {
                min = bounds[0];
                max = bounds[1];
            }
        }

        int limit = 100000;
        // Origin is moved only for model views with clipping on, and only when the drawing minimum
        // and page minimum are both non-negative. In model space the page minimum is used, so min
        // (150000, 20, z) gives Origin (-150000, -20, -z). In paper space the drawing minimum is
        // used instead.
        bool adjustOrigin = ClipEnabled && EntityTransforms.IsModelView(this, false);
        if (adjustOrigin)
        {
            bool positiveBounds = Drawing().MinPoint != null
                                  && Drawing().MinPoint.X >= 0d
                                  && Drawing().MinPoint.Y >= 0d
                                  && min.GetX() >= 0d
                                  && min.GetY() >= 0d;
            if (positiveBounds)
            {
                if (SpaceMode == CadEntitySpaceMode.ModelSpace && (min.GetX() > limit || min.GetY() > limit))
                {
                    Origin = new Cad3DPoint(-min.GetX(), -min.GetY(), -min.GetZ());
                }

                if (SpaceMode == CadEntitySpaceMode.PaperSpace && (Drawing().MinPoint.X > limit || Drawing().MinPoint.Y > limit))
                {
                    Origin = new Cad3DPoint(-Drawing().MinPoint.X, -Drawing().MinPoint.Y, -Drawing().MinPoint.Z);
                }
            }
        }

        return builder.Build();
    }

    private bool IsOutOfRange(Cad3DPoint minPoint, Cad3DPoint maxPoint)
    {
        // Only the maximum direction is tested, against int.MaxValue as a double, so negative
        // coordinates never count as out of range.
        bool outOfRange = minPoint.X > 2147483647d || minPoint.Y > 2147483647d
                          || maxPoint.X > 2147483647d || maxPoint.Y > 2147483647d;
        return outOfRange;
    }

    /// <summary>
    /// Renders the entities of the page one by one
    /// </summary>
    public override IEnumerable<ExportResult> RenderPageEntities(int layoutIndex)
    {
        // The cache is cleared because the layout state set by PreparePage feeds the transform.
        CachedTransform = null;
        // A new drawing context is created for every page from the layout, plot settings and CTB
        // sources, and GetDrawingBounds reads from it.
        DrawingContext = CadUtility.CreateDrawingContext(currentLayoutData, GetPlotSettings(), Drawing().SourceFileName, GetRasterizationOptions().CtbSources);
        LayoutContext context = new LayoutContext(Drawing(), currentLayoutRecord, currentLayoutData, GetRasterizationOptions());
        // Applies this page's layer filter and layout data before any visibility check runs.
        ApplyLayoutContext(context);
        // pageScale is the line scale divided by the smaller page side. A line scale of 0 is
        // replaced by 1, and the drawing's height and width are used when no image options are
        // set. For line scale 0 and an 800 × 600 page, the result is 1 / 600.
        pageScale = (GetLineScale() == 0d ? 1d : GetLineScale()) /
                    Math.Min(GetImageOptions() == null ? Drawing().Height : GetImageOptions().VectorRasterizationOptions.PageHeight,
                             GetImageOptions() == null ? Drawing().Width : GetImageOptions().VectorRasterizationOptions.PageWidth);
        bool ignorePrecision = GetRasterizationOptions() == null
                               || GetRasterizationOptions().Quality == null
                               || GetRasterizationOptions().Quality.ObjectsPrecision != RasterizationQualityValue.Low;
        if (ignorePrecision)
        {
            pageScale = 0d;
        }

        // The body is an iterator, so none of it runs until enumeration starts. RenderSession.End
        // and the Translation reset only happen if the caller enumerates to the end.
        RenderSession.Begin();
        foreach (CadBaseEntity entity in context.GetEntities())
        {
            // Each step renders one entity but passes the whole array, so CheckViewport still sees
            // every sibling. A step yields null when that entity produced nothing, for example
            // when it is hidden.
            yield return RenderEntities(context.GetEntities(), context.GetLayoutHandle(), entity);
        }
        RenderSession.End();
        Translation = new PagePoint();
    }

    protected override PageContent RenderPage(int layoutIndex)
    {
        CachedTransform = null;
        DrawingContext = CadUtility.CreateDrawingContext(currentLayoutData, GetPlotSettings(), Drawing().SourceFileName, GetRasterizationOptions().CtbSources);
        LayoutContext context = new LayoutContext(Drawing(), currentLayoutRecord, currentLayoutData, GetRasterizationOptions());
        ApplyLayoutContext(context);
        pageScale = (GetLineScale() == 0d ? 1d : GetLineScale()) /
                    Math.Min(GetImageOptions() == null ? Drawing().Height : GetImageOptions().VectorRasterizationOptions.PageHeight,
                             GetImageOptions() == null ? Drawing().Width : GetImageOptions().VectorRasterizationOptions.PageWidth);
        bool ignorePrecision = GetRasterizationOptions() == null
                               || GetRasterizationOptions().Quality == null
                               || GetRasterizationOptions().Quality.ObjectsPrecision != RasterizationQualityValue.Low;
        if (ignorePrecision)
        {
            pageScale = 0d;
        }

        RenderSession.Begin();
        // Passing null as the single entity renders the whole array in one call. A null result,
        // meaning nothing was drawn, becomes an empty PageContent.
        PageContent content = RenderEntities(context.GetEntities(), context.GetLayoutHandle(), null);
        RenderSession.End();
        // The shift set by PrepareLayout lasts only for this page.
        Translation = new PagePoint();
        return content ?? new PageContent();
    }

    protected override BatchBuilder CreateBatch(int layoutIndex, ref PagePoint min, ref PagePoint max)
    {
        // The batch is clipped only when layouts are resolved, the page is paper space and the
        // options do not ask for all layout content. Every other case falls through to the base
        // class.
        LayoutRecord record = LayoutResolver.Resolve(this);
        if (record != null && record.Layouts.Count > 0)
        {
            LayoutData data = null;
            List<string> names = new List<string>(Drawing().Layouts.KeysTyped);
            if (layoutIndex < record.Layouts.Count)
            {
                // An index past the resolved layouts leaves data null and falls through to the
                // base batch.
                data = record.GetLayout(names[layoutIndex]);
            }

            bool clipToLimits = data != null && !data.IsEmpty && data.Layout != null
                                && SpaceMode == CadEntitySpaceMode.PaperSpace
                                && !GetRasterizationOptions().ExportAllLayoutContent;
            if (clipToLimits)
            {
                Point3D lower = new Point3D(data.Layout.MinLimits.X, data.Layout.MinLimits.Y);
                Point3D upper = new Point3D(data.Layout.MaxLimits.X, data.Layout.MaxLimits.Y);

                // For the Window plot type, the two plot window corners replace the layout limits
                // before AdjustLimits runs.
                if (!GetRasterizationOptions().ExportAllLayoutContent && data.Layout.PlotType == CadPlotType.Window)
                {
                    Cad2DPoint firstCorner = data.Layout.PlotWindowArea1;
                    Cad2DPoint secondCorner = data.Layout.PlotWindowArea2;
                    lower = new Point3D(firstCorner.X, firstCorner.Y);
                    upper = new Point3D(secondCorner.X, secondCorner.Y);
                }

                if (!GetRasterizationOptions().ExportAllLayoutContent)
                {
                    PageBuilder.AdjustLimits(data.Layout, ref lower, ref upper);
                }

                // Passes when any single component of the max extents lies strictly between 0 and
                // 1e10 in magnitude.
                bool validExtents = IsValidExtent(data.Layout.MaxExtents.X)
                                    || IsValidExtent(data.Layout.MaxExtents.Y)
                                    || IsValidExtent(data.Layout.MaxExtents.Z);
                if (validExtents)
                {
                    // Bounds are clipped only when they cross the limits. For example, min (0, 0)
                    // and max (500, 300) with limits (0, 0)–(420, 297) clip to (0, 0)–(420, 297),
                    // giving a 420 × 297 rectangle.
                    bool outsideLimits = max.GetX() > upper.X || min.GetX() < lower.X
                                         || max.GetY() > upper.Y || min.GetY() < lower.Y;
                    if (outsideLimits)
                    {
                        PagePoint clippedMin = new PagePoint(Math.Max(min.GetX(), lower.X), Math.Max(min.GetY(), lower.Y));
                        PagePoint clippedMax = new PagePoint(Math.Min(max.GetX(), upper.X), Math.Min(max.GetY(), upper.Y));
                        // If bounds and limits do not overlap, the clipped box would be empty or
                        // inverted, so the original bounds are kept.
                        if (clippedMin.GetX() >= clippedMax.GetX() || clippedMin.GetY() >= clippedMax.GetY())
                        {
                            clippedMin = min;
                            clippedMax = max;
                        }

                        // min and max are ref parameters, so the caller sees the clipped box as
                        // well as the rectangle batch.
                        min = clippedMin;
                        max = clippedMax;
                        RectangleFloat rectangle = new RectangleFloat((float)min.GetX(), (float)min.GetY(),
                            (float)(max.GetX() - min.GetX()), (float)(max.GetY() - min.GetY()));
                        return BatchBuilder.FromRectangle(rectangle);
                    }
                }
            }
        }

        return base.CreateBatch(layoutIndex, ref min, ref max);
    }

    protected override bool GetViewScale(ref double scale, ref double offsetX, ref double offsetY)
    {
        CadVportTableObject viewport = null;
        // Stops at the first entry whose lower-cased name equals a fixed table string, or at a
        // nameless entry when it is the only one. If nothing matches, viewport still holds the
        // last entry read and that entry is used. With no entries at all the method returns false.
        for (int i = 0; i < Drawing().ViewPorts.Count; i++)
        {
            viewport = (CadVportTableObject)Drawing().ViewPorts[i];
            if ((viewport.Name == null && Drawing().ViewPorts.Count == 1)
                || (viewport.Name != null && string.Equals(viewport.Name.ToLowerInvariant(), StringTable.Get(1544451724))))
            {
                break;
            }
        }

        if (viewport != null)
        {
            // The view width is height × aspect ratio. For an 800 × 600 page, view height 100 and
            // aspect 2, the width is 200 and scale = min(600/100, 800/200) = 4, so the scale type
            // is GrowToFit. Then offsetX = -centerX + 800 / 8 = 100 - centerX, which puts the view
            // centre in the middle of the page.
            double viewHeight = viewport.ViewHeight;
            double viewWidth = viewHeight * viewport.ViewAspectRatio;
            scale = Math.Min(GetRasterizationOptions().PageHeight / viewHeight, GetRasterizationOptions().PageWidth / viewWidth);
            SetScaleType(scale < 1d ? ScaleType.ShrinkToFit : ScaleType.GrowToFit);
            offsetX = -viewport.CenterPoint.X + GetRasterizationOptions().PageWidth / (2d * scale);
            offsetY = -viewport.CenterPoint.Y + GetRasterizationOptions().PageHeight / (2d * scale);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rasterizes the drawing by rasterization options.
    /// </summary>
    public override void Rasterize(CadRasterizationOptions rasterizationOptions)
    {
        // Reading EXTMAX and EXTMIN succeeds only when both entries exist and their first two
        // parameters are double parameters. Any exception here is reported as a missing header,
        // and the checks below still run.
        try
        {
            var headerProperties = Drawing().Header.HeaderProperties;

            PointF extMax = new PointF(
                (float)(headerProperties[CadHeaderAttribute.EXTMAX][0] as CadDoubleParameter).Value,
                (float)(headerProperties[CadHeaderAttribute.EXTMAX][1] as CadDoubleParameter).Value);
            PointF extMin = new PointF(
                (float)(headerProperties[CadHeaderAttribute.EXTMIN][0] as CadDoubleParameter).Value,
                (float)(headerProperties[CadHeaderAttribute.EXTMIN][1] as CadDoubleParameter).Value);
        }
        catch (Exception)
        {
            ReportError(StringTable.Get(1544451814), RenderErrorCode.MissingHeader);
        }

        // A layout collection holding a null entry is reported the same way as having no layouts.
        bool hasEmptyLayout = false;
        if (Drawing().Layouts != null)
        {
            foreach (CadLayout layout in Drawing().Layouts.ValuesTyped)
            {
                if (layout == null)
                {
                    hasEmptyLayout = true;
                    break;
                }
            }
        }
        bool missingLayouts = Drawing().Layouts == null || Drawing().Layouts.Keys.Count == 0 || hasEmptyLayout;
        if (missingLayouts)
        {
            ReportError(StringTable.Get(1544451391), RenderErrorCode.MissingLayouts);
        }
        // Each missing part of the drawing is reported with its own error code before the base
        // rasterization runs.
        bool missingHeader = Drawing().Header == null || Drawing().Header.HeaderProperties.Count == 0;
        if (missingHeader)
        {
            ReportError(StringTable.Get(1544451345), RenderErrorCode.MissingHeader);
        }
        bool missingBlocks = Drawing().GetBlockTables() == null ||
                             Drawing().GetBlockTables().Keys.Count == 0;
        if (missingBlocks)
        {
            ReportError(StringTable.Get(1544451444), RenderErrorCode.MissingBlocks);
        }
        bool missingDimensionStyles = Drawing().DimensionStyles == null ||
                                      Drawing().DimensionStyles.Keys.Count == 0;
        if (missingDimensionStyles)
        {
            ReportError(StringTable.Get(1544451399), RenderErrorCode.MissingDimensionStyles);
        }
        bool missingStyles = Drawing().Styles == null ||
                             Drawing().Styles.Count == 0;
        if (missingStyles)
        {
            ReportError(StringTable.Get(1544451472), RenderErrorCode.MissingStyles);
        }

        base.Rasterize(rasterizationOptions);
    }

    /// <summary>
    /// Estimates whether the value is okay.
    /// </summary>
    /// <param name="value">The value.</param>
    private static bool IsValidExtent(double value)
    {
        // Zero and magnitudes of 1e10 or more fail. For example, 5e9 and -3 both pass.
        bool valid = Math.Abs(value) > 0d && Math.Abs(value) < 1e10;
        return valid;
    }

    /// <summary>
    /// Checks whether the entity has to be rasterized in the current layout
    /// </summary>
    internal bool IsEntityVisible(CadBaseEntity entity, string layoutHandle)
    {
        //check on visibility;
        if (entity == null || entity.Visible == 1)
            return false;

        // We don't need to rasterize object, that isn't in the current layout
        if (entity.ObjectHandle != null && layoutHandle != null && entity.SoftOwner != null && layoutHandle != entity.SoftOwner)
            return false;

        // The array of all the owner entities of the current entity.
        CadBaseEntity[] parents = entityStack.ToArray();

        // entityStack.ToArray lists the innermost entry first: parents[0] is the entity itself,
        // pushed by the caller, parents[1] is its direct owner, and the last element is the
        // outermost entity. The caller must push the entity before calling, or the last-element
        // access below fails on an empty array.
        if (isLegacyFormat)
        {
            // In legacy drawings, a paper-space entity whose direct owner is a viewport is skipped
            // while a viewport is set.
            if (currentViewport != null && entity.SpaceMode == CadEntitySpaceMode.PaperSpace)
            {
                if (parents.Length > 1 && parents[1] is CadViewport)
                    return false;
            }
            // Without layouts, the outermost entity's space must match the page's SpaceMode.
            if (Drawing().Layouts == null || Drawing().Layouts.Count == 0)
            {
                if (parents[parents.Length - 1].SpaceMode != SpaceMode)
                    return false;
            }
        }

        // Starts from the page's layer filter. If any owner from index 1 outward is a dimension,
        // the filter becomes all layer names minus two fixed names, so the page filter does not
        // limit dimension parts.
        List<string> layers = LayerFilter;
        for (int i = parents.Length - 1; i >= 1; i--)
        {
            if (parents[i].TypeName == CadEntityTypeName.DIMENSION)
            {
                layers = new List<string>(Drawing().GetLayerTables().GetLayersNames());
                layers.Remove(StringTable.Get(1544451563));
                layers.Remove(StringTable.Get(1544451547));
                break;
            }
        }

        // For entities, which are located in the block insert, layer name is
        // inherited from the block insert
        string layerName = entityStack.Count > 1 && entityStack.ToArray()[1] is CadInsertObject
            ? entityStack.ToArray()[1].LayerName
            : entity.LayerName;

        // Entities of hidden or excluded layers are skipped
        bool checkHidden = layers.Count == 0
                           && Drawing().GetLayerTables().GetLayersNames().Contains(layerName)
                           && entity.TypeName != CadEntityTypeName.VIEWPORT;
        // Hidden and excluded layers apply only when no filter is active, the layer exists in the
        // layer table and the entity is not a viewport. Inside a dimension the list is non-empty,
        // so they are not checked there. The lock pairs with the one in CheckViewport, which
        // appends to hiddenLayers.
        if (checkHidden)
        {
            lock (hiddenLayers)
            {
                if (hiddenLayers.Contains(layerName) || ExcludedLayers.Contains(layerName))
                {
                    return false;
                }
            }
        }

        // Viewports always pass. Otherwise an empty filter passes everything left, and a non-empty
        // one requires the possibly inherited layer name to be listed, compared case-sensitively.
        return entity.TypeName == CadEntityTypeName.VIEWPORT || layers.Count == 0 || layers.Contains(layerName);
    }

    void LoadShxFonts(CadRasterizationOptions rasterizationOptions)
    {
        List<ShxFont> fonts = new List<ShxFont>();
        ShxFont font;
        string path;

        // Code-page entries are read first, so their fonts come before those from ShxFonts in the
        // resulting array.
        if (rasterizationOptions.ShxCodePages != null)
        {
            for (int i = 0; i < rasterizationOptions.ShxCodePages.Count; i++)
            {
                ShxCodePage codePage = rasterizationOptions.ShxCodePages[i];

                path = codePage.FileName;
                //The file name is built based on directory name of the image
                if (!System.IO.Path.IsPathRooted(path))
                {
                    // Relative paths are joined to the directory of the drawing's source file.
                    // Files that do not exist are skipped without an error.
                    path = string.Concat(System.IO.Path.GetDirectoryName(Drawing().SourceFileName), System.IO.Path.DirectorySeparatorChar.ToString(), path);
                }

                if (System.IO.File.Exists(path))
                {
                    font = ShxFont.Load(path);
                    if (font != null)
                    {
                        // The encoding comes from the configured code page. The header's own code
                        // page, when it parses, replaces only the code page, using the second
                        // parsed part.
                        font.GetHeader().SetEncoding(CodePagesConvertHelper.GetCode(codePage.CodePage));
                        string[] codePages = FontNameParser.ParseCodePage(font.GetHeader().GetCodePage());
                        if (codePages != null)
                        {
                            font.GetHeader().SetCodePage(codePages[1]);
                        }
                    }
                    fonts.Add(font);
                }
            }
        }

        if (rasterizationOptions.ShxFonts != null)
        {
            for (int i = 0; i < rasterizationOptions.ShxFonts.Length; i++)
            {
                path = rasterizationOptions.ShxFonts[i];
                if (!System.IO.Path.IsPathRooted(path))
                {
                    path = string.Concat(System.IO.Path.GetDirectoryName(Drawing().SourceFileName), System.IO.Path.DirectorySeparatorChar.ToString(), path);
                }

                if (System.IO.File.Exists(path))
                {
                    font = ShxFont.Load(path);
                    if (font != null)
                    {
                        if (font.GetHeader().GetCodePage() != null)
                        {
                            string[] codePages = FontNameParser.ParseCodePage(font.GetHeader().GetCodePage());
                            if (codePages != null)
                            {
                                // Here both values come from the font's own code page: the first
                                // parsed part becomes the encoding and the second the code page.
                                // Fonts without a code page keep their header as loaded, apart
                                // from Normalize.
                                font.GetHeader().SetEncoding(codePages[0]);
                                font.GetHeader().SetCodePage(codePages[1]);
                            }
                        }
                        font.GetHeader().Normalize();

                        fonts.Add(font);
                    }
                }
            }
        }

        // Replaces any fonts loaded by an earlier call.
        ShxFonts = fonts.ToArray();
    }

    /// <summary>
    /// Checks whether the viewport entity has to be rasterized
    /// </summary>
    bool CheckViewport(CadBaseEntity entity, ref int viewportCount)
    {
        // Entities other than viewports always pass this check.
        if (entity.TypeName == CadEntityTypeName.VIEWPORT)
        {
            CadViewport viewport = (CadViewport)entity;

            bool hasMainViewport = false;
            // Only for AC1015 drawings is the sibling array on top of EntityArrayStack searched
            // for a viewport with id 1.
            if (Drawing().Header.AcadVersion == CadAcadVersion.AC1015)
            {
                //Look for the main viewport among the entities at the head of the entities stack
                foreach (CadBaseEntity sibling in EntityArrayStack.Peek())
                {
                    if (sibling is CadViewport &&
                        ((CadViewport)sibling).ViewPortId == 1)
                    {
                        hasMainViewport = true;
                        break;
                    }
                }
            }

            bool skipViewport;
            double scale = ViewportHelper.GetScale(viewport, this);
            // Because of short-circuiting, viewportCount grows only for viewports whose scale is
            // within 0.0001 of 1. The first such viewport is skipped when its id is 0 and no id-1
            // sibling was found.
            if (Math.Abs(scale - 1d) < 0.0001f && ++viewportCount == 1 && viewport.ViewPortId == 0 && !hasMainViewport)
            {
                skipViewport = true;
            }
            else if (viewport.ViewPortId != 1 && (viewport.HasNewStatus || viewport.Status >= 1))
            {
                skipViewport = viewport.HasNewStatus && (viewport.ViewPortStatus & 131072) > 0;
            }
            else
            {
                skipViewport = true;
            }

            // A skipped viewport still adds its frozen layers to hiddenLayers, so those layers
            // stay hidden for the rest of the page.
            if (skipViewport)
            {
                //The frozen layers of the viewport are excluded
                lock (hiddenLayers)
                {
                    hiddenLayers.AddRange(ViewportHelper.GetFrozenLayers(viewport, Drawing().GetLayerTables()));
                }
                return false;
            }

            // On a paper-space page, a model-space viewport with a clip boundary is not rendered
            // here.
            if (viewport.SpaceMode == CadEntitySpaceMode.ModelSpace
                && SpaceMode == CadEntitySpaceMode.PaperSpace)
            {
                if (viewport.ClipBoundaryId.HasValue)
                {
                    return false;
                }
            }

            //Check for viewport recursion
            CadBaseEntity[] parents = entityStack.ToArray();
            // Index 0 is the viewport itself, so the scan starts at 1. Finding the same viewport
            // among its owners stops endless nesting.
            for (int i = 1; i < parents.Length; i++)
            {
                CadViewport parent = parents[i] as CadViewport;
                if (parent != null && parent == viewport)
                    return false;
            }
        }

        return true;
    }

    void SelectSpace(int layoutIndex, out LayoutData data, out LayoutRecord record)
    {
        // Index 0 starts as model space and every other index as paper space.
        SpaceMode = layoutIndex == 0 ? CadEntitySpaceMode.ModelSpace : CadEntitySpaceMode.PaperSpace;
        record = LayoutResolver.Resolve(this);
        data = null;

        if (record != null && record.Layouts.Count > 0)
        {
            List<string> names = new List<string>(Drawing().Layouts.KeysTyped);

            // An index past the resolved layouts leaves data null.
            if (layoutIndex < record.Layouts.Count)
                data = record.GetLayout(names[layoutIndex]);
        }
        else
        {
            // A record without layouts is discarded, so callers see null.
            record = null;
            // Model space is rasterized first unless a single layout is requested
            if (layoutIndex == 0 && isLegacyFormat
                && (GetRasterizationOptions() == null
                    || (GetRasterizationOptions().Layouts != null && GetRasterizationOptions().Layouts.Length > 1
                        || GetRasterizationOptions().Layouts == null)))
            {
                // Legacy page 0 stays model space when there are no options, no layout list or
                // more than one requested layout.
                SpaceMode = CadEntitySpaceMode.ModelSpace;
            }
            else if (isLegacyFormat && GetRasterizationOptions().Layouts != null && GetRasterizationOptions().Layouts.Length == 1)
            {
                // A single requested name gives model space when it matches the fixed name after
                // lower-casing, and paper space otherwise.
                SpaceMode = string.Equals(GetRasterizationOptions().Layouts[0].ToLowerInvariant(), StringTable.Get(1544451838))
                    ? CadEntitySpaceMode.ModelSpace
                    : CadEntitySpaceMode.PaperSpace;
            }
        }
    }

    /// <summary>
    /// Creates the rendering info for the entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    public EntityRenderInfo CreateRenderInfo(CadBaseEntity entity)
    {
        // Both factories receive this rasterizer, so they see the current stacks and transform.
        // RenderEntities calls this before converting each entity.
        EntityRenderInfo info = new EntityRenderInfo(EntityInfoFactory.Create(entity, this, null), EntityAuxFactory.Create(entity, this));
        return info;
    }

    /// <summary>
    /// Draws the cad image entities.
    /// </summary>
    /// <param name="entities">The cad image entities to draw.</param>
    /// <param name="layoutHandle">The handle of the current layout.</param>
    /// <param name="single">The only entity to draw, or null to draw all of them.</param>
    /// <returns>The page content, or null if nothing was drawn</returns>
    public PageContent RenderEntities(CadBaseEntity[] entities, string layoutHandle, CadBaseEntity single)
    {
        ExportResult result;
        PageContent content = new PageContent();
        int viewportCount = 0;
        bool filterLayers = GetImageOptions() != null && GetImageOptions().Layers != null && GetImageOptions().Layers.Length != 0;

        // A null array returns an empty content object, not null, and pushes nothing onto
        // EntityArrayStack.
        if (entities == null)
        {
            return content;
        }

        // The full array is pushed even when only one entity is drawn, so CheckViewport can see
        // all siblings.
        EntityArrayStack.Push(entities);

        CadBaseEntity[] toRender = single == null ? entities : new CadBaseEntity[] { single };

        // viewportCount is shared across this loop. In single-entity calls it starts at 0 every
        // time.
        foreach (CadBaseEntity entity in toRender)
        {
            try
            {
                // The push is undone in finally, which also runs on continue, so the stack stays
                // balanced on every path through the body.
                entityStack.Push(entity);
                if (!IsEntityVisible(entity, layoutHandle))
                    continue;
                if (!CheckViewport(entity, ref viewportCount))
                    continue;

                // Entities whose type has no registered converter produce nothing.
                EntityConverter converter = EntityTypeRegistry.GetConverter(entity.TypeName);
                if (converter != null)
                {
                    EntityRenderInfo info = CreateRenderInfo(entity);
                    string context = string.Empty;
                    // The session cache is keyed by object handle and the transform's key string,
                    // so the same entity under a different transform is converted again.
                    if (GetTransform() != null)
                    {
                        context = GetTransform().GetKey();
                    }

                    if (RenderSession.Contains(entity.ObjectHandle, context))
                    {
                        result = RenderSession.Get(entity.ObjectHandle, context);
                    }
                    else
                    {
                        result = converter.Convert(entity, this, info);
                    }

                    // A null conversion is dropped without running Prepare or AfterConvert.
                    if (result == null)
                    {
                        continue;
                    }

                    // Prepare and AfterConvert also run on results taken from the session cache.
                    converter.Prepare(result as PageContent);
                    converter.AfterConvert(entity, result);

                    string layerName = entity.LayerName;
                    bool layerMatched = false;
                    // When image options list layers, the result is dropped after conversion if
                    // the entity's trimmed layer name matches none of them, ignoring case.
                    // Entities with no layer name are kept. A matching result gets its layer name
                    // stored as a property.
                    if (filterLayers && !string.IsNullOrEmpty(layerName))
                    {
                        foreach (string layer in GetImageOptions().Layers)
                        {
                            if (!layer.Trim().Equals(layerName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                                continue;
                            layerMatched = true;
                            break;
                        }
                        if (!layerMatched)
                            continue;
                    }

                    string handle = entity.ObjectHandle;
                    // List results with no owner are flattened into the page content item by item,
                    // each item getting the layer property. Other results are added whole.
                    if (converter.ProducesList() && ((PageContent)result).GetOwner() == null)
                    {
                        RenderedEntityList list = (RenderedEntityList)result;
                        for (int i = 0; i < list.Count(); i++)
                        {
                            ExportResult item = list[i];
                            SetLayerProperty(layerMatched, item, layerName, handle);
                            content.Add(item);
                        }
                    }
                    else
                    {
                        SetLayerProperty(layerMatched, result, layerName, handle);
                        content.Add(result);
                    }
                }
            }
            finally
            {
                entityStack.Pop();
            }

            try
            {
                // Cancellation is checked after each entity. On cancellation the array is popped
                // before rethrowing so EntityArrayStack stays balanced.
                GetCancellationToken();
                GetCancellationToken().ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                EntityArrayStack.Pop();
                throw;
            }
        }

        EntityArrayStack.Pop();
        // Returns null when nothing was added, for example when every entity was hidden or
        // filtered out.
        return content.Count() > 0 ? content : null;
    }

    protected override void DrawPage(PageContent content, PagePoint min, PagePoint max, DrawOptions options)
    {
        // A rasterizer built with a base transform only produces content, and drawing is left out.
        if (baseTransform == null)
        {
            base.DrawPage(content, min, max, options);
        }
    }

    private static void SetLayerProperty(bool layerMatched, ExportResult result, string layerName, string handle)
    {
        // Only results whose layer matched the image options' layer list get the property.
        if (layerMatched)
        {
            result.GetProperties().Set(StringTable.Get(1544446726), layerName);
        }
    }

    /// <summary>
    /// Collects the bounds of the visible entities; rays are taken only when nothing else gives bounds
    /// </summary>
    public List<PagePoint> CollectBounds(CadBaseEntity[] entities, string layoutHandle, bool mergeBounds, bool storeBounds)
    {
        // A drawing context is created on demand, because PreparePage can ask for bounds before
        // any page has rendered.
        if (DrawingContext == null)
        {
            DrawingContext = new DrawingContextHandle(ExportContext.Current.CreateHandle());
        }

        List<PagePoint> bounds = new List<PagePoint>();
        int viewportCount = 0;

        if (entities == null)
        {
            return bounds;
        }

        EntityArrayStack.Push(entities);

        // The first pass measures every visible entity except rays. If that yields fewer than two
        // points, a second pass measures only rays, and viewports take part in both passes. For a
        // drawing holding a single ray, the first pass gives no points and the second returns the
        // ray's bounds.
        bool raysPass = false;
        bool done;
        do
        {
            // The viewport counter restarts each pass, so CheckViewport applies its first-viewport
            // rule the same way both times.
            viewportCount = 0;
            foreach (CadBaseEntity entity in entities)
            {
                try
                {
                    // Cancellation is checked before each entity, and the array is popped before
                    // rethrowing.
                    GetCancellationToken();
                    GetCancellationToken().ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    EntityArrayStack.Pop();
                    throw;
                }
                try
                {
                    entityStack.Push(entity);
                    if (!IsEntityVisible(entity, layoutHandle))
                        continue;
                    if (!CheckViewport(entity, ref viewportCount))
                        continue;
                    if (!MatchesPass(entity, raysPass))
                        continue;

                    EntityConverter converter = EntityTypeRegistry.GetConverter(entity.TypeName);
                    if (converter != null)
                    {
                        List<PagePoint> entityBounds = converter.GetBounds(entity, this);
                        if (entityBounds != null)
                        {
                            bounds.AddRange(entityBounds);
                            // With merging on, the accumulated list is collapsed after each
                            // entity. PreparePage then reads its first two points as min and max.
                            if (mergeBounds)
                            {
                                bounds = PageBuilder.MergeBounds(bounds);
                            }

                            if (storeBounds)
                            {
                                // With storing on, each entity's own merged box is saved on the
                                // entity as its first two points in 3D.
                                List<PagePoint> box = PageBuilder.MergeBounds(entityBounds);
                                entity.Bounds = new List<Cad3DPoint>();
                                entity.Bounds.Add(new Cad3DPoint(box[0].GetX(), box[0].GetY(), box[0].GetZ()));
                                entity.Bounds.Add(new Cad3DPoint(box[1].GetX(), box[1].GetY(), box[1].GetZ()));
                            }
                        }
                    }
                }
                finally
                {
                    entityStack.Pop();
                }
            }

            if (bounds.Count < 2)
            {
                if (raysPass)
                {
                    done = true;
                }
                else
                {
                    raysPass = true;
                    done = false;
                }
            }
            else
            {
                done = true;
            }
        } while (!done);

        EntityArrayStack.Pop();
        return bounds;
    }

    private bool MatchesPass(CadBaseEntity entity, bool raysPass)
    {
        // Viewports are accepted in both passes. Other entities pass only in the pass matching
        // whether they are rays.
        if (entity.TypeName == CadEntityTypeName.VIEWPORT)
        {
            return true;
        }

        bool isRay = entity.TypeName == CadEntityTypeName.RAY;
        return raysPass ? isRay : !isRay;
    }

    internal void ApplyLayoutContext(LayoutContext context)
    {
        // A fresh list is built each time, so the previous page's filter does not carry over. A
        // null filter from the context leaves it empty, meaning no layer restriction.
        LayerFilter = new List<string>();
        if (context.GetLayerFilter() != null)
        {
            LayerFilter.AddRange(context.GetLayerFilter());
        }
        ContextLayoutData = context.GetLayoutData();
    }

    /// <summary>
    /// Gets the block insert or dimension that owns the entity in the entities stack
    /// </summary>
    internal CadBaseEntity GetOwnerInsert(CadBaseEntity entity)
    {
        // Walks from the innermost entity outward. Once the entity is found, or any CadAttDef is
        // passed when the entity is a CadAttrib, the next insert or dimension further out is
        // returned. Returns null when the entity is not on the stack or has no such owner.
        bool found = false;
        CadBaseEntity[] parents = entityStack.ToArray();
        foreach (CadBaseEntity parent in parents)
        {
            if (parent == entity || entity is CadAttrib && parent is CadAttDef)
            {
                found = true;
            }
            else if (found && (parent is CadInsertObject || parent is CadDimensionBase))
            {
                return parent;
            }
        }
        return null;
    }
}
