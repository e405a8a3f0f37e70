/// <summary>
/// Typed view over GridBase entries: each entry read with bsgg(cp, i) is cast to a pair of
/// LayoutMetricsProvider arrays, index 0 serving as the primary cells and index 1 as the secondary
/// ones, and GetValueAt returns the border width of the first primary cell. ToString visits every
/// crne by crnf position and lists both arrays per entry, a null cell adding only its separator.
/// </summary>
internal sealed class CellGrid : GridBase
{
    public CellGrid(int offset, int platform, byte encoding)
        : base(offset, platform, encoding)
    {
    }

    public int GetValueAt(int cp, int i)
    {
        var cells = (LayoutMetricsProvider[][])this.bsgg(cp, i);
        return cells[0][0].GetBorderWidth();
    }

    public LayoutMetricsProvider[] GetPrimaryCells(int cp, int i)
    {
        var cells = (LayoutMetricsProvider[][])this.bsgg(cp, i);
        return cells[0];
    }

    public LayoutMetricsProvider[] GetSecondaryCells(int cp, int i)
    {
        var cells = (LayoutMetricsProvider[][])this.bsgg(cp, i);
        return cells[1];
    }

    public override string ToString()
    {
        string s = string.Empty;

        s += StringTable2.Lookup(-2076535844) + this.crne.ToString() + StringTable2.Lookup(-2076535858) + this.crnf.ToString() + StringTable2.Lookup(-2076535816);

        for (int j = 0; j < this.crne; j++)
        {
            for (int k = 0; k < this.crnf; ++k)
            {
                var cells = (LayoutMetricsProvider[][])this.bsgg(j, k);
                s += StringTable2.Lookup(-2076535817) + j.ToString() + StringTable2.Lookup(-2076535827) + k.ToString() + StringTable2.Lookup(-2076507139);

                s += StringTable2.Lookup(-2076536293);
                for (int i = 0; i < cells[0].Length; i++)
                {
                    s += StringTable2.Lookup(-2076895500) + cells[0][i]?.ToString();
                }
                s += StringTable2.Lookup(-2076536303);

                for (int i = 0; i < cells[1].Length; i++)
                {
                    s += StringTable2.Lookup(-2076895500) + cells[1][i]?.ToString();
                }
                s += StringTable2.Lookup(-2076895631);
            }
        }

        return s;
    }


    public bool IsCellPairValid(int cp, int i)
    {
        var primary = GetPrimaryCells(cp, i);
        var secondary = GetSecondaryCells(cp, i);

        // Stops at the first index, scanning from the end, where either cell is not merged; an
        // empty primary array gives true, and the secondary array must be at least as long as the
        // primary one.
        for (int j = primary.Length - 1; j >= 0; j--)
        {
            if (!(primary[j].IsMerged() && secondary[j].IsMerged()))
                return false;
        }

        return true;
    }
}
