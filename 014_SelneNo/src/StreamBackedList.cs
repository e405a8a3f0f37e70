using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents a stream backed list.
/// </summary>
/// <typeparam name="T">Struct, item type, can be a POD structure only.</typeparam>
internal partial class StreamBackedList<T> : IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable, IChunkWriter<T>, IUntypedRangeAccess
{
	// The stream backing the data
	protected readonly Stream stream;
	/// <summary>
	/// structCache is used by the constructors and the indexer but is never assigned in the code
	/// shown here.
	/// </summary>
	private readonly StructStreamCache<T> structCache;
	private readonly TypedBinaryWriter<T> writeHook;
	private readonly TypedBinaryReader<T> readHook;
	private readonly long startOffset;
	// The data item count
	private readonly long size;

	/// <summary>
	/// Initializes a new instance of the <see cref="StreamBackedList{T}" /> class.
	/// </summary>
	/// <param name="itemCount">Data item count.</param>
	/// <param name="fillValue">The value to which all items are to be initialized. The value is irrelevant if <c>fillRequested</c> is set to false</param>
	/// <param name="dataStream">The source data stream.</param>
	/// <param name="startOffset">The start data offset in data stream.</param>
	/// <param name="fillRequested">Indicates whether all items are to be initialized with <c>fillValue</c>.</param>
	public StreamBackedList(long itemCount, T fillValue, Stream dataStream, long startOffset, bool fillRequested) : this(dataStream, startOffset)
	{
		if (itemCount < 0L)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522789387), StringTable.GetString(1522789628));
		}
		this.size = itemCount;
		this.writeHook = new TypedBinaryWriter<T>(dataStream);
		this.readHook = new TypedBinaryReader<T>(dataStream);
		// Fill writes run from startOffset, one struct size apart. For example, 3 items of 8 bytes
		// from offset 100 are written at 100, 108 and 116.
		long num = startOffset;
		if (fillRequested)
		{
			while (itemCount-- > 0L)
			{
				this.structCache.WriteStruct(fillValue, dataStream, num);
				num += (long)this.structCache.GetStructSize();
			}
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="StreamBackedList{T}" /> class.
	/// </summary>
	/// <param name="source">The source list to copy the data from.</param>
	/// <param name="sourceIndex">Element index to start copying the <c>sourceCount</c> number of items from.</param>
	/// <param name="sourceCount">Number of items to copy from <c>source</c></param>
	/// <param name="dataStream">The source data stream.</param>
	/// <param name="startOffset">Where the data will begin at in the underlying data stream.</param>
	/// <exception cref="ArgumentNullException">Thrown if <c>source</c> is <c>null</c>.</exception>
	/// <exception cref="ArgumentOutOfRangeException">Thrown if <c>sourceIndex</c> is negative.</exception>
	/// <exception cref="ArgumentOutOfRangeException">Thrown if <c>sourceCount</c> is negative.</exception>
	public StreamBackedList(IList<T> source, int sourceIndex, long sourceCount, Stream dataStream, long startOffset) : this(dataStream, startOffset)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522789593), StringTable.GetString(1522789570));
		}
		if (sourceIndex < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522789549), StringTable.GetString(1522789526));
		}
		if (sourceCount < 0L)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522790227), StringTable.GetString(1522899664));
		}
		this.size = sourceCount;
		this.writeHook = new TypedBinaryWriter<T>(dataStream);
		this.readHook = new TypedBinaryReader<T>(dataStream);
		// Items are copied one at a time from source[sourceIndex] onward; an index past the end of
		// source throws from the source list's indexer.
		long num = startOffset;
		while (sourceCount-- > 0L)
		{
			this.structCache.WriteStruct(source[sourceIndex++], dataStream, num);
			num += (long)this.structCache.GetStructSize();
		}
	}

	/// <summary>
	/// Gets a value indicating whether the underlying data stream is readonly.
	/// </summary>
	/// <value><c>True</c> if the list is read only; <c>false</c> otherwise. </value>
	public bool IsReadOnly
	{
		get
		{
			return !this.stream.CanWrite;
		}
	}

	/// <summary>
	/// Gets the number of items in the list.
	/// </summary>
	/// <value>The number of items in the list.</value>
	public int Count
	{
		get
		{
			// The size is held as a long but truncated to int here, so more than int.MaxValue
			// items gives a wrong Count.
			return (int)this.size;
		}
	}

	/// <summary>
	/// Returns the underlying data stream size.
	/// </summary>
	/// <returns>The underlying data stream length.</returns>
	public long GetStreamLength()
	{
		return this.stream.Length;
	}

	/// <summary>
	/// Gets or sets an item at the specified index.
	/// </summary>
	public T this[int index]
	{
		get
		{
			// No bounds check is made; any index is turned into a stream position. For example,
			// index 2 with 4-byte items at startOffset 10 reads from position 18.
			this.stream.Position = this.startOffset + (long)index * (long)this.structCache.GetStructSize();
			return this.readHook.GetReader()();
		}
		set
		{
			this.stream.Position = this.startOffset + (long)index * (long)this.structCache.GetStructSize();
			this.writeHook.GetWriter()(value);
		}
	}

	/// <summary>
	/// Returns an enumerator that iterates through the collection.
	/// </summary>
	/// <returns>
	/// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
	/// </returns>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	/// <summary>
	/// Returns an enumerator that iterates through the collection.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
	/// </returns>
	public IEnumerator<T> GetEnumerator()
	{
		return new StreamBackedList<T>.StreamListEnumerator(this);
	}

	/// <summary>
	/// Searches for the element and returns its index.
	/// </summary>
	/// <param name="item">The item to search for.</param>
	/// <returns>The element index or -1 if not found.</returns>
	public int IndexOf(T item)
	{
		int num = 0;
		foreach (T item2 in this)
		{
			if (object.Equals(item, item2))
			{
				return num;
			}
			num++;
		}
		return -1;
	}

	/// <summary>
	/// Checks if the item exists in the list.
	/// </summary>
	/// <param name="item">The item.</param>
	/// <returns><c>true</c> if the item is found; otherwise <c>false</c>.</returns>
	public bool Contains(T item)
	{
		return this.IndexOf(item) >= 0;
	}

	/// <summary>
	/// Adds a new item to the list.
	/// </summary>
	/// <param name="item">The item to add.</param>
	/// <exception cref="NotSupportedException">Thrown at any time. List is fixed-size.</exception>
	public void Add(T item)
	{
		throw new NotSupportedException(StringTable.GetString(1522790212));
	}

	/// <summary>
	/// Inserts the item to the list at the specified index.
	/// </summary>
	/// <param name="index">The index to insert at.</param>
	/// <param name="item">The item to insert.</param>
	/// <exception cref="NotSupportedException">Thrown at any time. List is fixed-size.</exception>
	public void Insert(int index, T item)
	{
		throw new NotSupportedException(StringTable.GetString(1522790212));
	}

	/// <summary>
	/// Removes the item at the specified index from the list.
	/// </summary>
	/// <param name="index">Index of item to remove.</param>
	/// <exception cref="NotSupportedException">Thrown at any time. List is fixed-size.</exception>
	public void RemoveAt(int index)
	{
		throw new NotSupportedException(StringTable.GetString(1522790212));
	}

	/// <summary>
	/// Removes specified item from the list.
	/// </summary>
	/// <param name="item">Item to remove.</param>
	/// <exception cref="NotSupportedException">Thrown at any time. List is fixed-size.</exception>
	public bool Remove(T item)
	{
		throw new NotSupportedException(StringTable.GetString(1522790212));
	}

	/// <summary>
	/// Clears list of all items.
	/// </summary>
	/// <exception cref="NotSupportedException">Thrown at any time. List is fixed-size.</exception>
	public void Clear()
	{
		throw new NotSupportedException(StringTable.GetString(1522790212));
	}

	/// <summary>
	/// Copies the content of the list to the destination.
	/// </summary>
	/// <param name="array">The array to copy the items to.</param>
	/// <param name="arrayIndex">Index of the first copied item of the array.</param>
	/// <exception cref="ArgumentNullException">Thrown if <c>array</c> is <c>null</c>.</exception>
	/// <exception cref="ArgumentOutOfRangeException">Thrown if <c>arrayIndex</c> is negative.</exception>
	/// <exception cref="ArgumentException">Thrown if the <c>array</c> is too small to fit the items in.</exception>
	public void CopyTo(T[] array, int arrayIndex)
	{
		if (array == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522790148), StringTable.GetString(1522777350));
		}
		if (arrayIndex < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522790153), StringTable.GetString(1522790386));
		}
		// The sum is computed in long, so a large arrayIndex cannot overflow before the
		// comparison.
		if ((long)(arrayIndex + this.size) > (long)array.Length)
		{
			throw new ArgumentException(StringTable.GetString(1522895048), StringTable.GetString(1522777300));
		}
		for (int i = 0; (long)i < this.size; i++)
		{
			array[arrayIndex++] = this[i];
		}
	}

	/// <summary>
	/// Seeks to the specified item and passes the buffer to <see cref="StreamHelper.WriteArray" />.
	/// </summary>
	/// <param name="firstItemIndex">Index of the first item.</param>
	/// <param name="buffer">The item buffer.</param>
	/// <param name="bufferOffset">The buffer offset.</param>
	/// <param name="count">Item count.</param>
	public void WriteBlock(long firstItemIndex, T[] buffer, int bufferOffset, int count)
	{
		this.stream.Seek(this.startOffset + firstItemIndex * (long)this.structCache.GetStructSize(), SeekOrigin.Begin);
		StreamHelper.WriteArray(this.stream, buffer, bufferOffset, count);
	}

	/// <summary>
	/// Seeks to the specified item and passes the buffer to <see cref="StreamHelper.ReadArray" />.
	/// </summary>
	/// <param name="firstItemIndex">Index of the first item.</param>
	/// <param name="buffer">The item buffer.</param>
	/// <param name="bufferOffset">The buffer offset.</param>
	/// <param name="count">Item count.</param>
	public void WriteRange(long firstItemIndex, T[] buffer, int bufferOffset, int count)
	{
		// Despite the name, this reads from the stream into the buffer.
		this.stream.Seek(this.startOffset + firstItemIndex * (long)this.structCache.GetStructSize(), SeekOrigin.Begin);
		StreamHelper.ReadArray(this.stream, buffer, bufferOffset, count);
	}

	/// <summary>
	/// Untyped form of <see cref="WriteBlock" />.
	/// </summary>
	/// <param name="firstItemIndex">Index of the first item.</param>
	/// <param name="buffer">The item buffer.</param>
	/// <param name="bufferOffset">The buffer offset.</param>
	/// <param name="count">Item count.</param>
	public void ReadRangeUntyped(long firstItemIndex, Array buffer, int bufferOffset, int count)
	{
		// Despite the name, this calls WriteBlock, which writes the buffer to the stream.
		this.WriteBlock(firstItemIndex, (T[])buffer, bufferOffset, count);
	}

	/// <summary>
	/// Untyped form of <see cref="WriteRange" />.
	/// </summary>
	/// <param name="firstItemIndex">Index of the first item.</param>
	/// <param name="buffer">The item buffer.</param>
	/// <param name="bufferOffset">The buffer offset.</param>
	/// <param name="count">Item count.</param>
	public void WriteRangeUntyped(long firstItemIndex, Array buffer, int bufferOffset, int count)
	{
		// Despite the name, this calls WriteRange, which reads from the stream into the buffer.
		this.WriteRange(firstItemIndex, (T[])buffer, bufferOffset, count);
	}

	/// <summary>
	/// Enumerator for the stream backed list.
	/// </summary>
	private sealed partial class StreamListEnumerator : IEnumerator<T>, IDisposable, IEnumerator
	{
		private readonly IList<T> list;
		private readonly int elementCount;
		private T current;
		private int idx;

		/// <summary>
		/// Initializes a new instance of the <see cref="StreamBackedList{T}.StreamListEnumerator" /> class.
		/// </summary>
		/// <param name="list">The list this enumerator is iterating through.</param>
		public StreamListEnumerator(IList<T> list)
		{
			this.list = list;
			// The count is captured once; the list is fixed-size, so it cannot change during
			// iteration.
			this.elementCount = list.Count;
			this.idx = -1;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		/// <summary>
		/// Moves to the next element if exists.
		/// </summary>
		/// <returns><c>true</c> if moved to the next element; otherwise <c>false</c>.</returns>
		public bool MoveNext()
		{
			// Stops once idx reaches the last index, so an empty list yields nothing and repeated
			// calls past the end keep returning false.
			if (this.idx >= this.elementCount - 1)
			{
				return false;
			}
			this.idx++;
			// Each step reads from the stream through the list's indexer, which moves the stream
			// position.
			this.current = this.list[this.idx];
			return true;
		}

		/// <summary>
		/// Resets the enumerator.
		/// </summary>
		public void Reset()
		{
			this.idx = -1;
		}

		public void Dispose()
		{
		}
	}
}
