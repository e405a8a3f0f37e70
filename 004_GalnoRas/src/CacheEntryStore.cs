/*
 * Abstract base for an indexed block store with a body blob and a head file of little-endian ints,
 * fixing entry count, maximum value and block size at construction. Static factories pick the
 * concrete store: BinaryBlobStore keeps bytes and index in memory, while SegmentedDataStore works
 * from paths or a directory through a TempFileAllocator. Subclasses supply block access and
 * persistence. WriteEntry combines ReadBodyBlock and GetHeadSize to drive a RecordIndexReader, and
 * the virtual hooks do nothing by default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

internal abstract class CacheEntryStore : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly int entryCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly int maxValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly int blockSize;

	public abstract void Dispose();

	public abstract BlockWriter OpenSubStore(string name);

	public abstract long GetLength();

	public abstract int[] ReadAllEntries();

	public abstract int GetSize(int index);

	public abstract byte[] ReadBodyBlock(int index);

	public abstract int GetHeadSize(int index);

	public abstract byte[] ReadHeadBlock(int index);

	public abstract int GetDataSize(int index);

	public abstract void SaveTo(string path);

	protected CacheEntryStore(int entryCount, int maxValue, int blockSize)
	{
		this.entryCount = entryCount;
		this.maxValue = maxValue;
		this.blockSize = blockSize;
	}

	/// <summary>
	/// Shared zero-length result that ReadIndexFile returns when the head file yields fewer than
	/// four bytes.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int[] EmptyIndex = new int[0];

	public int GetEntryCount()
	{
		return entryCount;
	}

	public int GetMaxValue()
	{
		return maxValue;
	}

	public int GetBlockSize()
	{
		return blockSize;
	}

	public virtual string GetBodyFile()
	{
		return null;
	}

	public virtual string GetHeadFile()
	{
		return null;
	}

	public virtual void OnBeforeWrite()
	{
	}

	public virtual void OnAfterWrite()
	{
	}

	public virtual void Flush()
	{
	}

	public virtual void Reset()
	{
	}

	public virtual void Cleanup()
	{
	}

	/// <summary>
	/// Example: directory "d" and index 7 give d/index7.body with the platform separator; invariant
	/// culture keeps the digits free of locale formatting.
	/// </summary>
	public static string CombineBodyPath(string directory, int index)
	{
		string result = Path.Combine(directory, "index" + index.ToString(CultureInfo.InvariantCulture) + ".body");

		return result;
	}

	public static string CombineHeadPath(string directory, int index)
	{
		string result = Path.Combine(directory, "index" + index.ToString(CultureInfo.InvariantCulture) + ".head");

		return result;
	}

	public virtual void SetBodyPath(string path)
	{
	}

	public virtual void SetHeadPath(string path)
	{
	}

	public static CacheEntryStore CreateFromFile(bool inMemory, TempFileAllocator allocator, int maxValue, int count, string directory, int index)
	{
		string text = CombineBodyPath(directory, index);
		string text2 = CombineHeadPath(directory, index);
		CacheEntryStore result;

		// In memory, the whole body file is loaded and the head file is decoded into count + 1
		// ints; otherwise only the two paths are handed on.
		if (inMemory)
		{
			byte[] bytes = File.ReadAllBytes(text);
			int[] buffer = ReadIndexFile(text2, count);
			result = new BinaryBlobStore(index, maxValue, count, bytes, buffer);
		}
		else
		{
			result = new SegmentedDataStore(allocator, index, maxValue, count, text, text2);
		}

		return result;
	}

	public static CacheEntryStore CreateFromSource(TempFileAllocator allocator, string directory, IndexTable table, int count, int[] entries, int index)
	{
		CacheEntryStore result;

		// A writable header is serialized to bytes and held in memory; otherwise a segmented store
		// is built from the header's content type and the directory.
		if (table.Header.CanWrite)
		{
			result = new BinaryBlobStore(index, table.MaxValue, count, table.Header.ToByteArray(), entries);
		}
		else
		{
			result = new SegmentedDataStore(allocator, index, table.MaxValue, count, table.Header.GetContentType(), directory, entries);
		}

		return result;
	}

	/// <summary>
	/// Bytes needed per value; the bounds are strict, so 254 gives 1 but 255 gives 2, and 70000
	/// gives 3.
	/// </summary>
	public static int ComputeByteWidth(int value)
	{
		if (value < 255)
		{
			return 1;
		}

		if (value < 65535)
		{
			return 2;
		}

		if (value < 16777215)
		{
			return 3;
		}

		return 4;
	}

	public int GetValueByteWidth()
	{
		int result = ComputeByteWidth(maxValue);

		return result;
	}

	public void WriteEntry(SearchLog log, SearchOperation operation, int index, string text, short fieldId, int offset, Dictionary<int, KeyValuePair<int, int>> ranges, bool firstOption, bool secondOption)
	{
		// Reads the body block and head size for the entry index, then lets RecordIndexReader
		// parse them with this store's maxValue and the caller's search settings.
		byte[] array = ReadBodyBlock(index);
		int num = GetHeadSize(index);
		RecordIndexReader reader = new RecordIndexReader(operation, array, num, firstOption, fieldId, maxValue, secondOption, ranges, offset, log, text);
		reader.ReadEntries();
	}

	public virtual void Validate()
	{
	}

	public static byte[] ToBytes(int[] values)
	{
		// Each int becomes four bytes, lowest first; ReadIndexFile decodes the same layout.
		byte[] array = new byte[values.Length * 4];

		for (int i = 0; i < values.Length; i++)
		{
			int num = i * 4;
			int num2 = values[i];
			array[num] = (byte)num2;
			array[num + 1] = (byte)(num2 >> 8);
			array[num + 2] = (byte)(num2 >> 16);
			array[num + 3] = (byte)(num2 >> 24);
		}

		return array;
	}

	protected static int[] ReadIndexFile(string path, int count)
	{
		using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
		{
			// count + 1 values are read, one more than the entry count. A single Read call fills
			// the buffer, and positions it does not reach stay zero.
			int[] result = new int[count + 1];
			int num = (count + 1) * 4;
			byte[] array = new byte[num];

			if (stream.Read(array, 0, num) < 4)
			{
				return EmptyIndex;
			}

			for (int i = 0; i < result.Length; i++)
			{
				int num2 = i * 4;
				int num3 = array[num2] | (array[num2 + 1] << 8) | (array[num2 + 2] << 16) | (array[num2 + 3] << 24);
				result[i] = num3;
			}

			return result;
		}
	}
}
