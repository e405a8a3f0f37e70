/*
 * Holds an ordered array of ObjectWrapper2 elements with no nulls, and Materialize encodes it as a
 * DerSequence in stored order. The static factories build groups from an object or a tagged source
 * through Asn1Sequence. FromObject passes through null and existing groups unchanged.
 */
using System;

/// <summary>
/// Ordered group of encodable elements, written out as a sequence.
/// </summary>
internal sealed class ContentGroup : Asn1Encodable
{
    private readonly ObjectWrapper2[] elements;

    public ContentGroup(ObjectWrapper2[] elements)
    {
        object[] items = elements;
        if (ArrayComparer.IsNullOrContainsNull(items))
            throw new NullReferenceException(StringTable.Get(1245999075));
        // The caller's array is kept by reference, not copied. ToArray hands out clones, so
        // callers of ToArray cannot alter this group.
        this.elements = elements;
    }

    public ContentGroup(ObjectWrapper2 element)
    {
        elements = new ObjectWrapper2[] { element ?? throw new ArgumentNullException(StringTable.Get(1245999018)) };
    }

    public static ContentGroup FromObject(object obj)
    {
        if (obj == null)
            return null;
        ContentGroup group = obj as ContentGroup;
        if (group != null)
            return group;
        return new ContentGroup(Asn1Sequence.GetInstance(obj));
    }

    public static ContentGroup FromSource(Source2 source, bool explicitly)
    {
        return new ContentGroup(Asn1Sequence.GetInstance(source, explicitly));
    }

    /// <summary>
    /// Returns null instead of an empty group when the optional sequence is absent from the source.
    /// </summary>
    public static ContentGroup FromSourceReadOnly(Source2 source, bool explicitly)
    {
        Asn1Sequence sequence = Asn1Sequence.GetOptionalInstance(source, explicitly);
        return sequence == null ? null : new ContentGroup(sequence);
    }

    public ObjectWrapper2[] ToArray()
    {
        return (ObjectWrapper2[])elements.Clone();
    }

    public override Asn1Object Materialize()
    {
        Asn1Encodable[] items = elements;
        return new DerSequence(items);
    }
}
