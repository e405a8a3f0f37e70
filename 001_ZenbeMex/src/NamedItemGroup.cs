/*
 * Holds a required name, a primary number and an array of numbers. The array is copied on the way
 * in and again on the way out, so callers can't change the stored items.
 */
using System;

internal sealed class NamedItemGroup
{
    private readonly string name;
    private readonly BigNumber primary;
    private readonly BigNumber[] items;
    public NamedItemGroup(string d, BigNumber e, BigNumber[] x)
    {
        Guard2.NotNull(d, StringTable2.Lookup(-2078008692));
        Guard2.NotNull(e, StringTable2.Lookup(-2076887082));
        Guard2.NotNull(x, StringTable2.Lookup(-2078012052));
        name = d;
        primary = e;
        items = new BigNumber[x.Length];
        x.CopyTo(items, 0);
    }
    public string Name()
    {
        return name;
    }
    public BigNumber Primary()
    {
        return primary;
    }
    /// <summary>
    /// Returns a new copy on each call, so changing the result leaves the group unchanged.
    /// </summary>
    public BigNumber[] Items()
    {
        BigNumber[] d = new BigNumber[items.Length];
        Array.Copy(items, d, items.Length);
        return d;
    }
}
