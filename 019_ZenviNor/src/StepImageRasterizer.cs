/*
 * Turns the item tree of an StpImage into drawing groups and measures its extent with the same
 * walk. BuildGroup visits the top-level items. BuildElement gives each item to the first handler
 * that lists its type; otherwise it recurses into the children and groups their non-null results.
 * The override UpdateBounds resets the shared minPoint/maxPoint, runs the walk in bounds-only mode
 * and returns those fields. The public UpdateBounds(list) widens them. GetLayouts renders whole
 * pages through CadPageRenderer.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;

internal sealed class StepImageRasterizer : CgmLoaderBase
{
    /// <summary>
    /// Searched in list order. The constructor adds only a DefaultItemHandler.
    /// </summary>
    private List<ItemHandler> handlers;
    /// <summary>
    /// Running extent shared by both UpdateBounds methods. It is meaningful only after the override
    /// has reset it.
    /// </summary>
    private BoundingPoint minPoint;
    private BoundingPoint maxPoint;

    public StepImageRasterizer(StpImage image, LoadOptions2 options) : base(image, options)
    {
        handlers = new List<ItemHandler> { new DefaultItemHandler() };
    }

    private StpImage GetImage()
    {
        StpImage image = (StpImage)LoadedImage;
        return image;
    }

    /// <summary>
    /// With no layout names, page 1 is rendered once under a fixed name. Otherwise each name must
    /// parse as an integer from 1 to 9, or a CadException is thrown. Results follow the given
    /// order, and a repeated name renders that page again.
    /// </summary>
    public override List<LayoutResult> GetLayouts(CadRasterizationOptions options)
    {
        CadPageRenderer renderer = new CadPageRenderer();
        List<LayoutResult> results = new List<LayoutResult>();
        if (options.Layouts == null)
        {
            results.Add(new LayoutResult(1, renderer.RenderPage(GetImage(), options, 1), StringTable.GetString(-934196555)));
        }
        else
        {
            for (int i = 0; i < options.Layouts.Length; i++)
            {
                int pageNumber;
                if (!int.TryParse(options.Layouts[i], out pageNumber) || pageNumber < 1 || pageNumber > 9)
                {
                    throw new CadException(StringTable.GetString(-934212275));
                }
                results.Add(new LayoutResult(pageNumber, renderer.RenderPage(GetImage(), options, pageNumber), pageNumber.ToString()));
            }
        }
        return results;
    }

    protected override DrawingGroup BuildDrawing(int page)
    {
        DrawingGroup group = BuildGroup(GetImage().GetTopLevelItems(), false);
        return group;
    }

    public void UpdateBounds(List<BoundingPoint> points)
    {
        foreach (BoundingPoint point in points)
        {
            // A point with either coordinate NaN is skipped entirely. Min and Max would otherwise
            // handle NaN in ways that corrupt the extent.
            if (double.IsNaN(point.GetX()) || double.IsNaN(point.GetY()))
            {
                continue;
            }
            minPoint.SetX(Math.Min(minPoint.GetX(), point.GetX()));
            minPoint.SetY(Math.Min(minPoint.GetY(), point.GetY()));
            maxPoint.SetX(Math.Max(maxPoint.GetX(), point.GetX()));
            maxPoint.SetY(Math.Max(maxPoint.GetY(), point.GetY()));
        }
    }

    protected override bool UpdateBounds(int page, out BoundingPoint min, out BoundingPoint max)
    {
        // The starting extremes let the first real point replace both. With no points, min stays
        // at MaxValue and max at MinValue, yet true is still returned.
        minPoint = new BoundingPoint(double.MaxValue, double.MaxValue);
        maxPoint = new BoundingPoint(double.MinValue, double.MinValue);
        if (GetImage().GetTopLevelItems().Count > 0)
        {
            BuildGroup(GetImage().GetTopLevelItems(), true);
        }
        min = minPoint;
        max = maxPoint;
        return true;
    }

    public DrawingGroup BuildGroup(IEnumerable<StepRepresentationItem> items, bool boundsOnly)
    {
        DrawingGroup group = new DrawingGroup();
        foreach (StepRepresentationItem item in items)
        {
            // Cancellation is checked before each top-level item, not inside the recursion.
            GetCancellationToken().ThrowIfCancellationRequested();
            group.AddElement(BuildElement(item, boundsOnly));
        }
        // In bounds-only mode elements are still built and added, but the group is discarded and
        // null is returned.
        return boundsOnly ? null : group;
    }

    internal DrawingElement BuildElement(StepRepresentationItem item, bool boundsOnly)
    {
        if (item == null)
        {
            return null;
        }
        ItemHandler handler = handlers.Find(h => h.GetSupportedItemTypes().Contains(item.ItemType));
        if (handler != null)
        {
            return handler.Process(item, this, boundsOnly);
        }
        // The group is created lazily. An unhandled item whose children yield no elements,
        // including a leaf, therefore returns null rather than an empty group.
        ItemGroup group = null;
        foreach (StepRepresentationItem child in item.GetChildItems())
        {
            DrawingElement element = BuildElement(child, boundsOnly);
            if (element != null)
            {
                if (group == null)
                {
                    group = new ItemGroup();
                }
                group.AddElement(element);
            }
        }
        return group;
    }
}
