/*
 * Rounds the first argument to a digit count taken from the second, keeps an ordered list of Deb
 * items that can be copied by calling each item's j(), and declares an attribute with no members.
 * RoundFunction reads both arguments as doubles and passes the originals, the rounded result and
 * the final digit count to Nda.k.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class RoundFunction : pda
{
    public RoundFunction()
    {
    }

    protected override uda pda1RIc(Gda a)
    {
        int digits;
        double value = a[0].uda1RIe();
        double result;
        double digitsArgument = a[1].uda1RIe();
        // Flooring makes 2.9 mean 2 digits and -1.5 mean -2; a negative count rounds left of the
        // point, so 1234.5 with -2 gives factor 100, 12.345 rounds to 12, result 1200, digits
        // reported as 0.
        digits = (int)System.Math.Floor(digitsArgument);
        if (digits < 0)
        {
            double factor = System.Math.Pow(10.0, -digits);
            digits = 0;
            result = System.Math.Round(value / factor) * factor;
        }
        else
        {
            // Math.Round rejects more than 15 digits, so larger counts return the value unchanged;
            // both branches round midpoints to even.
            result = digits > 15 ? value : System.Math.Round(value, digits);
        }
        return Nda.k(a[0], a[1], result, digits);
    }

    protected override int pda1RIf()
    {
        return 2;
    }

    protected override int pda1RIg()
    {
        return 2;
    }

    protected override bool pda1RIi(Ida a)
    {
        return a == Ida.bea;
    }
}

internal sealed class ItemCollection : IEnumerable<Deb>, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<Deb> items = new List<Deb>();

    public ItemCollection()
    {
    }

    internal void Add(Deb item)
    {
        this.items.Add(item);
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Deb this[int index]
    {
        get
        {
            return this.items[index];
        }
    }

    public IEnumerator<Deb> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    internal void RemoveAt(int index)
    {
        this.items.RemoveAt(index);
    }

    internal void Clear()
    {
        this.items.Clear();
    }

    internal int Count()
    {
        return this.items.Count;
    }

    /// <summary>
    /// The copy holds whatever each item's j() returns, in the same order.
    /// </summary>
    internal ItemCollection Clone()
    {
        ItemCollection copy = new ItemCollection();
        foreach (Deb item in this)
        {
            copy.Add(item.j());
        }
        return copy;
    }
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class MarkerAttribute : Attribute
{
    public MarkerAttribute()
    {
    }
}
