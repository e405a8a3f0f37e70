/*
 * Stores each CacheItem's array of T as one block in a memory-mapped file and rebuilds the array
 * from that block. A block starts with an int index, a long block length and an int element count.
 * Next comes one int per element, which is -1 for the default value or a position in a list of
 * distinct values, and then that list as written by the formatter. A write passes EnsureCapacity
 * and then WriteBlock to Dispatcher2. EnsureCapacity places the block at the running writeOffset
 * and grows the stream when needed. WriteBlock copies the buffer into a view at the item's offset.
 * A read maps the item's offset and length, checks the header, and fills the item's array in
 * place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization;

internal sealed class MappedSerializer<T> : BaseSerializer<T>
{
	private readonly FormatterWrapper formatter;

	private readonly long growthMargin;

	private long writeOffset;

	public MappedSerializer(MappedFile file, SurrogateRegistry registry, long growthMargin)
		: base(file)
	{
		// A registry without a selector is rejected before any field is set.
		if (registry.GetSelector() == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405847610), ResourceStrings.GetString(-1405847603));
		}
		this.growthMargin = growthMargin;
		formatter = registry.GetSelector();
		// Only entries with a non-null surrogate are registered, and all of them use a context
		// with StreamingContextStates.All. With no surrogates at all, the formatter gets a null
		// selector.
		if (registry.GetSurrogates() != null && registry.GetSurrogates().Count > 0)
		{
			SurrogateSelector surrogateSelector = new SurrogateSelector();
			StreamingContext context = new StreamingContext(StreamingContextStates.All);
			IEnumerator<KeyValuePair<Type, ISerializationSurrogate>> enumerator = registry.GetSurrogates().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Type, ISerializationSurrogate> current = enumerator.Current;
					if (current.Value != null)
					{
						surrogateSelector.AddSurrogate(current.Key, context, current.Value);
					}
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
			formatter.VbiFd((ISurrogateSelector)surrogateSelector);
		}
		else
		{
			formatter.VbiFd((ISurrogateSelector)null);
		}
		writeOffset = 0L;
	}

	public override void SerializeItems(int index, CacheItem<T> item)
	{
		MemoryStreamBuffer buffer = new MemoryStreamBuffer();
		try
		{
			buffer.SetLength(12 + 4 * item.d().Length);
			BinaryWriter writer = new BinaryWriter(buffer);
			writer.Write(index);
			// Leaves 8 bytes after the index for the long block length, which is only known after
			// the formatter runs and is patched in further down.
			buffer.Seek(8L, SeekOrigin.Current);
			writer.Write(item.d().Length);
			T defaultValue = DefaultValues.d<T>();
			Dictionary<T, int> indices = new Dictionary<T, int>();
			List<T> distinctItems = new List<T>();
			int nextIndex = 0;
			for (int i = 0; i < item.d().Length; i++)
			{
				T element = item.d()[i];
				// Defaults are written as -1 and repeated values reuse their first position. For
				// example, [a, default, b, a] gives 0, -1, 1, 0 with the distinct list [a, b].
				if (object.Equals(element, defaultValue))
				{
					writer.Write(-1);
					continue;
				}
				if (indices.TryGetValue(element, out var existingIndex))
				{
					writer.Write(existingIndex);
					continue;
				}
				writer.Write(nextIndex);
				indices.Add(element, nextIndex);
				distinctItems.Add(element);
				nextIndex++;
			}
			formatter.VbiFd((Stream)buffer, (object)distinctItems);
			// Back-patches the total length at byte 4. buffer.Length is a long, so 8 bytes are
			// written, which matches the ReadInt64 check in ReadItems.
			buffer.Seek(4L, SeekOrigin.Begin);
			writer.Write(buffer.Length);
			// New space is reserved when item.c() is false or item.n() is smaller than the new
			// block. Otherwise the block overwrites its existing location.
			if (!item.c() || item.n() < buffer.Length)
			{
				Dispatcher2.B<CacheItem<T>, MemoryStreamBuffer>(new ThreeArgAction<MappedFile, CacheItem<T>, MemoryStreamBuffer>(this.EnsureCapacity), item, buffer);
			}
			item.b(buffer.Length);
			Dispatcher2.n<CacheItem<T>, MemoryStreamBuffer>(new ThreeArgAction<MappedFile, CacheItem<T>, MemoryStreamBuffer>(this.WriteBlock), item, buffer);
		}
		finally
		{
			((IDisposable)buffer).Dispose();
		}
	}

	public override void DeserializeItems(int index, CacheItem<T> item)
	{
		Dispatcher2.n<int, CacheItem<T>>(new ThreeArgAction<MappedFile, int, CacheItem<T>>(this.ReadBlock), index, item);
	}

	public override void OnResize(long size)
	{
	}

	private void EnsureCapacity(SeekableStream stream, CacheItem<T> item, MemoryStreamBuffer buffer)
	{
		// The block goes at the current writeOffset, and writeOffset then moves past it, so each
		// placement gets space after all earlier ones.
		item.m(writeOffset);
		// Grows by the block size plus growthMargin when the room left is too small. For example,
		// with a size of 100, writeOffset 90 and a 30-byte block, 10 < 30, so the new size is 130
		// + growthMargin.
		if (stream.d() - writeOffset < buffer.Length)
		{
			stream.cviFv(stream.d() + buffer.Length + growthMargin);
		}
		writeOffset += buffer.Length;
	}

	private void WriteBlock(MappedFile file, CacheItem<T> item, MemoryStreamBuffer buffer)
	{
		MemoryMappedViewStream view = file.d().CreateViewStream(item.B(), buffer.Length, MemoryMappedFileAccess.Write);
		try
		{
			// Rewinds because the back-patch left the position inside the header; the copy has to
			// start at byte 0.
			buffer.Seek(0L, SeekOrigin.Begin);
			buffer.CopyTo(view, (int)buffer.Length);
		}
		finally
		{
			IDisposable disposable = view;
			disposable.Dispose();
		}
	}

	private void ReadBlock(MappedFile file, int index, CacheItem<T> item)
	{
		MemoryMappedViewStream view = file.d().CreateViewStream(item.B(), item.n(), MemoryMappedFileAccess.Read);
		try
		{
			ReadItems(view, item, index);
		}
		finally
		{
			IDisposable disposable = view;
			disposable.Dispose();
		}
	}

	private void ReadItems(Stream stream, CacheItem<T> item, int index)
	{
		BinaryReader reader = new BinaryReader(stream);
		// The index, the stored length and the element count must all match the item, or a wrapped
		// StoreException is thrown before anything is assigned.
		if (reader.ReadInt32() != index)
		{
			throw StoreException.Wrap(new Exception(ResourceStrings.GetString(-1405847807)));
		}
		if (reader.ReadInt64() != item.n())
		{
			throw StoreException.Wrap(new Exception(ResourceStrings.GetString(-1405847712)));
		}
		int count = reader.ReadInt32();
		if (count != item.d().Length)
		{
			throw StoreException.Wrap(new Exception(ResourceStrings.GetString(-1405849406)));
		}
		int[] indices = new int[count];
		for (int i = 0; i < count; i++)
		{
			indices[i] = reader.ReadInt32();
		}
		// The distinct list follows the index table directly, so the stream position after the
		// loop is where the formatter has to read from.
		T[] distinctItems = ((List<T>)formatter.VbiFd(stream)).ToArray();
		var items = item.d();
		T defaultValue = DefaultValues.d<T>();
		for (int j = 0; j < items.Length; j++)
		{
			int itemIndex = indices[j];
			if (itemIndex == -1)
			{
				items[j] = defaultValue;
			}
			else
			{
				items[j] = distinctItems[itemIndex];
			}
		}
	}
}
