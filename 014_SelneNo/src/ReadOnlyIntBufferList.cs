using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;

/// <summary>
/// Represents a read-only list of tokens backed by an integer buffer.
/// </summary>
internal sealed class ReadOnlyIntBufferList : DisposableObject, IList<LzToken>
{
    /// <summary>
    /// Count of items
    /// </summary>
    private readonly int count;
    /// <summary>
    /// Underlying data container
    /// </summary>
    private readonly BufferedList<int> buffer;

    /// <summary>
    /// Gets the number of elements contained in the collection.
    /// </summary>
    /// <value>The number of elements contained in the collection.</value>
    public int Count
    {
        // Fixed at construction, so the list never grows or shrinks.
        get
        {
            return this.count;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// </summary>
    /// <value><c>true</c> if the collection is read-only;
    /// otherwise, <c>false</c>.</value>
    public bool IsReadOnly
    {
        // Every member that would change the list throws NotSupportedException.
        get { return true; }
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An <see cref="T:System.Collections.IEnumerator" /> object that can be
    /// used to iterate through the collection.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can
    /// be used to iterate through the collection.</returns>
    public IEnumerator<LzToken> GetEnumerator()
    {
        // Enumeration is not supported either, so tokens cannot be read with foreach.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <param name="item">The object to add to the
    /// <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
    /// <exception cref="T:System.NotSupportedException">
    /// The collection is read-only.
    /// </exception>
    public void Add(LzToken item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">
    /// The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
    /// </exception>
    public void Clear()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" />
    /// contains a specific value.
    /// </summary>
    /// <param name="item">The object to locate in the
    /// <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
    /// <returns><c>true</c> if <paramref name="item" /> is found in the
    /// <see cref="T:System.Collections.Generic.ICollection`1" />;
    /// otherwise, <c>false</c>.</returns>
    public bool Contains(LzToken item)
    {
        // Contains, IndexOf and CopyTo also throw, whatever the argument.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1" />
    /// to an <see cref="T:System.Array" />, starting at a particular
    /// <see cref="T:System.Array" /> index.
    /// </summary>
    /// <param name="array">The one-dimensional <see cref="T:System.Array" /> that
    /// is the destination of the elements copied from
    /// <see cref="T:System.Collections.Generic.ICollection`1" />. The
    /// <see cref="T:System.Array" /> must have zero-based indexing.</param>
    /// <param name="arrayIndex">The zero-based index in <paramref name="array" />
    /// at which copying begins.</param>
    /// <exception cref="T:System.NotSupportedException">
    /// The operation is not supported.
    /// </exception>
    public void CopyTo(LzToken[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the
    /// <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <param name="item">The object to remove from the
    /// <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
    /// <returns><c>true</c> if <paramref name="item" /> was successfully removed
    /// from the <see cref="T:System.Collections.Generic.ICollection`1" />;
    /// otherwise, <c>false</c>. This method also returns <c>false</c>
    /// if <paramref name="item" /> is not found in the original
    /// <see cref="T:System.Collections.Generic.ICollection`1" />.</returns>
    /// <exception cref="T:System.NotSupportedException">
    /// The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
    /// </exception>
    public bool Remove(LzToken item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1" />.
    /// </summary>
    /// <param name="item">The object to locate in the
    /// <see cref="T:System.Collections.Generic.IList`1" />.</param>
    /// <returns>The index of <paramref name="item" /> if found in the list;
    /// otherwise, -1.</returns>
    public int IndexOf(LzToken item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Inserts an item to the <see cref="T:System.Collections.Generic.IList`1" /> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which
    /// <paramref name="item" /> should be inserted.</param>
    /// <param name="item">The object to insert into the
    /// <see cref="T:System.Collections.Generic.IList`1" />.</param>
    /// <exception cref="T:System.NotSupportedException">
    /// The <see cref="T:System.Collections.Generic.IList`1" /> is read-only.
    /// </exception>
    public void Insert(int index, LzToken item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Removes the <see cref="T:System.Collections.Generic.IList`1" /> item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    /// <exception cref="T:System.NotSupportedException">
    /// The <see cref="T:System.Collections.Generic.IList`1" /> is read-only.
    /// </exception>
    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Each token takes two consecutive ints in the buffer, so indexes and length are doubled.
    /// Example: sourceIndex 3 with length 5 copies source ints 6 to 15.
    /// </summary>
    public static void CopyBuffer(ReadOnlyIntBufferList source, int sourceIndex, ReadOnlyIntBufferList destination, int destinationIndex, int length)
    {
        System.Collections.Generic.IList<int> sourceList
            = source.buffer;
        // Doubling in long keeps indexes above int.MaxValue / 2 from overflowing.
        long sourceOffset = (long) ((long) sourceIndex * 2);
        System.Collections.Generic.IList<int> destinationList = destination.buffer;
        long destinationOffset = (long) ((long) destinationIndex * 2);
        long elementCount = (long) ((long) length * 2);
        // Both lists must use the same two-int layout for the copied range to line up.
        ArrayUtils.CopyElements<int>((System.Collections.Generic.IList<int>) sourceList,
            sourceOffset, (System.Collections.Generic.IList<int>) destinationList, destinationOffset, elementCount);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing,
    /// or resetting managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // The buffer is owned by this list and is disposed with it, before base cleanup.
        this.buffer.Dispose();

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Token view over one buffer entry. The index is the token position, not the int offset.
    /// </summary>
    private sealed class BufferedRecord : LzToken
    {
        private readonly System.Collections.Generic.IList<int> values;

        private readonly int index;

        public BufferedRecord(byte tokenType, short tokenLength, int tokenOffset,
            System.Collections.Generic.IList<int> values, int index)
            : base(tokenType, tokenLength, tokenOffset)
        {
            this.values = values;
            this.index = index;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override int GetValue()
        {
            // Reads the token's own copy, since the buffer slot is only ever written from this
            // class.
            return base.GetValue();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override void SetValue(int value)
        {
            // Writes through to the second int of the token's pair, keeping the buffer in step
            // with the token.
            base.SetValue(value);
            this.values[this.index * 2 + 1] = value;
        }
    }
}
