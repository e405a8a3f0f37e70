/*
 * Keeps an ordered array of ASN.1 elements as a collection object and converts other shapes into
 * one. The constructors fill the array from nothing, one element, a params array or an
 * ElementCollection. FromObject and FromAsn1 unwrap loose objects, byte arrays or tagged sources
 * into a set, building a RecordList where a new set is needed. Indexing, enumeration and Count
 * read the same array, while hashing and equality walk it in order through each element's
 * GetIdentity, so element order matters to both. SortItems reorders the array in place by the
 * elements' encoded bytes.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

internal abstract class AttributeSet2 : Asn1Object, IEnumerable
{
    /// <summary>
    /// Every constructor assigns this array, so the other members index and enumerate it without a
    /// null check.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal SerializableBase[] _elements;

    protected internal AttributeSet2()
    {
        _elements = ElementCollection.EmptyElements;
    }

    protected internal AttributeSet2(SerializableBase element)
    {
        if (element == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188222535));
        }

        _elements = new SerializableBase[] { element };
    }

    /// <summary>
    /// Rejects an array holding any null entry with a NullReferenceException, unlike the other
    /// constructors, which throw ArgumentNullException.
    /// </summary>
    protected internal AttributeSet2(params SerializableBase[] elements)
    {
        if (ByteUtil.HasNullEntry(elements))
        {
            throw new NullReferenceException(StringPool.Lookup(-188222611));
        }

        _elements = ElementCollection.CopyElements(elements);
    }

    protected internal AttributeSet2(ElementCollection elements)
    {
        if (elements == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188222590));
        }

        _elements = elements.CopyElements();
    }

    public static AttributeSet2 FromObject(object obj)
    {
        // Null comes back as null, and an existing set comes back as the same instance. A
        // TargetItem or byte array is turned into an identity or a parsed object and passed
        // through FromObject again, so bytes that parse to a set return that set.
        if (obj == null || obj is AttributeSet2)
        {
            return (AttributeSet2)obj;
        }

        if (obj is TargetItem)
        {
            return FromObject(((TargetItem)obj).GetIdentity());
        }

        if (obj is byte[])
        {
            try
            {
                return FromObject(Asn1Object.FromByteArray((byte[])obj));
            }
            catch (IOException e)
            {
                // A parse failure surfaces as an ArgumentException with the IO message appended to
                // the pooled text.
                throw new ArgumentException(StringPool.Lookup(-188222569) + e.Message);
            }
        }

        // Other serializable objects are accepted only when their identity is already a set;
        // anything else falls through to the throw below.
        if (obj is SerializableBase)
        {
            Asn1Object primitive = ((SerializableBase)obj).GetIdentity();
            if (primitive is AttributeSet2)
            {
                return (AttributeSet2)primitive;
            }
        }

        throw new ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188222853));
    }

    /// <summary>
    /// With explicitly set, the source must report IsNullable and its inner object is cast straight
    /// to a set. Otherwise a nullable source wraps its inner object as a one-element RecordList, an
    /// inner set is returned as is, and an ElementSet has its items gathered into a new RecordList.
    /// </summary>
    public static AttributeSet2 FromAsn1(Source source, bool explicitly)
    {
        Asn1Object inner = source.GetInner();
        if (explicitly)
        {
            if (!source.IsNullable())
            {
                throw new ArgumentException(StringPool.Lookup(-188222525));
            }

            return (AttributeSet2)inner;
        }

        if (source.IsNullable())
        {
            return new RecordList((SerializableBase)inner);
        }

        if (inner is AttributeSet2)
        {
            return (AttributeSet2)inner;
        }

        if (inner is ElementSet)
        {
            ElementCollection collection = new ElementCollection();
            foreach (SerializableBase item in (ElementSet)inner)
            {
                collection.Add(item);
            }

            return new RecordList(collection, false);
        }

        throw new ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(source), StringPool.Lookup(-188222900));
    }

    public virtual IEnumerator GetEnumerator()
    {
        return _elements.GetEnumerator();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual SerializableBase this[int index]
    {
        get
        {
            return _elements[index];
        }
    }

    public virtual int Count()
    {
        return _elements.Length;
    }

    public virtual SerializableBase[] CopyItems()
    {
        return ElementCollection.CopyElements(_elements);
    }

    public TargetItem AsEnumerable()
    {
        return new ElementCursor(this);
    }

    protected override int ComputeHashCode()
    {
        // Starts at Count+1 and folds the elements from last to first, multiplying by 257 before
        // each XOR. An empty set hashes to 1, and a two-element set gives ((3*257) ^ h1) * 257 ^
        // h0.
        int i = _elements.Length;
        int hashCode = i + 1;
        while (--i >= 0)
        {
            hashCode *= 257;
            hashCode ^= _elements[i].GetIdentity().GetAsn1HashCode();
        }

        return hashCode;
    }

    protected override bool IsEqualTo(Asn1Object obj)
    {
        AttributeSet2 other = obj as AttributeSet2;
        if (other == null)
        {
            return false;
        }

        int count = Count();
        if (other.Count() != count)
        {
            return false;
        }

        // Elements are compared position by position, with a reference check before EqualsAsn1, so
        // the same elements in another order are unequal.
        for (int i = 0; i < count; i++)
        {
            Asn1Object first = _elements[i].GetIdentity();
            Asn1Object second = other._elements[i].GetIdentity();
            if (!ReferenceEquals(first, second) && !first.EqualsAsn1(second))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Encodes each element with a fixed pooled encoding name and sorts by those byte keys.
    /// Array.Sort moves keys and elements together, so the element array ends in key order. Sets
    /// with fewer than two elements skip the encoding work.
    /// </summary>
    protected internal void SortItems()
    {
        if (_elements.Length < 2)
        {
            return;
        }

        int count = _elements.Length;
        byte[][] keys = new byte[count][];
        for (int i = 0; i < count; i++)
        {
            keys[i] = _elements[i].SerializeAs(StringPool.Lookup(-188219456));
        }

        Array.Sort(keys, _elements, new EncodingComparer());
    }

    public override string ToString()
    {
        return ReaderHelper.FormatCollection(_elements);
    }

    private sealed class ElementCursor : TargetItem, CurrentItem
    {
        private readonly AttributeSet2 _set;

        private readonly int _count;

        private int _index;

        public ElementCursor(AttributeSet2 set)
        {
            _set = set;
            // The count is read once, when the cursor is made.
            _count = set.Count();
        }
    }

    private sealed class EncodingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            byte[] first = (byte[])x;
            byte[] second = (byte[])y;
            // The first byte is compared with bit 0x20 cleared, so 0x30 and 0x10 both reduce to
            // 0x10 and tie at this step.
            int firstTag = first[0] & ~0x20;
            int secondTag = second[0] & ~0x20;
            if (firstTag != secondTag)
            {
                return firstTag < secondTag ? -1 : 1;
            }

            // Later bytes are compared only over the shorter length, so when one key is a prefix
            // of the other the two compare as equal.
            int length = Math.Min(first.Length, second.Length);
            for (int i = 1; i < length; i++)
            {
                byte a = first[i];
                byte b = second[i];
                if (a != b)
                {
                    return a < b ? -1 : 1;
                }
            }

            return 0;
        }
    }
}
