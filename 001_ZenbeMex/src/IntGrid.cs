using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Integer cells stored by rows; each row starts at a multiple of ahqn, which may exceed the width
/// ahqk.
/// </summary>
internal sealed class IntGrid : DataVector
{
    public int[] Cells;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntGrid"/> class.
    /// </summary>
    public IntGrid()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntGrid"/> class.
    /// </summary>
    public IntGrid(int x, int y, int width, int height)
    {
        this.ahqi = x;
        this.ahqj = y;
        this.ahqk = width;
        this.ahql = height;
        this.ahqm = 0;
        this.ahqn = width;
        // Rows are packed with stride equal to width, so a 4 by 3 grid has 12 cells.
        this.Cells = new int[width * height];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntGrid"/> class.
    /// </summary>
    public IntGrid(IntGrid source)
    {
        ahqi = source.ahqi;
        ahqj = source.ahqj;
        ahqk = source.ahqk;
        ahql = source.ahql;
        ahqm = 0;
        ahqn = ahqk;

        // Rows are read with the source stride and written packed: with source ahqk 3 and ahqn 5,
        // row 2 starts at source index 10 and target index 6.
        Cells = new int[ahqk * ahql];
        for (int i = 0; i < ahql; i++)
            Array.Copy(source.Cells, i * source.ahqn, Cells, i * ahqn, ahqk);
    }

    [SpecialName]
    public override int ElementKind()
    {
        return 3;
    }

    [SpecialName]
    public override object CellData()
    {
        return Cells;
    }

    [SpecialName]
    public override void ElementKind(object value)
    {
        // A value that is not an int array throws InvalidCastException.
        Cells = (int[])value;
    }

    public int[] CellArray()
    {
        // Returns the live array, so writes through it change the grid.
        return Cells;
    }

    public void CellArray(int[] value)
    {
        Cells = value;
    }

    public override string ToString()
    {
        string text = base.ToString();
        // The cell count is appended only when an array is set.
        if (Cells != null)
            text = text + StringTable.cgza(1247532500) + Cells.Length + StringTable.cgza(1247532487);
        return text;
    }
}
