/*
 * Wraps a non-empty array of xob elements as a key value of kind ColorantTable with an optional
 * ChunkTag. Equality and hashing take in both the base key and the element sequence.
 */
using System;
using System.Linq;

internal sealed class ElementArrayValue
    : KeyBase, IEquatable<ElementArrayValue>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly xob[] items;

    public ElementArrayValue(xob[] elements) : this(elements, default(ChunkTag))
    {
    }

    public ElementArrayValue(xob[] elements, ChunkTag tag)
      : base(KeyKind.ColorantTable, tag)
    {
        ArgumentChecks2.eprv(elements, StringTable2.Lookup(-2077861241));
        // The element count is passed to ArgumentChecks2.epsb with the bounds 1 and 15 before the
        // array is kept.
        ArgumentChecks2.epsb(elements.Length, 1, 15, StringTable2.Lookup(-2077861241));

        // The array is stored without copying, and GetElements hands back this same instance. A
        // caller that changes it also changes this value's equality and hash code.
        items = elements;
    }

    public xob[] GetElements()
    {
        return this.items;
    }

    public override bool Equals(KeyBase other)
    {
        return other is ElementArrayValue && Equals((ElementArrayValue)other);
    }

    public bool Equals(ElementArrayValue other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        // After the base comparison, elements are compared one by one in order, so the same
        // elements in another order are unequal.
        return base.Equals(other) && Enumerable.SequenceEqual(GetElements(), other.GetElements());
    }

    public override bool Equals(object other)
    {
        return other is ElementArrayValue && Equals((ElementArrayValue)other);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.dwlw(GetKey(), GetElements());
    }
}
