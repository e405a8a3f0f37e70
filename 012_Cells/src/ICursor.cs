/// <summary>
/// Cell-range cursor contract over Cell2 values: it gives dimensions, random and sequential access,
/// bounds, slices, sub-ranges, resizing, transposition and conversion from double arrays, and
/// inherits get, set and rebase through DescriptorBase.
/// </summary>
[Keep]
internal interface ICursor : DescriptorBase, ComponentBase
{
    ValueKind4 Context();
    int RowCount();
    int ColumnCount();
    int CellCount();
    /// <summary>
    /// Two access styles: GetValue by row and column, and Evaluate by a single flat index.
    /// </summary>
    Cell2 GetValue(int row, int column);
    Cell2 Evaluate(int index);
    /// <summary>
    /// Reset, MoveNext and Current form the sequential walk, with CurrentRow, CurrentColumn and
    /// CurrentIndex giving its position.
    /// </summary>
    void Reset();
    bool MoveNext();
    bool Contains(int row, int column);
    bool IsValidIndex(int index);
    Cell2 Current();
    int CurrentRow();
    int CurrentColumn();
    int CurrentIndex();
    bool IsSingleCell();
    bool IsRowWise();
    bool IsColumnWise();
    ICursor Column(int index);
    /// <summary>
    /// Slice, Squeeze and ClipRange share a start, end and step signature; variants with a
    /// ValueKind4 also take a kind.
    /// </summary>
    ICursor Slice(int start, int end, int step);
    ICursor SliceWithRange(int start, int end, int step, ValueKind4 kind);
    ICursor GetRow(int index);
    ICursor Squeeze(int start, int end, int step);
    ICursor ClipRange(int start, int end, int step, ValueKind4 kind);
    bool IsFirstResult(Cell2 value);
    Cell2 MinValue();
    Cell2 FirstDefined();
    bool IsFiltered();
    int FirstRow();
    int LastRow();
    int FirstColumn();
    int LastColumn();
    int FirstIndex();
    int LastIndex();
    bool MergeBounds4(EvalContext context, int[] bounds);
    bool MergeBounds2(EvalContext context, int[] bounds);
    bool IsReadOnly();
    bool IsEmpty();
    bool CanWrite();
    void SetWrap(bool wrap);
    bool IsMerged();
    bool IsSparse();
    ICursor Transpose();
    ICursor Slice(EvalContext context);
    ICursor CreateIterator();
    ICursor CreateSequence();
    /// <summary>
    /// SubRange takes first row, first column, last row and last column in that order, not both
    /// rows first.
    /// </summary>
    ICursor SubRange(int firstRow, int firstColumn, int lastRow, int lastColumn);
    ICursor SubRange(int firstRow, int firstColumn, int lastRow, int lastColumn, ValueKind4 kind);
    ICursor Resize(int rows, int columns, bool keep);
    ICursor Resize(int rows, int columns, bool keep, ValueKind4 kind);
    Cell2 ConvertFromArray(double[] values, EvalContext context, CopyOptions options);
    ErrorValue ConvertFromMatrix(double[][] values, EvalContext context, CopyOptions options);
    int CompareTo(EvalContext context, bool strict);
}
