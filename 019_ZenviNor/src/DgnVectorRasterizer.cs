/*
 * Turns the elements of a DGN drawing into boundary elements for rasterization, and finds the
 * drawing's extents for a view. The bounds call checks the view number, stores that view's result
 * in fvvr and resets minPoint and maxPoint. It then walks every top-level element with advancePath
 * true, so the per-point method can widen the extents, and drops the walk's output. The other
 * passes walk the same list with advancePath false and keep the result. fvvx flattens cells, text
 * nodes, compound elements and shared cells by recursion, and hands any other live element to the
 * first converter that lists its type.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;

internal sealed class DgnVectorRasterizer
    : RasterizerBase
{
    /// <summary>
    /// Running extents, reset to double.MaxValue (min) and double.MinValue (max) in each bounds
    /// pass so that the first valid point replaces both.
    /// </summary>
    BoundingBox2D minPoint;
    BoundingBox2D maxPoint;
    internal ConversionContext fvvr;
    /// <summary>
    /// Shared cells whose definitions are being walked right now, innermost on top; each is pushed
    /// before its definition's children are converted and popped after.
    /// </summary>
    internal Stack<ZenviNor.FileFormats.Dgn.DgnElements.DgnSharedCellElement> fvvs = new Stack<ZenviNor.FileFormats.Dgn.DgnElements.DgnSharedCellElement>();

    /// <summary>
    /// Find checks these in order, so if two converters list the same element type the earlier one
    /// wins.
    /// </summary>
    readonly List<IElementConverter> converters = new List<IElementConverter>
    {
        new LineElementConverter(),
        new TextElementConverter(),
        new ComplexElementConverter(),
        new SolidElementConverter(),
        new ShapeElementConverter()
    };

    public DgnVectorRasterizer(Image a, LoadOptions b)
        : base(a, b)
    {
    }

    public override bool __na0bb62539405f765a8e99735()
    {
        return true;
    }

    DgnImage GetDgnImage()
    {
        return (DgnImage)anlz();
    }

    public override List<LayoutItem> __nc1981b5c97f7a2ab5b3f31a9(CadRasterizationOptions a)
    {
        List<LayoutItem> list = new List<LayoutItem>();
        // With no layouts given, one item for view 1 is made. Otherwise each name must parse as an
        // integer from 1 to 9, so "3" gives view 3, while "0", "10" or "A" throw.
        if (a.Layouts == null)
        {
            list.Add(new LayoutItem(1, __na510edc98b6439345cf6be2f(GetDgnImage(), a, 1), StringTable.edrd(-1250799517)));
        }
        else
        {
            for (int i = 0; i < a.Layouts.Length; i++)
            {
                int view;
                if (!int.TryParse(a.Layouts[i], out view) || view < 1 || view > 9)
                {
                    throw new CadException(StringTable.edrd(-1250814632));
                }
                list.Add(new LayoutItem(view, __na510edc98b6439345cf6be2f(GetDgnImage(), a, view), view.ToString()));
            }
        }
        return list;
    }

    public override ZenviNor.SizeF __na510edc98b6439345cf6be2f(Image a, VectorRasterizationOptions b, int c)
    {
        Dictionary<string, ZenviNor.SizeF> layoutPageSizes = b.LayoutPageSizes;
        // Page sizes are keyed by the view number as text, so view 3 looks up "3"; a missing key
        // falls back to the base size.
        if (layoutPageSizes.ContainsKey(c.ToString()))
        {
            return layoutPageSizes[c.ToString()];
        }
        return base.__na510edc98b6439345cf6be2f(a, b, c);
    }

    protected override bool __nca667c4e6cb7d434b8ad5001(int a, out BoundingBox2D b, out BoundingBox2D c)
    {
        if (a < 1 || a > 9)
        {
            throw new ArgumentOutOfRangeException(StringTable.edrd(-1250808907) + a + StringTable.edrd(-1250808935));
        }
        // Views are numbered from 1, so view 1 reads Views[0]. fvvr is set only here, so later
        // passes see the view from the latest bounds call.
        fvvr = GetDgnImage().Views[a - 1].fdds();
        minPoint = new BoundingBox2D(double.MaxValue, double.MaxValue);
        maxPoint = new BoundingBox2D(double.MinValue, double.MinValue);
        // With no elements, the extents keep their MaxValue and MinValue starting values and are
        // returned unchanged.
        if (GetDgnImage().fdbs.Count != 0)
        {
            ConvertElements(GetDgnImage().fdbs, advancePath: true);
        }
        b = minPoint;
        c = maxPoint;
        return true;
    }

    public override IEnumerable<BoundaryElement> __nfa1a03ea7f4ae35ec36a0f6c(int a)
    {
        return EnumerateElements(GetDgnImage().fdbs, advancePath: false);
    }

    protected override ConvertedItemList __n291285e910c23a4a05e70d08(int a)
    {
        return ConvertElements(GetDgnImage().fdbs, advancePath: false);
    }

    IEnumerable<BoundaryElement> EnumerateElements(IEnumerable<DgnDrawableEntityBase> a, bool advancePath)
    {
        foreach (DgnDrawableEntityBase item in a)
        {
            yield return fvvx(item, advancePath);
        }
    }

    ConvertedItemList ConvertElements(IEnumerable<DgnDrawableEntityBase> a, bool advancePath)
    {
        ConvertedItemList itemList = new ConvertedItemList();
        foreach (BoundaryElement item in EnumerateElements(a, advancePath))
        {
            itemList.__n53db8087b84680251e90b3f9(item);
        }
        // When advancePath is true the elements are still walked, for the extents they add, but
        // the list is dropped and null is returned.
        if (!advancePath)
        {
            return itemList;
        }
        return null;
    }

    internal BoundaryElement fvvx(DgnDrawableEntityBase delement, bool advancePath)
    {
        anml().ThrowIfCancellationRequested();
        DgnElementType type = delement.Metadata.Type;
        switch (type)
        {
            case DgnElementType.CellHeader:
                DgnCellHeaderElement dgnCellHeaderElement = (DgnCellHeaderElement)delement;
                return ConvertElements(dgnCellHeaderElement.Childs, advancePath);
            case DgnElementType.TextNode:
                DgnMultiTextElement dgnMultiTextElement = (DgnMultiTextElement)delement;
                List<DgnDrawableEntityBase> list = new List<DgnDrawableEntityBase>();
                foreach (DgnDrawableEntityBase @string in dgnMultiTextElement.Strings)
                {
                    // Cell headers among a text node's strings are left out.
                    if (@string.Metadata.Type != DgnElementType.CellHeader)
                    {
                        list.Add(@string);
                    }
                }
                return ConvertElements(list, advancePath);
            case DgnElementType.ComplexChainHeader:
            case DgnElementType.ComplexShapeHeader:
            case DgnElementType.SolidHeader3D:
                DgnCompoundElement dgnCompoundElement = (DgnCompoundElement)delement;
                return ConvertElements(dgnCompoundElement.Elements, advancePath);
            case DgnElementType.SharedCellElement:
                DgnSharedCellElement sharedCell = (DgnSharedCellElement)delement;
                fvvs.Push(sharedCell);
                // A shared cell with no definition gives null, and the pop still runs.
                ConvertedItemList converted = sharedCell.Definition == null ? null : ConvertElements(sharedCell.Definition.Childs, advancePath);
                fvvs.Pop();
                return converted;
        }
        // Reached only for types not handled above, so a deleted container is still walked while a
        // deleted leaf gives null.
        if (delement.Metadata.IsDeleted)
        {
            return null;
        }
        // An element type that no converter lists gives null.
        IElementConverter converter = converters.Find((IElementConverter n) => n.__nb88372d3f489d39a86b5eb72().Contains(delement.Metadata.Type));
        if (converter != null)
        {
            return converter.__nbc2eb626fbd55090dc751dce(delement, this, advancePath);
        }
        return null;
    }

    public void __nca667c4e6cb7d434b8ad5001(List<BoundingBox2D> a)
    {
        // A value whose anda or andc is NaN is skipped. Example: from the starting extents, (2,5)
        // gives min (2,5) and max (2,5); then (-1,7) gives min (-1,5) and max (2,7).
        BoundingBox2D point = default(BoundingBox2D);
        foreach (BoundingBox2D item in a)
        {
            point = item;
            if (double.IsNaN(point.anda()))
            {
                continue;
            }
            if (!double.IsNaN(point.andc()))
            {
                minPoint.andb(Math.Min(minPoint.anda(), point.anda()));
                minPoint.andd(Math.Min(minPoint.andc(), point.andc()));
                maxPoint.andb(Math.Max(maxPoint.anda(), point.anda()));
                maxPoint.andd(Math.Max(maxPoint.andc(), point.andc()));
            }
        }
    }

    internal override void __nbee2727ebda8caa348aab820(PenOptions a)
    {
        PenHelper.ejmq(a);
    }
}
