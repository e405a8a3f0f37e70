/*
 * Stores an ordered list of AsnEncodable elements as a PdfObject and offers factory methods that
 * turn raw bytes, existing sequences or tagged objects into a sequence. Elements are appended only
 * through the protected AddElement, so subclasses fill the list after construction. Hashing and
 * equality walk the elements in order and treat a null element as EmptyBinaryBlock.Instance, which
 * keeps the two consistent.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

internal abstract class EncodableSequence
    : PdfObject, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList elements;

    protected internal EncodableSequence(int capacity)
    {
        elements = EnvironmentHelpers.NewListWithCapacity(capacity);
    }

    public static EncodableSequence FromObject(object obj)
    {
        // A null input returns null, and an existing sequence is returned as is.
        if (obj == null || obj is EncodableSequence)
        {
            return (EncodableSequence)obj;
        }

        if (obj is byte[])
        {
            try
            {
                // The bytes are parsed first and the result goes back through FromObject, so
                // parsing must yield a sequence or the type check below rejects it; read failures
                // surface as ArgumentException.
                return FromObject(ReadFromBytes((byte[])obj));
            }
            catch (IOException e)
            {
                throw new ArgumentException("Failed to construct sequence from byte[]", e);
            }
        }

        throw new ArgumentException("Unknown object in GetInstance: " + obj.GetType().FullName, "obj");
    }

    /// <summary>
    /// With explicitly set, the tag must be explicit and its base object must already be a
    /// sequence. Otherwise an explicit tag wraps the base object in a new BerSequence or
    /// DerSequence, depending on whether the tagged object is a ListSerializer, and an implicit tag
    /// requires the base object to be a sequence.
    /// </summary>
    public static EncodableSequence FromParser(Asn1TaggedObject taggedObject, bool explicitly)
    {
        var o = taggedObject.GetBaseObject();

        if (explicitly)
        {
            if (!taggedObject.IsExplicit())
                throw new ArgumentException("object implicit - explicit expected.");

            return (EncodableSequence)o;
        }

        if (taggedObject.IsExplicit())
        {
            if (taggedObject is ListSerializer)
            {
                return new BerSequence((AsnEncodable)o);
            }

            return new DerSequence((AsnEncodable)o);
        }
        if (o is EncodableSequence)
        {
            return (EncodableSequence)o;
        }

        throw new ArgumentException("Unknown object in GetInstance: " + taggedObject.GetType().FullName, "obj");
    }

    public virtual IEnumerator GetEnumerator()
    {
        return elements.GetEnumerator();
    }

    public IEnumerator GetElements()
    {
        return GetEnumerator();
    }

    public virtual IRowNode CreateCollection()
    {
        return new ElementEnumerator(this);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual AsnEncodable this[int index]
    {
        get { return (AsnEncodable)elements[index]; }
    }

    public AsnEncodable GetElementAt(int index)
    {
        return this[index];
    }
    public int Size()
    {
        return GetCount();
    }
    public virtual int GetCount()
    {
        return elements.Count;
    }

    protected override int ComputeHashCode()
    {
        object current = null;
        int count = GetCount();

        foreach (object element in this)
        {
            current = element;
            // Each step multiplies by 17 and then XORs the element hash, seeded with the count:
            // for two elements a and b the result is ((2*17)^h(a))*17^h(b).
            count *= 17;
            if (null == current)
            {
                count ^= EmptyBinaryBlock.Instance.GetHashCode();
                continue;
            }

            count ^= current.GetHashCode();
        }
        return count;
    }
    protected override bool IsEqualTo(PdfObject other)
    {
        EncodableSequence o = other as EncodableSequence;
        if (null == o)
        {
            return false;
        }

        // Counts are compared first, so the paired enumeration below ends for both sequences at
        // once.
        if (GetCount() != o.GetCount())
            return false;

        var e1 = GetEnumerator();
        var e2 = o.GetEnumerator();

        while (e1.MoveNext() && e2.MoveNext())
        {
            PdfObject o1 = GetCurrent(e1).GetContent();
            PdfObject o2 = GetCurrent(e2).GetContent();

            if (!o1.Equals(o2))
                return false;
        }

        return true;
    }

    private AsnEncodable GetCurrent(IEnumerator e)
    {
        var element = (AsnEncodable)e.Current;

        return element == null ? EmptyBinaryBlock.Instance : element;
    }

    protected internal void AddElement(AsnEncodable obj)
    {
        elements.Add(obj);
    }

    public override string ToString()
    {
        return CollectionUtilities.FormatList(elements);
    }

    private sealed class ElementEnumerator
        : IRowNode, IContentProvider
    {
        private readonly EncodableSequence sequence;
        private readonly int max;
        private int index;

        public ElementEnumerator(EncodableSequence outer)
        {
            sequence = outer;
            max = outer.GetCount();
        }
    }
}
