/// <summary>
/// Reads cell data from the base grid, where lCDiFU yields an object that is cast here to two LCl
/// arrays per cell: index 0 holds the first entries and index 1 the second. The accessors return
/// those arrays, AllEntriesSet checks them pairwise, and ToString walks every cell.
/// </summary>
internal sealed class CellEntryGrid : lCD
{
    public CellEntryGrid(int d, int v, byte c)
        : base(d, v, c)
    {
    }

    public int GetFirstEntryValue(int row, int column)
    {
        // Requires the cell's first array to be non-empty.
        return ((LCl[][])lCDiFU(row, column))[0][0].BCliFu();
    }

    public LCl[] GetFirstEntries(int row, int column)
    {
        return ((LCl[][])lCDiFU(row, column))[0];
    }

    public LCl[] GetSecondEntries(int row, int column)
    {
        return ((LCl[][])lCDiFU(row, column))[1];
    }

    public override string ToString()
    {
        string text = string.Empty;
        text = text + YFP.O(-746269300) + v.ToString() + YFP.O(-746269326) + c.ToString() + YFP.O(-746269344);
        for (int i = 0; i < v; i++)
        {
            for (int j = 0; j < c; j++)
            {
                LCl[][] array = (LCl[][])lCDiFU(i, j);
                text = text + YFP.O(-746269335) + i.ToString() + YFP.O(-746269357) + j.ToString() + YFP.O(-746232477);
                text += YFP.O(-746269371);
                for (int k = 0; k < array[0].Length; k++)
                {
                    // The ?. lets a null entry append nothing instead of throwing.
                    text = text + YFP.O(-745843992) + array[0][k]?.ToString();
                }

                text += YFP.O(-746269361);
                for (int l = 0; l < array[1].Length; l++)
                {
                    text = text + YFP.O(-745843992) + array[1][l]?.ToString();
                }

                text += YFP.O(-745845405);
            }
        }

        return text;
    }

    public bool AllEntriesSet(int row, int column)
    {
        LCl[] array = GetFirstEntries(row, column);
        LCl[] array2 = GetSecondEntries(row, column);
        // Entries are paired by index, so the second array must be at least as long as the first;
        // an empty first array yields true.
        for (int num = array.Length - 1; num >= 0; num--)
        {
            if (!array[num].BCliFg() || !array2[num].BCliFg())
            {
                return false;
            }
        }

        return true;
    }
}
