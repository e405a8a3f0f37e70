/*
 * Holds an IntList of raw values and a LayoutMode3 kind as an IFlagged item that is compared by
 * value. ToIntArray passes each stored value through UnitConverter.Convert. Clone fills a new
 * IntList from this one and copies the kind, so the clone and the original no longer share a list
 * object. Equals and GetHashCode both use the list and the kind.
 */
using ZenbeMex.XAttr;

internal sealed class LayoutResult : IFlagged
{
    private IntList values;

    private LayoutMode3 kind;

    /// <summary>
    /// Starts with an empty list; the kind stays at its enum default until SetKind is called.
    /// </summary>
    internal LayoutResult()
    {
        this.SetValues(new IntList());
    }

    internal LayoutResult(IntList values)
    {
        this.SetValues(values);
    }

    [DisplayName]
    internal LayoutMode3 Kind()
    {
        return this.kind;
    }

    internal void SetKind(LayoutMode3 value)
    {
        this.kind = value;
    }

    /// <summary>
    /// A null result gives false instead of throwing, and only the Fixed kind gives true.
    /// </summary>
    internal static bool IsKindOne(LayoutResult result)
    {
        return result != null && result.Kind() == LayoutMode3.Fixed;
    }

    /// <summary>
    /// The array is sized from the count read first, and each slot holds the converted value, not
    /// the raw value stored in the list.
    /// </summary>
    internal int[] ToIntArray()
    {
        var array = new int[Values().GetCount()];

        for (var i = 0; i < Values().GetCount(); i++)
        {
            var num = Values()[i];
            array[i] = UnitConverter.Convert(num);
        }

        return array;
    }

    bool IFlagged.IsFixedSize()
    {
        return false;
    }

    IFlagged IFlagged.Clone()
    {
        var copy = new IntList(Values().GetCount());
        copy.AddRange(Values());

        var clone = new LayoutResult(copy);
        clone.SetKind(this.Kind());

        return clone;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (((object) this) == obj)
        {
            return true;
        }

        if (obj.GetType() != typeof(LayoutResult))
        {
            return false;
        }

        var other = (LayoutResult) obj;
        return Values().Equals(other.Values()) && this.Kind() == other.Kind();
    }

    /// <summary>
    /// Starts from the kind's hash and XORs in each element's hash, so element order does not
    /// matter and equal pairs cancel: with the same kind, the lists [5, 5] and [] hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        var value = (int) this.Kind();
        var hash = value.GetHashCode();

        for (var i = 0; i < values.GetCount(); ++i)
        {
            hash ^= values[i].GetHashCode();
        }

        return hash;
    }

    internal IntList Values()
    {
        return values;
    }

    internal void SetValues(IntList value)
    {
        values = value;
    }
}
