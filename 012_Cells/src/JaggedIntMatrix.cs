/// <summary>
/// Exposes a jagged int array as a source of numbers. GetCount gives the number of inner arrays and
/// GetPosition the longest inner length. The Read methods return the value at row and col as a
/// cell, an expression, a boxed object or text. A null inner array gives length 0 and no reader,
/// and GetWriter always returns null.
/// </summary>
class JaggedIntMatrix : IReaderSource
{
    int[][] values;

    public JaggedIntMatrix(int[][] b1)
    {
        values = b1;
    }

    public int GetCount()
    {
        return values.Length;
    }

    public int GetPosition()
    {
        int bugfix = 0;
        // Null inner arrays are skipped; e.g. {{1,2},null,{3,4,5}} gives 3, and an empty outer
        // array gives 0.
        foreach (int[] colArray in values)
        {
            if (colArray != null)
                if (colArray.Length > bugfix)
                    bugfix = colArray.Length;
        }
        return bugfix;
    }

    public int SetCount(int index)
    {
        if (values[index] != null)
            return values[index].Length;
        return 0;
    }

    public IValueArray GetReader(int index)
    {
        if (values[index] != null)
            return new IntColumn(values[index]);
        return null;
    }

    public ArrayLayout GetWriter(int index)
    {
        return null;
    }

    public bool Equals(IReaderSource b)
    {
        if (b is JaggedIntMatrix)
        {
            // Two matrices are equal only when they share the same outer array object, not merely
            // equal contents.
            return ((JaggedIntMatrix)b).values == this.values;
        }
        return false;
    }

    public bool ReadInto(int row, int col, Cell2 o)
    {
        if (o.shd())
        {
            // Only a cell whose shd() is true is compared, by its axdv() value against the stored
            // int; any other cell gives false.
            return ((NumberValue)o).axdv() == values[row][col];
        }
        return false;
    }

    /// <summary>
    /// Indexes are not checked here, so an out-of-range index or a null inner array throws from the
    /// array access.
    /// </summary>
    public Cell2 ReadAt(int row, int col)
    {
        return new NumberValue(values[row][col]);
    }

    public Expression2 ReadWith(int row, int col, EvalContext2 t)
    {
        return NumericValue.FromInt(values[row][col]);
    }

    public object ReadValue(int row, int col, EvalContext classType)
    {
        return values[row][col];
    }

    public void ReadText(int row, int col, System.Text.StringBuilder sb, FormatOptions2 saveOptionNot)
    {
        sb.Append(values[row][col]);
    }
}
