/*
 * Cache entry store backed by two files: a segment file of length-prefixed blocks and an index
 * file of 4-byte little-endian entries. Read-only streams are opened lazily and kept under
 * syncRoot. OnAfterWrite and Reset raise useCount, Flush and Release lower it, and both streams
 * close when it drops to zero. A failed read calls Validate, which zeroes the count and closes the
 * streams. ReadHeadBlock needs the buffer that Reset allocates and Release drops.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class SegmentedDataStore : CacheEntryStore
{
	private readonly TempFileAllocator tempFiles;

	private string segmentFile;

	private string indexFile;

	private FileStream segmentStream;

	private FileStream indexStream;

	/// <summary>
	/// Count of open users of the cached streams; it is clamped so it never stays below zero.
	/// </summary>
	private int useCount;

	/// <summary>
	/// Reusable read buffer for ReadHeadBlock, null except between Reset and Release.
	/// </summary>
	private byte[] buffer;

	/// <summary>
	/// Scratch space for 4-byte length and index reads, shared under syncRoot.
	/// </summary>
	private byte[] header = new byte[4];

	private readonly object syncRoot = new object();

	public SegmentedDataStore(TempFileAllocator tempFiles, int index, int segmentStart, int segmentSize, string segmentFullFilename, string indexFullFilename)
		: base(index, segmentStart, segmentSize)
	{
		this.tempFiles = tempFiles;
		segmentFile = segmentFullFilename;
		indexFile = indexFullFilename;
	}

	public SegmentedDataStore(TempFileAllocator tempFiles, int index, int segmentStart, int segmentSize, string segmentFullFilename, string indexFullFilename, int[] indexes)
		: base(index, segmentStart, segmentSize)
	{
		this.tempFiles = tempFiles;
		segmentFile = segmentFullFilename;
		// The index array is written to a new temporary file, and the path the allocator returns
		// is kept as the index file.
		indexFile = CreateIndexFile(tempFiles, indexFullFilename, indexes);
	}

	public override string GetBodyFile()
	{
		return segmentFile;
	}

	public override string GetHeadFile()
	{
		return indexFile;
	}

	public override void Dispose()
	{
		if (header != null)
		{
			header = null;
			buffer = null;
		}
		if (segmentStream != null)
		{
			segmentStream.Dispose();
			segmentStream = null;
		}
		if (indexStream != null)
		{
			indexStream.Dispose();
			indexStream = null;
		}
	}

	public override long GetLength()
	{
		return new FileInfo(segmentFile).Length;
	}

	public override BlockWriter OpenSubStore(string name)
	{
		return NamedStream.Open(tempFiles, name);
	}

	public override void OnBeforeWrite()
	{
		base.OnBeforeWrite();
		// Removes any earlier segment file before new data is written; File.Delete does nothing
		// when the file is absent.
		File.Delete(segmentFile);
	}

	public override void OnAfterWrite()
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			useCount++;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public override void Flush()
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			useCount--;
			// The streams close only when the last user leaves. A call that would take the count
			// to -1 sets it back to 0.
			if (useCount == 0)
			{
				if (segmentStream != null)
				{
					segmentStream.Dispose();
					segmentStream = null;
				}
				if (indexStream != null)
				{
					indexStream.Dispose();
					indexStream = null;
				}
			}
			else if (useCount < 0)
			{
				useCount = 0;
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public override void Reset()
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			useCount++;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
		// 2097152 bytes is 2 MiB; ReadHeadBlock replaces the buffer with a larger one when a block
		// needs more.
		buffer = new byte[2097152];
	}

	public override void Release()
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			useCount--;
			if (useCount == 0)
			{
				if (segmentStream != null)
				{
					segmentStream.Dispose();
					segmentStream = null;
				}
				if (indexStream != null)
				{
					indexStream.Dispose();
					indexStream = null;
				}
			}
			else if (useCount < 0)
			{
				useCount = 0;
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
		buffer = null;
	}

	public override void SetBodyPath(string path)
	{
		// The field changes only after the move succeeds, so a failed move keeps the old path.
		File.Move(segmentFile, path);
		segmentFile = path;
	}

	public override void SetHeadPath(string path)
	{
		File.Move(indexFile, path);
		indexFile = path;
	}

	public override int[] ReadAllEntries()
	{
		return CacheEntryStore.ReadIndexFile(indexFile, base.blockSize);
	}

	public override int GetSize(int index)
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			// Indexes up to and including blockSize are read; larger ones return -1, as does a
			// read past the end of the index file.
			if (index > base.blockSize)
			{
				return -1;
			}
			if (indexStream == null)
			{
				indexStream = new FileStream(indexFile, FileMode.Open, FileAccess.Read);
			}
			// Entry n sits at byte n*4, so index 3 is at offset 12, stored little-endian.
			int position = index * 4;
			indexStream.Position = position;
			if (indexStream.Read(header, 0, 4) < 4)
			{
				return -1;
			}
			return header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public override byte[] ReadBodyBlock(int position)
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			Stream stream = OpenSegmentStream();
			stream.Position = position;
			if (stream.Read(header, 0, 4) < 4)
			{
				throw new InvalidOperationException("The segment data is corrupted.");
			}
			// Block lengths in the segment file are big-endian, unlike the index entries: bytes 00
			// 00 01 00 give 256.
			byte[] array = new byte[(header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3]];
			stream.Read(array, 0, array.Length);
			return array;
		}
		catch (Exception)
		{
			// Any failure closes both streams and resets the use count before rethrowing, so the
			// next read reopens the file.
			Validate();
			throw;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public override int GetHeadSize(int index)
	{
		return 0;
	}

	public override byte[] ReadHeadBlock(int position)
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			Stream stream = OpenSegmentStream();
			stream.Position = position;
			stream.Read(header, 0, 4);
			int num = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
			// The returned array is the shared buffer, with the prefix in bytes 0–3 and then num
			// data bytes. It may be longer than num+4 and is overwritten by the next call, so
			// callers must take the length from the prefix.
			int num2 = num + 4;
			if (num2 > buffer.Length)
			{
				buffer = new byte[num2];
			}
			stream.Read(buffer, 4, num);
			buffer[0] = header[0];
			buffer[1] = header[1];
			buffer[2] = header[2];
			buffer[3] = header[3];
			return buffer;
		}
		catch (Exception)
		{
			Validate();
			throw;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public override int GetDataSize(int index)
	{
		return 0;
	}

	public static string CreateIndexFile(TempFileAllocator tempFiles, string indexFullFilename, int[] indexes)
	{
		KeyValuePair<string, FileStream> keyValuePair = tempFiles.CreateTempFile(indexFullFilename);
		byte[] bytes = CacheEntryStore.ToBytes(indexes);
		// The allocator's stream is disposed once the index bytes are written; only the path is
		// returned.
		using (Stream stream = keyValuePair.Value)
		{
			stream.Write(bytes, 0, bytes.Length);
		}
		return keyValuePair.Key;
	}

	public override void Validate()
	{
		// Runs without taking syncRoot and forces the count to zero whatever users are still open.
		useCount = 0;
		if (segmentStream != null)
		{
			segmentStream.Dispose();
			segmentStream = null;
		}
		if (indexStream != null)
		{
			indexStream.Dispose();
			indexStream = null;
		}
	}

	public override void SaveTo(string path)
	{
		// Copies both files to names built from path and the entry count, overwriting any existing
		// files.
		int i = GetEntryCount();
		string text = CacheEntryStore.CombineBodyPath(path, i);
		string text2 = CacheEntryStore.CombineHeadPath(path, i);
		File.Copy(segmentFile, text, overwrite: true);
		File.Copy(indexFile, text2, overwrite: true);
	}

	public static string CreateDataFile(TempFileAllocator tempFiles, string fileName)
	{
		KeyValuePair<string, FileStream> keyValuePair = tempFiles.CreateTempFile(fileName);
		// Only an empty file is created; its stream is closed at once.
		keyValuePair.Value.Dispose();
		return keyValuePair.Key;
	}

	private Stream OpenSegmentStream()
	{
		if (segmentStream == null)
		{
			// Opened once with FileShare.Read and reused until the count reaches zero or Validate
			// runs.
			segmentStream = new FileStream(segmentFile, FileMode.Open, FileAccess.Read, FileShare.Read);
		}
		return segmentStream;
	}
}
