/*
 * Wraps a graphics context and picks an index map for its current position. The map is either the
 * base map as given or the base map shifted by one or two places. Prepare and Apply forward to the
 * inner context first and then read the inherited current index. Prepare decides the shift from
 * the tab format together with the cell grid, while Apply takes the format's shift as it is.
 * GetStart reads the chosen map, so Prepare or Apply has to run before it.
 */
#pragma warning disable 1591

using System;

internal abstract class MappedSurface : SurfaceBase, IRangeCalculator, IIndexedExtended, IIndexed
{
    private static readonly string[][] sNames;


    protected internal IGraphicsContext Inner;


    /// <summary>
    /// Assigned only in Prepare and Apply; until one of them runs it stays null.
    /// </summary>
    protected internal int[] Map;


    protected internal int[] BaseMap;


    private ListFormatBase mFormat;


    private CellGrid mGrid;


    public abstract PixelFormatBase GetStartWithBounds(int index, int first, int last, RangeInfo range, PixelFormatBase format);


    public abstract int GetEnd(int index);


    public abstract PixelFormatBase GetEndWithBounds(int index, int first, int last, RangeInfo range, PixelFormatBase format);


    public MappedSurface(IGraphicsContext inner, int[] baseMap, FormatSet2 formats) : base(inner)
    {
        // The base map needs one entry per item of the inner context.
        if (baseMap.Length != ((IIndexed)inner).GetCount())
            throw new ArgumentException();

        Inner = inner;
        BaseMap = baseMap;
        mFormat = formats.Tabs;
        mGrid = formats.Cells;
    }


    public virtual int GetFirst()
    {
        return Inner.GetFirst();
    }


    public virtual int GetLast()
    {
        return Inner.GetLast();
    }


    public static string[][] GetNames()
    {
        return sNames;
    }


    public virtual int GetStart(int index)
    {
        return Map[index];
    }


    public override RangeInfo GetValue(int row, int column)
    {
        return ((IIndexedExtended)Inner).GetValue(row, column);
    }


    public override void Prepare(int row, int column)
    {
        ((IIndexed)Inner).Prepare(row, column);
        // The inner Prepare has to run first, because the current index read here depends on it.
        Current = GetCurrentIndex();

        MapShift shift;
        if (mFormat.GetShift(Current) == MapShift.None)
        {
            shift = MapShift.None;
        }
        else
        {
            // At most the first three cell pairs are checked. With an inner count of 2, validCount
            // can never reach 3, so only the shift by two or the exception is possible.
            int count = ((IIndexed)Inner).GetCount() > 3 ? 3 : ((IIndexed)Inner).GetCount();
            int validCount = 0;
            for (int i = 0; i < count; i++)
                validCount += mGrid.IsCellPairValid(Current, i) ? 1 : 0;

            // Partial validity is rejected. For example, 2 valid pairs out of 3 throws.
            if (validCount == 3)
                shift = MapShift.ByOne;
            else if (validCount == 0)
                shift = MapShift.ByTwo;
            else
                throw new ArgumentException(StringTable2.Lookup(-2076513966) + Current.ToString());
        }

        switch (shift)
        {
            case MapShift.None:
                // Map refers to the same array as BaseMap here, not a copy.
                Map = BaseMap;
                return;
            case MapShift.ByOne:
                Map = ArrayUtil.Shift(BaseMap, 1, null);
                return;
            case MapShift.ByTwo:
                Map = ArrayUtil.Shift(BaseMap, 2, null);
                return;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076513280) + Current.ToString());
        }
    }


    public override void Apply()
    {
        ((IIndexed)Inner).Apply();
        Current = GetCurrentIndex();

        // Unlike Prepare, the grid is not consulted, and any shift the format reports is applied
        // as given.
        switch (mFormat.GetShift(Current))
        {
            case MapShift.None:
                Map = BaseMap;
                return;
            case MapShift.ByOne:
                Map = ArrayUtil.Shift(BaseMap, 1, null);
                return;
            case MapShift.ByTwo:
                Map = ArrayUtil.Shift(BaseMap, 2, null);
                return;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076513280) + Current.ToString());
        }
    }
}
