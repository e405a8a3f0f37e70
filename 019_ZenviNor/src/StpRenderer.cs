using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Helpers;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;

/// <summary>
/// Renders an StpImage using the 3D render mode taken from the rasterization options.
/// </summary>
internal sealed partial class StpRenderer : RasterizationContextBase
{
    /// <summary>
    /// Holds 3D render mode.
    /// </summary>
    private RenderMode3D renderMode;
    
    private Dictionary<StepRepresentationItem, StepStyle> styles;

    private readonly List<BaseShapeRenderer> renderers = new List<BaseShapeRenderer>
    {
        new TrimmedCurveHandler(),
        new FaceSurfaceConverter(),
        new EntityHandlers(),
        new StepTriangulationConverter()
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="StpRenderer" /> class.
    /// </summary>
    /// <param name="image">The STP image.</param>
    /// <param name="options">The rasterization options.</param>
    public StpRenderer(StpImage image, FillMode options)
        : base(null, image, options)
    {
    }

    public override bool IsEmpty { get { return true; } }

    internal RenderMode3D GetRenderMode() { return renderMode; }

    internal override void __n51b57cacc4f362c6bf78da86(PenOptions c)
    {
        DashPatternHelper.SetPenOptions(c);
    }

    /// <summary>
    /// Returns the source image as an STP image.
    /// </summary>
    /// <returns>The source image as an STP image.</returns>
    private StpImage GetImage()
    {
        return (StpImage)GetSourceImage();
    }

    internal Dictionary<StepRepresentationItem, StepStyle> GetStyles()
    {
        // Styles are built once on first request and cached. Later changes to the image's styles
        // are not picked up.
        if (styles == null)
        {
            styles = BuildStyles();
        }

        return styles;
    }

    private void CollectChildren(StepRepresentationItem item, List<StepRepresentationItem> res)
    {
        foreach (var dependentItem in item.__need58220b5930ea62350a17a())
        {
            var childItem = dependentItem;
            if (childItem == null)
            {
                continue;
            }

            res.Add(childItem);
            // Recursion stops at any item a renderer supports: such an item is drawn as a whole,
            // so only the unsupported items between a styled item and its drawable descendants are
            // walked. The supported item itself is still added first, so it inherits the style.
            if (renderers.Find(kqa => kqa.GetSupportedItemTypes().Contains(childItem.ItemType)) == null)
            {
                CollectChildren(childItem, res);
            }
        }
    }

    /// <summary>
    /// Gets complex supported representation entities.
    /// </summary>
    /// <returns>List of complex supported representation entities.</returns>
    private IEnumerable<ItemEntry> GetSupportedItems()
    {
        if (GetImage().Collections.LogicalModels.Count > 0)
        {
            foreach (var modelsPair in GetImage().Collections.LogicalModels)
            {
                // Only logical models with an empty value list are expanded. Models with a
                // non-zero count are skipped entirely.
                if (modelsPair.Value.Count != 0)
                {
                    continue;
                }

                foreach (var supported in GetConnectedItems(modelsPair.Key, new Matrix4()))
                {
                    GetCancellationToken().ThrowIfCancellationRequested();
                    yield return supported;
                }
            }
        }
        else
        {
            // Top-level items start with a new Matrix4, and all of them share that one instance.
            var inheritedConstructiveGeometry = new Matrix4();
            var topLevelItems = GetImage().GetTopLevelItems();
            foreach (var item in topLevelItems)
            {
                GetCancellationToken().ThrowIfCancellationRequested();

                // Items no renderer supports are skipped here rather than in ConvertItem, so every
                // entry yielded by this branch can be converted.
                var impl = renderers.Find(kqb => kqb.GetSupportedItemTypes().Contains(item.ItemType));
                if (impl == null)
                {
                    continue;
                }

                yield return new ItemEntry { item = item, context = inheritedConstructiveGeometry };
            }
        }
    }

    private Dictionary<StepRepresentationItem, StepStyle> BuildStyles()
    {
        // producing an empty collection is okay...
        var result = new Dictionary<StepRepresentationItem, StepStyle>();
        // collecting a linear graph. root elements are keys, all nested elements are values;
        var graph = new List<StyleGroup>();

        foreach (var styledItem in GetImage().Collections.Styles)
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            var item = new StyleGroup
            {
                style = styledItem.Value,
                members = new List<StepRepresentationItem>()
            };

            var roots = item;
            CollectChildren(styledItem.Key, roots.members);
            graph.Add(roots);
            // Dictionary.Add throws if the same styled item appears twice as a key. That cannot
            // happen here because Styles is enumerated as key/value pairs, so keys are distinct.
            result.Add(styledItem.Key, styledItem.Value);
        }

        //iterate over graph sets and update result with root assignment for all children
        foreach (var root in graph)
        {
            foreach (var childItem in root.members)
            {
                GetCancellationToken().ThrowIfCancellationRequested();
                // An item that has its own style entry, or was already claimed by an earlier
                // styled item, keeps that style. Explicit styles win over inherited ones, and
                // among inherited ones the first root in Styles order wins.
                if (!result.ContainsKey(childItem))
                {
                    result.Add(childItem, root.style);
                }
            }
        }

        return result;
    }

    private void InitializeRenderMode()
    {
        var renderArgs = GetOptions2();
        var options = renderArgs?.VectorRasterizationOptions;
        // Only CadRasterizationOptions carry a 3D render mode. Any other or missing options fall
        // back to wireframe.
        if (options != null && options is CadRasterizationOptions)
        {
            renderMode = GetRasterizationOptions().RenderMode3D;
        }
        else
        {
            renderMode = RenderMode3D.Wireframe;
        }

        switch (renderMode)
        {
            case RenderMode3D.Solid:
                // Plain solid mode builds the faces without edges. Wireframe falls to the default
                // branch and gets an empty drawing.
                cpri = CreateSolid(false);
                break;
            case RenderMode3D.SolidWithEdges:
                cpri = CreateSolid(true);
                break;
            default:
                cpri = new DrawingGroup();
                break;
        }
    }

    protected override bool GetPageBounds(int page, out Vector3D2 min, out Vector3D2 max)
    {
        // This must run before any canvas is enumerated, because EnumerateCanvases reads
        // renderMode and the base page draws cpri.
        InitializeRenderMode();
        // Only wireframe computes bounds from the items here. The solid modes use the base bounds
        // of the drawing built in InitializeRenderMode.
        if (renderMode == RenderMode3D.Wireframe)
        {
            var shapeRepresentation = BuildResultGroup(GetSupportedItems(), GetObserverPoint());
            if (shapeRepresentation != null)
            {
                // Min starts at MaxValue and max at MinValue so the first point Recalculate visits
                // replaces both. If nothing is visited, the extremes stay as they are.
                min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                shapeRepresentation.Recalculate(ref min, ref max, new Transform2(), false);
                return true;
            }
        }
        return base.GetPageBounds(page, out min, out max);
    }

    public bool TryGetBounds(int page, out Vector3D2 min, out Vector3D2 max)
    {
        return GetPageBounds(page, out min, out max);
    }

    /// <summary>
    /// Produces 3D image from provided collections.
    /// </summary>
    /// <param name="supported3dItems">It's a collection of supported 3D entities.</param>
    /// <param name="observerPoint">Observer's point (camera point).</param>
    /// <returns>3D image.</returns>
    public VisitableNode2 BuildResultGroup(IEnumerable<ItemEntry> supported3dItems, ObserverPoint observerPoint)
    {
        VisitableNode2 resultModel = null;
        foreach (var supported in supported3dItems)
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            NodeBase5 rep;
            try
            {
                rep = ConvertItem(supported.item, supported.context, observerPoint);

                if (rep == null)
                {
                    continue;
                }

                // The group is created lazily, so null is returned when no item converts. Callers
                // rely on that null to fall back to the base bounds.
                if (resultModel == null)
                {
                    resultModel = new VisitableNode2();
                }

                resultModel.AddChild(rep);
            }
            catch (Exception)
            {
                // A failure on a non-null item drops only that item and the build goes on. A
                // failure with a null item is rethrown. A cancellation raised inside ConvertItem
                // also goes through this path, so it is swallowed when the item is non-null.
                if (supported.item != null)
                {
                    continue;
                }

                throw;
            }
        }

        return resultModel;
    }

    /// <summary>
    /// Builds the solid drawing from the supported items.
    /// </summary>
    /// <returns>The solid drawing.</returns>
    internal DrawingGroup CreateSolid(bool withEdges)
    {
        var solidColorShader = new DrawingGroup();

        if (renderMode == RenderMode3D.Wireframe)
        {
            return solidColorShader;
        }

        // A default observer point is used here, not the one from the options. The solid drawing
        // is therefore built independently of the camera setting.
        var rep = BuildResultGroup(GetSupportedItems(), new ObserverPoint());
        if (rep != null)
        {
            var picker = new PolygonMeshConverter(GetCancellationToken(), withEdges);
            picker.Accept(rep);
            solidColorShader = picker.GetDrawing();
        }

        return solidColorShader;
    }

    /// <summary>
    /// Converts a representation item into its render group.
    /// </summary>
    /// <returns>The render group, or null if the item is not supported.</returns>
    internal NodeBase5 ConvertItem(StepRepresentationItem item, Matrix4 inheritedConstructiveGeometry, ObserverPoint observerPoint)
    {
        if (item == null)
        {
            return null;
        }

        // The first renderer in list order whose types include the item wins. The order of the
        // renderers list decides which one handles an item type listed by several renderers.
        var impl = renderers.Find(im => im.GetSupportedItemTypes().Contains(item.ItemType));
        return impl != null
            ? impl.BuildRenderGroup(item, this, inheritedConstructiveGeometry, observerPoint)
            : null;
    }

    /// <summary>
    /// Gets observer's point (camera point).
    /// </summary>
    private ObserverPoint GetObserverPoint()
    {
        if (GetRasterizationOptions() != null)
        {
            return GetRasterizationOptions().ObserverPoint;
        }

        return new ObserverPoint();
    }

    public override IEnumerable<NodeBase5> EnumerateCanvases(int page)
    {
        // Solid modes yield a single canvas for the page, namely the prebuilt drawing. Wireframe
        // yields one canvas per converted item and builds them lazily.
        if (renderMode != RenderMode3D.Wireframe)
        {
            var temp = base.CreatePage(page)[0];
            yield return temp;
        }
        else
        {
            var observerPoint = GetObserverPoint();
            foreach (var supported in GetSupportedItems())
            {
                GetCancellationToken().ThrowIfCancellationRequested();
                var rep = ConvertItem(supported.item, supported.context, observerPoint);
                if (rep == null)
                {
                    continue;
                }

                yield return rep;
            }
        }
    }

    /// <summary>
    /// Representation struct.
    /// </summary>
    internal struct ItemEntry
    {
        /// <summary>
        /// Styled item.
        /// </summary>
        public StepRepresentationItem item;

        /// <summary>
        /// Constructive geometry.
        /// </summary>
        public Matrix4 context;
    }

    /// <summary>
    /// A style with the items nested under its styled item.
    /// </summary>
    internal struct StyleGroup
    {
        /// <summary>
        /// The style.
        /// </summary>
        public StepStyle style;

        /// <summary>
        /// The nested items.
        /// </summary>
        public List<StepRepresentationItem> members;
    }
}
