/*
 * Holds an ordered array of NodeBase2 elements and exposes it as a read-only collection with an
 * indexer, Count and an enumerator. The constructors reject null input, except the one that takes
 * an array and a copy flag. FromObject, FromStream and ReadFromStream build instances from other
 * objects, byte arrays or streams through the shared ElementCollectionFactory instance. Equality
 * and hashing ignore the concrete subclass and compare the archived content of each element, in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using ZenbeMex;

internal abstract class ArgumentList : AsnObject, System.Collections.Generic.IReadOnlyCollection<NodeBase2>, System.Collections.Generic.IEnumerable<NodeBase2>, System.Collections.IEnumerable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly NodeBase2[] items;
    internal abstract ContextRef2 CreateFirstPart();
    internal abstract TaggedStructure CreateSecondPart();
    internal abstract ByteSource2 CreateThirdPart();
    internal abstract Asn1Collection CreateFourthPart();
    /// <summary>
    /// With no elements the shared ItemList5.Empty is stored instead of a new array.
    /// </summary>
    protected internal ArgumentList() {
        items = ItemList5.Empty;
    }
    protected internal ArgumentList(NodeBase2 element) {
        if (element == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077906303));
        }
        items = new NodeBase2[]{element};
    }
    protected internal ArgumentList(NodeBase2 first, NodeBase2 second) {
        if (first == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077906242));
        }
        if (second == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077906261));
        }
        items = new NodeBase2[]{first, second};
    }
    /// <summary>
    /// A null entry anywhere in the array raises NullReferenceException, not ArgumentNullException,
    /// and the stored array comes from ItemList5.Copy rather than being the caller's array.
    /// </summary>
    protected internal ArgumentList(params NodeBase2[] elements) {
        object[] values = elements;
        if (ByteArrayHelper.ContainsNull(values)) {
            throw new System.NullReferenceException(StringTable2.Lookup(-2077906272));
        }
        items = ItemList5.Copy(elements);
    }
    /// <summary>
    /// When copy is false the caller's array itself becomes items, so any later change the caller
    /// makes to it shows through this list; no null check is done here.
    /// </summary>
    internal ArgumentList(NodeBase2[] elements, bool copy) {
        items = copy ? ItemList5.Copy(elements) : elements;
    }
    protected internal ArgumentList(ItemList5 list) {
        if (list == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077906185));
        }
        items = list.Copy();
    }
    /// <summary>
    /// Checks in order: null gives null, an ArgumentList is returned as is, an IArchiveHolder that
    /// is not an AsnObject is archived and used if the archive is an ArgumentList, and a byte array
    /// is decoded by the factory with an IOException rethrown as ArgumentException. Anything else,
    /// including a holder whose archive is not a list, ends in the ArgumentException that names the
    /// value's type.
    /// </summary>
    public static ArgumentList FromObject(object value) {
        if (value == null) {
            return null;
        }
        ArgumentList list = value as ArgumentList;
        if (list != null) {
            return list;
        }
        IArchiveHolder holder = value as IArchiveHolder;
        if (holder != null) {
            if (!(value is AsnObject)) {
                ArgumentList archived = holder.Archive() as ArgumentList;
                if (archived != null) {
                    return archived;
                }
            }
        } else {
            byte[] bytes = value as byte[];
            if (bytes != null) {
                try {
                    return (ArgumentList)ArgumentList.ElementCollectionFactory.Instance.EnsureFromBytes(bytes);
                } catch (System.IO.IOException ex) {
                    throw new System.ArgumentException(StringTable2.Lookup(-2077905639) + ex.Message);
                }
            }
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(value), StringTable2.Lookup(-2077905624));
    }
    /// <summary>
    /// Uses EnsureFromSource, while ReadFromStream uses ConvertFromSource; in both a non-null
    /// result that is not an ArgumentList fails the cast with InvalidCastException.
    /// </summary>
    public static ArgumentList FromStream(SourceStream source, bool explicitly) {
        return (ArgumentList)ArgumentList.ElementCollectionFactory.Instance.EnsureFromSource(source, explicitly);
    }
    /// <summary>
    /// Does no conversion: the element is returned only if it already is an ArgumentList, otherwise
    /// null.
    /// </summary>
    public static ArgumentList FromElement(NodeBase2 element) {
        if (element == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077905627));
        }
        ArgumentList list = (object)element as ArgumentList;
        if (list != null) {
            return list;
        }
        return null;
    }
    public static ArgumentList ReadFromStream(SourceStream source, bool explicitly) {
        return (ArgumentList)ArgumentList.ElementCollectionFactory.Instance.ConvertFromSource(source, explicitly);
    }
    /// <summary>
    /// Two passes: the first sums the counts to size the result, the second copies each list's
    /// items in order. For lists of 2 and 3 elements the result has length 5 and the second list
    /// starts at offset 2. A null entry in lists throws NullReferenceException.
    /// </summary>
    internal static NodeBase2[] Concatenate(ArgumentList[] lists) {
        int listCount = lists.Length;
        int total = 0;
        for (int i = 0; i < listCount; i++) {
            total += lists[i].Count;
        }
        NodeBase2[] result = new NodeBase2[total];
        int offset = 0;
        for (int i = 0; i < listCount; i++) {
            NodeBase2[] part = lists[i].items;
            System.Array.Copy(part, 0, result, offset, part.Length);
            offset += part.Length;
        }
        return result;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    public virtual System.Collections.Generic.IEnumerator<NodeBase2> GetEnumerator() {
        return ((System.Collections.Generic.IEnumerable<NodeBase2>)items).GetEnumerator();
    }
    public virtual IParagraphWalker CreateCursor() {
        return new ArgumentList.Cursor(this);
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public virtual NodeBase2 this[int index] {
        get {
            return items[index];
        }
    }
    public virtual int Count {
        get {
            return items.Length;
        }
    }
    public virtual NodeBase2[] ToArray() {
        return ItemList5.Copy(items);
    }
    /// <summary>
    /// Starts from count + 1 and walks from the last element to the first, multiplying by 257 and
    /// XORing in each element's archived content hash. An empty list hashes to 1; one element with
    /// content hash h gives (2 * 257) ^ h, that is 514 ^ h.
    /// </summary>
    protected override int ComputeHashCode() {
        int index = Count;
        int hash = index + 1;
        while ((index = index - 1) >= 0) {
            hash *= 257;
            hash ^= items[index].Archive().GetContentHashCode();
        }
        return hash;
    }
    /// <summary>
    /// The other object must be an ArgumentList of the same count whose elements match pairwise by
    /// archived content, so two different subclasses with equal contents compare equal.
    /// </summary>
    protected override bool IsEqualTo(AsnObject other) {
        ArgumentList list = other as ArgumentList;
        if (list == null) {
            return false;
        }
        int count = Count;
        if (list.Count != count) {
            return false;
        }
        for (int i = 0; i < count; i++) {
            AsnObject mine = items[i].Archive();
            AsnObject theirs = list.items[i].Archive();
            if (!mine.ContentEquals(theirs)) {
                return false;
            }
        }
        return true;
    }
    public override string ToString() {
        return EnumerableHelpers2.JoinForDisplay<NodeBase2>(items);
    }
    /// <summary>
    /// Keeps the list it walks and a position that starts at 0.
    /// </summary>
    private sealed class Cursor : IParagraphWalker, IArchiveHolder {
        private readonly ArgumentList list;
        private int position;
        public Cursor(ArgumentList list) {
            this.list = list;
            position = 0;
        }
    }
    /// <summary>
    /// Single shared converter used by FromObject, FromStream and ReadFromStream; its base is given
    /// typeof(ArgumentList) and 16.
    /// </summary>
    internal sealed class ElementCollectionFactory : ValueConverter5 {
        private ElementCollectionFactory() : base(typeof(ArgumentList), 16) {
        }
        internal static readonly ValueConverter5 Instance = new ArgumentList.ElementCollectionFactory();
    }
}
