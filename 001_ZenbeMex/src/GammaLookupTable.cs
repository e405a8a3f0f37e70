/*
 * Fills size entries with a power curve: entry i is i/(size-1) raised to the gamma obtained by
 * passing index 0 of the source table through IndexTable.FromFixed8. For size 3 and gamma 2, the
 * values are 0, 0.25 and 1.
 */
using System;

internal sealed class GammaLookupTable : RasterBuffer
{
    internal double gamma = -1.0;

    public GammaLookupTable(IndexTable table, int size) : base(table, size)
    {
        this.gamma = IndexTable.FromFixed8(table.GetIndex(0));
        for (int i = 0; i < size; i++)
        {
            this.Values[i] = (float)Math.Pow((double)i / (double)(size - 1), this.gamma);
        }
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable2.Lookup(-2076476422));
        builder.Append(StringTable2.Lookup(-2076476447) + this.gamma.ToString());
        builder.Append(StringTable2.Lookup(-2076477213) + this.Values.Length.ToString());
        return builder.Append(']').ToString();
    }
}
