/*
 * Walks the DGN elements in the source image's fuih list, either to measure a 2D bounding box or
 * to build a tree of renderable nodes. GetPageBounds first takes the chosen layout's view matrix
 * and resets the bounds. It then runs the walk in split mode, passing this provider to each
 * converter, and ExpandBounds folds the reported points into the box. CreatePage and
 * EnumerateCanvases run the same walk without split mode and keep the nodes. Composite elements
 * recurse into their children, and any other element goes to the first converter that lists its
 * type.
 */
using ZenviNor;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;

internal sealed class DgnBoundsProvider : CadPageRenderer
{
    private Vector3D2 boundsMin;
    private Vector3D2 boundsMax;
    internal Matrix4 viewMatrix;
    /// <summary>
    /// Shared cells whose definitions are being walked, innermost on top; ProcessElement pushes one
    /// before recursing into its definition and pops it after.
    /// </summary>
    internal readonly Stack<DgnSharedCellElement> sharedCellStack = new Stack<DgnSharedCellElement>();

    /// <summary>
    /// Searched in this order with List.Find, so only the first converter listing a type is used; a
    /// type that no converter lists yields a null node.
    /// </summary>
    private readonly List<DgnElementConverter> converters = new List<DgnElementConverter>
    {
        new ArcElementConverter(),
        new DgnCurveConverter(),
        new ConeElementHandler(),
        new LineElementConverter(),
        new DgnTextConverter()
    };

    public DgnBoundsProvider(Image image, FillMode options) : base(image, options)
    {
    }

    public override bool IsEmpty()
    {
        return true;
    }

    private DgnImage GetDgnImage()
    {
        return (DgnImage)this.GetSourceImage();
    }

    public override ValueTuple<SizeF, Margins, float> GetPageSizeAndMargins(Image image, ImageOptionsBase loadOptions, IImageExporter cadPage, int pageNumber)
    {
        var rasterizationOptions = loadOptions.VectorRasterizationOptions as CadRasterizationOptions;
        // Layout sizes are keyed by the page number as a decimal string, so page 2 looks up "2". A
        // hit returns that size with null margins and a scale of 1; otherwise the base class
        // computes it.
        if (rasterizationOptions.LayoutPageSizes.ContainsKey(pageNumber.ToString()))
        {
            return new ValueTuple<SizeF, Margins, float>(rasterizationOptions.LayoutPageSizes[pageNumber.ToString()], null, 1f);
        }
        return base.GetPageSizeAndMargins(image, loadOptions, cadPage, pageNumber);
    }

    protected override bool GetPageBounds(int layoutIndex, out Vector3D2 minPoint, out Vector3D2 maxPoint)
    {
        this.viewMatrix = this.GetDgnImage().Views[layoutIndex].fukh();
        // Min starts at double.MaxValue and max at double.MinValue, so the first reported point
        // replaces both. If no point is reported, this inverted pair is returned unchanged and the
        // method still returns true.
        this.boundsMin = new Vector3D2(double.MaxValue, double.MaxValue);
        this.boundsMax = new Vector3D2(double.MinValue, double.MinValue);
        if (this.GetDgnImage().fuih.Count > 0)
        {
            // Split mode makes BuildContainer return null, so this call runs only for what the
            // converters report; its foreach is what forces the lazy walk.
            this.BuildContainer(this.GetDgnImage().fuih, true);
        }
        minPoint = this.boundsMin;
        maxPoint = this.boundsMax;
        return true;
    }

    public override IEnumerable<NodeBase5> EnumerateCanvases(int layoutIndex)
    {
        // The walk is lazy: an element is processed only when the caller reaches it, and unmatched
        // or deleted elements appear as null entries.
        return this.EnumerateElements(this.GetDgnImage().fuih, false);
    }

    protected override VisitableNode2 CreatePage(int i)
    {
        return this.BuildContainer(this.GetDgnImage().fuih, false);
    }

    private IEnumerable<NodeBase5> EnumerateElements(IEnumerable<DgnDrawableEntityBase> elements, bool splitMode)
    {
        foreach (DgnDrawableEntityBase entityBase in elements)
        {
            yield return this.ProcessElement(entityBase, splitMode);
        }
    }

    private VisitableNode2 BuildContainer(IEnumerable<DgnDrawableEntityBase> elements, bool splitMode)
    {
        var container = new VisitableNode2();
        foreach (NodeBase5 child in this.EnumerateElements(elements, splitMode))
        {
            container.AddChild(child);
        }
        // Children are built and added in both modes, but split mode throws the container away, so
        // every composite element at any depth also yields null.
        return splitMode ? null : container;
    }

    internal NodeBase5 ProcessElement(DgnDrawableEntityBase element, bool splitMode)
    {
        // Checked once per element at every nesting depth, so a cancellation stops the walk with
        // OperationCanceledException between elements.
        this.GetCancellationToken().ThrowIfCancellationRequested();
        switch (element.Metadata.Type)
        {
            case DgnElementType.CellHeader:
                {
                    var cellHeader = (DgnCellHeaderElement)element;
                    return this.BuildContainer(cellHeader.Childs, splitMode);
                }
            case DgnElementType.TextNode:
                {
                    var multiText = (DgnMultiTextElement)element;
                    var list = new List<DgnDrawableEntityBase>();
                    foreach (DgnDrawableEntityBase item in multiText.Strings)
                    {
                        // Cell headers among a text node's strings are skipped; only the remaining
                        // strings are walked.
                        if (item.Metadata.Type != DgnElementType.CellHeader)
                        {
                            list.Add(item);
                        }
                    }
                    return this.BuildContainer(list, splitMode);
                }
            case DgnElementType.ComplexChainHeader:
            case DgnElementType.ComplexShapeHeader:
            case DgnElementType.SolidHeader3D:
                {
                    var compound = (DgnCompoundElement)element;
                    return this.BuildContainer(compound.Elements, splitMode);
                }
            case DgnElementType.SharedCellElement:
                {
                    var sharedCell = (DgnSharedCellElement)element;
                    this.sharedCellStack.Push(sharedCell);
                    // A shared cell without a definition yields null. Otherwise its definition's
                    // children are converted while the cell is on top of the stack.
                    VisitableNode2 result = (sharedCell.Definition == null) ? null : this.BuildContainer(sharedCell.Definition.Childs, splitMode);
                    this.sharedCellStack.Pop();
                    return result;
                }
            default:
                {
                    // Only elements reaching this default branch are checked for the deleted flag;
                    // a deleted one returns null before any converter is looked up.
                    if (element.Metadata.IsDeleted)
                    {
                        return null;
                    }
                    DgnElementConverter constructor = this.converters.Find((DgnElementConverter converter) => converter.SupportedTypes().Contains(element.Metadata.Type));
                    if (constructor != null)
                    {
                        return constructor.CreateElementGraphic(element, this, splitMode);
                    }
                    return null;
                }
        }
    }

    /// <summary>
    /// Folds points into the running box, one axis at a time, and skips any point with a NaN X or
    /// Y. For example, from the reset sentinels, points (1,5) and (3,2) give min (1,2) and max
    /// (3,5).
    /// </summary>
    public void ExpandBounds(List<Vector3D2> points)
    {
        foreach (Vector3D2 point in points)
        {
            if (double.IsNaN(point.GetX()) || double.IsNaN(point.GetY()))
            {
                continue;
            }
            this.boundsMin.SetX(Math.Min(this.boundsMin.GetX(), point.GetX()));
            this.boundsMin.SetY(Math.Min(this.boundsMin.GetY(), point.GetY()));
            this.boundsMax.SetX(Math.Max(this.boundsMax.GetX(), point.GetX()));
            this.boundsMax.SetY(Math.Max(this.boundsMax.GetY(), point.GetY()));
        }
    }

    internal override void SetPenOptions(PenOptions penOptions)
    {
        DashPatternHelper.SetPenOptions(penOptions);
    }
}
