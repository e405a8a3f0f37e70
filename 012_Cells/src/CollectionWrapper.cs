/// <summary>
/// Wraps an ElementSet as a SerializableBase and converts its elements one by one into Item2
/// values. FromObject returns an existing wrapper unchanged and wraps a raw ElementSet. For any
/// other object it throws ArgumentException, with the actual type name in the message.
/// </summary>
internal sealed class CollectionWrapper : SerializableBase {
    private readonly ElementSet elements;
    private CollectionWrapper(ElementSet a) {
        elements = a;
    }
    public static CollectionWrapper FromObject(object a) {
        if (a is CollectionWrapper)
        {
            return (CollectionWrapper) a;
        }
        if (a is ElementSet)
        {
            return new CollectionWrapper((ElementSet) a);
        }
        throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188222288));
    }
    
    public Item2[] ToItems()
    {
        // The array is sized once from Count(), and index b is filled from element b through
        // Item2.blfs, so the set's order is kept.
        var a = new Item2[elements.Count()];
        for (int b = 0; b != a.Length; b++) {
            a[b] = Item2.blfs(elements[b]);
        }
        return a;
    }

    /// <summary>
    /// Returns the wrapped set field itself.
    /// </summary>
    public override Asn1Object GetIdentity() => elements;
}
