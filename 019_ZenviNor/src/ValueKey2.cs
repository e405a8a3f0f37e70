/// <summary>
/// A value object holding a GridBox header, two unsigned offsets, an index array and a point array,
/// each with its own getter and setter. Two instances are equal when they have the same runtime
/// type, pass the base IsSameAs check and match on every field. The arrays are compared through
/// TextLayout2.ArraysEqual. GetHashCode combines the same fields.
/// </summary>
internal sealed class ValueKey2 : StyleBase2
{
    private GridBox header;

    private uint offsetX;

    private uint offsetY;

    /// <summary>
    /// The setters store the caller's array reference. Changing that array later changes what
    /// Equals and GetHashCode see, for example while the object is a dictionary key.
    /// </summary>
    private uint[] indices;

    private IntegerPoint[] entries;

    internal GridBox GetHeader()
    {
        return (header);
    }

    internal void SetHeader(GridBox a)
    {
        ((this) . header)=a;
    }

    internal uint GetOffsetX()
    {
        return (offsetX);
    }

    internal void SetOffsetX(uint a)
    {
        ((this) . offsetX)=a;
    }

    internal uint GetOffsetY()
    {
        return (offsetY);
    }

    internal void SetOffsetY(uint a)
    {
        ((this) . offsetY)=a;
    }

    internal uint[] GetIndices()
    {
        return (indices);
    }

    internal void SetIndices(uint[] a)
    {
        ((this) . indices)=a;
    }

    internal IntegerPoint[] GetEntries()
    {
        return (entries);
    }

    internal void SetEntries(IntegerPoint[] a)
    {
        ((this) . entries)=a;
    }

    /// <summary>
    /// Checks the cheaper fields first, and entries are compared only when everything else matches.
    /// object.Equals treats two null headers as equal.
    /// </summary>
    protected bool IsEqualTo(ValueKey2 other)
    {
        if (IsSameAs(other) && object.Equals(((this) . header), other.header) && ((this) . offsetX) == other.offsetX && ((this) . offsetY) == other.offsetY && TextLayout2.ArraysEqual<uint>(((this) . indices), other.indices))
        {
            return (TextLayout2.ArraysEqual<IntegerPoint>(((this) . entries), other.entries));
        }

        return (false);
    }

    public override bool Equals(object obj)
    {
        // The null test comes first, because obj.GetType() below would throw on null.
        if (((object) obj) == ((object)null))
        {
            return (false);
        }

        if (((object)(this)) == obj)
        {
            return (true);
        }

        // Requires the exact same runtime type, so an object of any other type is never equal,
        // even if its fields match.
        if (obj.GetType() != GetType())
        {
            return (false);
        }

        return (IsEqualTo((ValueKey2)obj));
    }

    /// <summary>
    /// The hash mixes with 397; the arrays contribute hash codes built from their elements, so equal
    /// contents in separate arrays hash alike, as Equals matches them.
    /// </summary>
    public override int GetHashCode()
    {
        // uint offsets above int.MaxValue wrap when cast to int; for example, 4294967295 becomes
        // -1. The multiplications likewise wrap in the default unchecked context instead of
        // throwing.
        int hash = base.GetHashCode() * 397;
        // A null header adds 0, consistent with Equals treating two null headers as equal.
        hash ^= ((this) . header) != null ? ((this) . header) . GetHashCode() : 0;
        hash = (hash * 397) ^ (int)((this) . offsetX);
        hash = (hash * 397) ^ (int)((this) . offsetY);
        hash = (hash * 397) ^ ArrayHelper.GetArrayHashCode((this) . indices);
        hash = (hash * 397) ^ ArrayHelper.GetArrayHashCode((this) . entries);
        return (hash);
    }
}
