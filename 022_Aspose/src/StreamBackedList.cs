/// <summary>
/// An IList&lt;T&gt; whose items are stored serialized in a stream, with only their data offsets
/// kept in memory. A block opens with an 8-byte end position and an 8-byte head link. Each item's
/// data is preceded by an 8-byte link to the next item's data offset, and the last link points at
/// an 8-byte zero slot. Reads seek, deserialize and restore the position. Add, Insert and RemoveAt
/// rewrite links and put new data at the stream's end, leaving old bytes in place.
/// </summary>
internal sealed class StreamBackedList<T> : System.Collections.Generic.IList<T>, System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
{
/// <summary>
/// Data offsets in chain order; Count, indexing and every edit assume this matches the links in the
/// stream.
/// </summary>
private readonly System.Collections.Generic.List<long> offsets;
private readonly System.IO.BinaryReader reader;
private readonly long startPosition;
private readonly long endPosition;
private readonly BlockKind kind;
private StreamBackedList(System.Collections.Generic.IList<T> items, System.IO.BinaryWriter writer, BlockKind kind)
	{
		int count = items.Count;
		this.kind = kind;
		this.offsets = new System.Collections.Generic.List<long>();
		System.IO.Stream stream = writer.BaseStream;
		this.startPosition = stream.Position;
		this.reader = new System.IO.BinaryReader(stream);
		// Placeholder for the end position, patched once all items are written.
		writer.Write(0L);
		long linkPosition = stream.Position;
		// Head link: stays 0 for an empty list, otherwise receives the first item's data offset.
		writer.Write(0L);
		if (count > 0)
		{
			System.Type itemType = typeof(T);
			for (int index = 0; index < count; index++)
			{
				// e.g. a block at 0: the head is at 8, the first link at 16, and the data at 24.
				// Ten bytes of data put the next data offset at 42, which is written into the link
				// at 16.
				long itemOffset = stream.Position + 8L;
				stream.Position = linkPosition;
				writer.Write(itemOffset);
				linkPosition = itemOffset - 8L;
				stream.Position = linkPosition;
				writer.Write(0L);
				this.offsets.Add(itemOffset);
				ObjectSerializer.aaqh(items[index], itemType, writer);
				long nextOffset = stream.Position + 8L;
				stream.Position = itemOffset - 8L;
				writer.Write(nextOffset);
				stream.Position = nextOffset - 8L;
			}
			// Zero slot that the last item's link points at, ending the chain.
			writer.Write(0L);
		}
		this.endPosition = stream.Position;
		stream.Position = this.startPosition;
		// Back-patches the end position, then leaves the stream after the block so the caller can
		// keep writing.
		writer.Write(this.endPosition);
		stream.Position = this.endPosition;
	}
	private StreamBackedList(System.IO.BinaryReader reader)
	{
		System.IO.Stream stream = reader.BaseStream;
		this.startPosition = stream.Position;
		this.endPosition = reader.ReadInt64();
		this.offsets = new System.Collections.Generic.List<long>();
		this.reader = reader;
		long current = reader.ReadInt64();
		// An item is kept only if its own link is positive, so the zero slot stops the walk
		// without adding an extra entry.
		while (current > 0L)
		{
			stream.Position = current - 8L;
			long next = reader.ReadInt64();
			if (next <= 0L)
			{
				break;
			}
			this.offsets.Add(current);
			current = next;
		}
		// Leaves the reader after the block, like the writing constructor does.
		stream.Position = this.endPosition;
	}
	public int Count
	{
		get
		{
			return this.offsets.Count;
		}
	}
	public bool IsReadOnly
	{
		get
		{
			return !this.reader.BaseStream.CanWrite;
		}
	}
	public T this[int index]
	{
		// Deserializes on every access with no cache; the finally block restores the stream
		// position even if deserialization throws.
		get
		{
			long offset = this.offsets[index];
			long savedPosition = this.reader.BaseStream.Position;
			this.reader.BaseStream.Position = offset;
			try
			{
				return (T)ObjectSerializer.aaqh(typeof(T), this.reader, this.kind);
			}
			finally
			{
				this.reader.BaseStream.Position = savedPosition;
			}
		}
		// Replacing the last item works as well: after RemoveAt, index equals Count, so Insert
		// falls back to Add.
		set
		{
			this.RemoveAt(index);
			this.Insert(index, value);
		}
	}
	public System.Collections.Generic.IEnumerator<T> GetEnumerator()
	{
		int count = this.Count;
		// Steps through the indexer by position, so each element is read from the stream.
		return QueryHelpers.CreateRange(0, count).xve<T>(new Mapper<int, T>(this.GetItemAt)).GetEnumerator();
	}
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
	public bool Contains(T item)
	{
		foreach (T current in this)
		{
			if (object.Equals(current, item))
			{
				return true;
			}
		}
		return false;
	}
	public void CopyTo(T[] array, int arrayIndex)
	{
		// Throws when fewer than Count slots remain from arrayIndex onward.
		if (array.Length - arrayIndex < this.Count)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109622500));
		}
		foreach (T current in this)
		{
			array[arrayIndex++] = current;
		}
	}
	public int IndexOf(T item)
	{
		int index = 0;
		foreach (T current in this)
		{
			if (object.Equals(current, item))
			{
				return index;
			}
			index++;
		}
		return -1;
	}
	public void Add(T item)
	{
		System.IO.Stream stream = this.reader.BaseStream;
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(this.reader.BaseStream);
		int count = this.Count;
		// New data goes after the current stream end, 8 bytes in to leave room for its link.
		long itemOffset = stream.Length + 8L;
		if (count > 0)
		{
			long lastOffset = this.offsets[count - 1];
			// The old last item's link, which pointed at the zero slot, is redirected to the new
			// item.
			stream.Position = lastOffset - 8L;
		}
		else
		{
			stream.Position = this.startPosition + 8L;
		}
		writer.Write(itemOffset);
		stream.Position = itemOffset - 8L;
		writer.Write(0L);
		ObjectSerializer.aaqh(item, typeof(T), writer);
		// A fresh zero slot; the new item's link is then pointed at it.
		writer.Write(0L);
		long nextOffset = stream.Position;
		stream.Position = itemOffset - 8L;
		writer.Write(nextOffset);
		stream.Position = nextOffset;
		this.offsets.Add(itemOffset);
	}
	/// <summary>
	/// Only the head link is zeroed; item bytes stay in the stream but can no longer be reached.
	/// </summary>
	public void Clear()
	{
		System.IO.Stream stream = this.reader.BaseStream;
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(this.reader.BaseStream);
		long savedPosition = stream.Position;
		stream.Position = this.startPosition + 8L;
		writer.Write(0L);
		stream.Position = savedPosition;
		this.offsets.Clear();
	}
	public void Insert(int index, T item)
	{
		// Any out-of-range index, negative ones included, appends instead of throwing.
		if (index < 0 || index >= this.Count)
		{
			this.Add(item);
			return;
		}
		System.IO.Stream stream = this.reader.BaseStream;
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(this.reader.BaseStream);
		long itemOffset = stream.Length + 8L;
		if (index > 0)
		{
			long previousOffset = this.offsets[index - 1];
			stream.Position = previousOffset - 8L;
		}
		else
		{
			stream.Position = this.startPosition + 8L;
		}
		long followingOffset = this.offsets[index];
		writer.Write(itemOffset);
		stream.Position = itemOffset - 8L;
		// The new item links to the item that held this index, splicing it into the chain; no zero
		// slot is needed because the chain continues.
		writer.Write(followingOffset);
		ObjectSerializer.aaqh(item, typeof(T), writer);
		this.offsets.Insert(index, itemOffset);
	}
	public bool Remove(T item)
	{
		int index = this.IndexOf(item);
		if (index < 0)
		{
			return false;
		}
		this.RemoveAt(index);
		return true;
	}
	public void RemoveAt(int index)
	{
		if (index < 0 || index >= this.Count)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		System.IO.Stream stream = this.reader.BaseStream;
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(this.reader.BaseStream);
		stream.Position = this.offsets[index] - 8L;
		// Reads the removed item's link so its predecessor, or the head, can skip over it; the
		// removed bytes stay in the stream.
		long nextOffset = this.reader.ReadInt64();
		if (index > 0)
		{
			stream.Position = this.offsets[index - 1] - 8L;
		}
		else
		{
			stream.Position = this.startPosition + 8L;
		}
		writer.Write(nextOffset);
		this.offsets.RemoveAt(index);
	}
	public static System.Collections.Generic.IList<T> Create(System.Collections.Generic.IList<T> items, System.IO.BinaryWriter writer, BlockKind kind)
	{
		return new StreamBackedList<T>(items, writer, kind);
	}
	public static System.Collections.Generic.IList<T> Open(System.IO.BinaryReader reader)
	{
		return new StreamBackedList<T>(reader);
	}
	private T GetItemAt(int index)
	{
		return this[index];
	}
}
