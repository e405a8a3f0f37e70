/*
 * Stores a list's items in a seekable stream as a singly linked chain of records, and keeps an
 * in-memory list of each record's data offset so that reads seek straight to an item. Create
 * writes a header (the end position, then the head link) followed by records, each an 8-byte link
 * to the next record's data and then the serialized value; the chain ends in a record whose link
 * is zero. Open walks that chain to rebuild the offsets. Add and Insert append new records at the
 * stream's end and relink their neighbours, while RemoveAt and Clear only rewrite links, so
 * removed bytes stay in the stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class BinaryStreamList<T0> : IList<T0>, ICollection<T0>, IEnumerable<T0>, IEnumerable
{
	/// <summary>
	/// Data position of each live item, in list order; every mutation updates it to match the chain
	/// in the stream.
	/// </summary>
	private readonly List<long> offsets;

	private readonly BinaryReader reader;

	private readonly long startPosition;

	private readonly long endPosition;

	private BinaryStreamList(IList<T0> list, BinaryWriter writer)
	{
		int count = list.Count;
		offsets = new List<long>();
		Stream stream = writer.BaseStream;
		startPosition = stream.Position;
		reader = new BinaryReader(stream);
		// Placeholder for the end position, patched once the records are written and the length is
		// known.
		writer.Write(0L);
		// Tracks the link field that must point to the next record; it starts at the head link.
		long linkPosition = stream.Position;
		writer.Write(0L);
		if (count > 0)
		{
			Type itemType = typeof(T0);
			for (int i = 0; i < count; i++)
			{
				// The next record's data sits after its own 8-byte link, e.g. the stream at 16
				// puts the link at 16 and the data at 24.
				long itemPosition = stream.Position + 8L;
				stream.Position = linkPosition;
				writer.Write(itemPosition);
				linkPosition = itemPosition - 8L;
				stream.Position = linkPosition;
				writer.Write(0L);
				offsets.Add(itemPosition);
				TypedValueSerializer.WriteValue(list[i], itemType, writer);
				// This record's link points past the following 8 bytes, which hold the next
				// record's link.
				long nextPosition = stream.Position + 8L;
				stream.Position = itemPosition - 8L;
				writer.Write(nextPosition);
				stream.Position = nextPosition - 8L;
			}
			// Terminator link: the reader stops at a zero link without counting that record.
			writer.Write(0L);
		}
		endPosition = stream.Position;
		stream.Position = startPosition;
		writer.Write(endPosition);
		stream.Position = endPosition;
	}

	private BinaryStreamList(BinaryReader reader)
	{
		Stream baseStream = reader.BaseStream;
		startPosition = baseStream.Position;
		endPosition = reader.ReadInt64();
		offsets = new List<long>();
		this.reader = reader;
		long position = reader.ReadInt64();
		long next;
		// A position counts as an item only when its own link is positive. The terminator's zero
		// link ends the walk, and an empty list's zero head skips the loop.
		for (; position > 0L; position = next)
		{
			baseStream.Position = position - 8L;
			next = reader.ReadInt64();
			if (next <= 0L)
			{
				break;
			}
			offsets.Add(position);
		}
		baseStream.Position = endPosition;
	}

	public int Count
	{
		get
		{
			return offsets.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return !reader.BaseStream.CanWrite;
		}
	}

	public T0 this[int index]
	{
		get
		{
			long position = offsets[index];
			// Restores the caller's stream position even when deserialization throws.
			long position2 = reader.BaseStream.Position;
			reader.BaseStream.Position = position;
			try
			{
				return (T0)TypedValueSerializer.ReadValue(typeof(T0), reader);
			}
			finally
			{
				reader.BaseStream.Position = position2;
			}
		}
		set
		{
			// For the last index, Count has dropped after RemoveAt, so Insert falls back to Add
			// and the item still lands last.
			RemoveAt(index);
			Insert(index, value);
		}
	}

	public IEnumerator<T0> GetEnumerator()
	{
		int count = Count;
		// Count is captured once, and each step reads an item through the indexer.
		return SequenceFactory.CreateRange(0, count).dvos<T0>(new ValueConverter5<int, T0>(GetItem)).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public bool Contains(T0 item)
	{
		using (IEnumerator<T0> enumerator = GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (object.Equals(enumerator.Current, item))
				{
					return true;
				}
			}
		}
		return false;
	}

	public void CopyTo(T0[] array, int arrayIndex)
	{
		if (array.Length - arrayIndex < Count)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923689258));
		}
		foreach (T0 item in this)
		{
			array[arrayIndex++] = item;
		}
	}

	public int IndexOf(T0 item)
	{
		int num = 0;
		using (IEnumerator<T0> enumerator = GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (object.Equals(enumerator.Current, item))
				{
					return num;
				}
				num++;
			}
		}
		return -1;
	}

	public void Add(T0 item)
	{
		Stream baseStream = reader.BaseStream;
		BinaryWriter binaryWriter = new BinaryWriter(reader.BaseStream);
		int num = Count;
		// The new record goes at the current stream end: its link at Length and its data 8 bytes
		// later.
		long num2 = baseStream.Length + 8L;
		if (num > 0)
		{
			long position = offsets[num - 1];
			baseStream.Position = position - 8L;
		}
		else
		{
			baseStream.Position = startPosition + 8L;
		}
		// Redirects the last item's link (or the head when the list is empty) from the old
		// terminator to the new record.
		binaryWriter.Write(num2);
		baseStream.Position = num2 - 8L;
		binaryWriter.Write(0L);
		TypedValueSerializer.WriteValue(item, typeof(T0), binaryWriter);
		// Writes a new zero-link terminator; the new record's link is then patched to point past
		// it.
		binaryWriter.Write(0L);
		long position2 = baseStream.Position;
		baseStream.Position = num2 - 8L;
		binaryWriter.Write(position2);
		baseStream.Position = position2;
		offsets.Add(num2);
	}

	public void Clear()
	{
		Stream baseStream = reader.BaseStream;
		BinaryWriter binaryWriter = new BinaryWriter(reader.BaseStream);
		long position = baseStream.Position;
		// Zeroing the head link empties the chain, but the record bytes are not erased.
		baseStream.Position = startPosition + 8L;
		binaryWriter.Write(0L);
		baseStream.Position = position;
		offsets.Clear();
	}

	public void Insert(int index, T0 item)
	{
		// An index out of range, including Count, appends instead of throwing.
		if (index < 0 || index >= Count)
		{
			Add(item);
			return;
		}
		Stream baseStream = reader.BaseStream;
		BinaryWriter binaryWriter = new BinaryWriter(reader.BaseStream);
		long num = baseStream.Length + 8L;
		if (index > 0)
		{
			long num2 = offsets[index - 1];
			baseStream.Position = num2 - 8L;
		}
		else
		{
			baseStream.Position = startPosition + 8L;
		}
		long num3 = offsets[index];
		binaryWriter.Write(num);
		baseStream.Position = num - 8L;
		// The new record links to the item that was at index, which therefore shifts to index+1.
		binaryWriter.Write(num3);
		TypedValueSerializer.WriteValue(item, typeof(T0), binaryWriter);
		offsets.Insert(index, num);
	}

	public bool Remove(T0 item)
	{
		int num = IndexOf(item);
		if (num < 0)
		{
			return false;
		}
		RemoveAt(num);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= Count)
		{
			throw new ArgumentOutOfRangeException();
		}
		Stream baseStream = reader.BaseStream;
		BinaryWriter binaryWriter = new BinaryWriter(reader.BaseStream);
		// Reads the removed record's link so the predecessor can skip straight to its successor.
		baseStream.Position = offsets[index] - 8L;
		long num = reader.ReadInt64();
		if (index > 0)
		{
			baseStream.Position = offsets[index - 1] - 8L;
		}
		else
		{
			baseStream.Position = startPosition + 8L;
		}
		binaryWriter.Write(num);
		offsets.RemoveAt(index);
	}

	public static IList<T0> Create(IList<T0> list, BinaryWriter writer)
	{
		return new BinaryStreamList<T0>(list, writer);
	}

	public static IList<T0> Open(BinaryReader reader)
	{
		return new BinaryStreamList<T0>(reader);
	}

	private T0 GetItem(int i)
	{
		return this[i];
	}
}
