/// <summary>
/// Layout metrics for an indexed set of items: total, content and outer sizes, four insets and a
/// gap, tile counts per column and per row, per-item sizes (some over a span) and offsets, offset
/// validation, clearing, and zero-size and unit-size layout transforms.
/// </summary>
internal interface IIndexCollection
{
    int TotalWidth();

    int TotalHeight();

    int ContentWidth();

    int ContentHeight();

    int OuterWidth();

    int OuterHeight();

    int ItemCount();

    int LeftInset();

    int TopInset();

    int RightInset();

    int BottomInset();

    int Gap();

    int ColumnTileCount(int column);

    int RowTileCount(int row);

    int ItemTotalWidth(int index, int span);

    int ItemTotalHeight(int index, int span);

    int ItemContentWidth(int index);

    int ItemContentHeight(int index);

    int ItemOuterWidth(int index);

    void ValidateOffset(int index, int offset);

    void Clear();

    Layout2 ZeroSize(Layout2 layout);

    int ItemLeftOffset(int index);

    int ItemTopOffset(int index);

    Layout2 UnitSize(Layout2 layout);

    int ItemSpan();
}
