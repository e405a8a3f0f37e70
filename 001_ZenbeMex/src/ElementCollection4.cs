/// <summary>
/// Holds an array of part specifications and exposes it as content, as a search by key and as text.
/// The array constructor throws when ByteArrayHelper.ContainsNull reports true, then keeps its own
/// copy of the array, and GetElements hands out another copy. Outside code therefore cannot change
/// the held array, though the PartSpec objects themselves are shared. The static factories turn an
/// object, a source stream or a map entry into an argument list and wrap it.
/// </summary>
sealed class ElementCollection4
    : NodeBase2
{
    private readonly PartSpec[] parts;

    public ElementCollection4(PartSpec name)
    {
        parts = new PartSpec[]{ name ??  throw new System.ArgumentNullException(StringTable2.Lookup(-2077951257)) };
    }

    public ElementCollection4(PartSpec[] names)
    {
        object[] nc = names;
        if (ByteArrayHelper.ContainsNull(nc))
        {
            throw new System.NullReferenceException(StringTable2.Lookup(-2077950692));
        }
        this.parts = CloneParts(names);
    }

    /// <summary>
    /// Null gives null, and an existing ElementCollection4 is returned as it is, so it is never
    /// wrapped twice. Any other object is converted by ArgumentList.GetInstance.
    /// </summary>
    public static ElementCollection4 FromObject(object obj)
    {
        if (obj == null)
            return null;
        ElementCollection4 collection = obj as ElementCollection4;
        if (collection != null)
            return collection;
        return new ElementCollection4(ArgumentList.GetInstance(obj));
    }

    public static ElementCollection4 FromSource(SourceStream obj, bool isExplicit)
    {
        return new ElementCollection4(ArgumentList.GetInstance(obj, isExplicit));
    }

    public static ElementCollection4 FromSourceLazy(SourceStream obj, bool isExplicit)
    {
        return new ElementCollection4(ArgumentList.GetInstanceLazy(obj, isExplicit));
    }

    public static ElementCollection4 FromHandle(OrderedMap2 tagged)
    {
        return FromObject(
            OrderedMap2.LookupEntry(tagged, OrderedMap2.ConstantKey17));
    }

    public PartSpec[] GetElements()
    {
        return CloneParts(parts);
    }

    /// <summary>
    /// Scans the parts in order and returns the first whose key matches, or null when none does. If
    /// two parts have matching keys, the earlier one wins.
    /// </summary>
    public PartSpec FindElement(ResourceKey2
        oid)
    {
        foreach (PartSpec name in parts)
        {
            if (name.GetKey().Matches(oid))
            {
                return name;
            }
        }

        return null;
    }

    public override AsnObject ToContent()
    {
        NodeBase2[] elements = this.parts;
        return ValueCollection2.FromDescriptors(elements);
    }

    /// <summary>
    /// Prints the looked-up prefix, then a space and the first part, then a separator before each
    /// later part. With no parts, only the prefix is printed.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder buf = new System.Text.StringBuilder(StringTable2.Lookup(-2077950630));
        if (parts.Length > 0)
        {
            buf.Append(' ');
            buf.Append(
                parts[0]);
        }
        for (int i = 1; i < parts.Length; ++i)
        {
            buf.Append(StringTable2.Lookup(-2076844183));
            buf.Append(
                parts[i]);
        }
        return buf.ToString();
    }

    /// <summary>
    /// Array.Clone makes a shallow copy: the array is new, but its elements are the same PartSpec
    /// objects.
    /// </summary>
    private static PartSpec[] CloneParts(PartSpec[] source)
    {
        return (PartSpec[])source.Clone();
    }
}
