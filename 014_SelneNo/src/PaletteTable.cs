/*
 * Binary record exposing a count and color tables; GetColors returns the list as a new array.
 */
using System.Collections.Generic;

internal sealed class PaletteTable : BinaryRecord
{
    private int gradCount;
    private List<IndexTable3> colorGrad = [];

    internal PaletteTable(long startPos, long endPos)
        : base(startPos, endPos)
    {
    }

    public int GetCount() => this.gradCount;

    public IndexTable3[] GetColors() => this.colorGrad.ToArray();
}
