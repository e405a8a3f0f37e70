/*
 * Presents a read-only, seekable view of a byte range stored as fixed-size blocks inside a base
 * stream. Read limits each request to the bytes left before Length and copies one block at a time,
 * getting each block from GetCurrentBlock. LoadBlock seeks the base stream to a block's offset,
 * reads one block and keeps it in a small dictionary cache keyed by block index. Position is the
 * only state that Read advances. Seek and the Position setter change it without touching the base
 * stream, which is repositioned in LoadBlock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using ZenbeMex.XAttr;

internal sealed partial class BlockCachedStream : Stream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long position;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly uint firstBlock;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BlockTable blockTable;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int blockSize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Dictionary<long, byte[]> blockCache = new Dictionary<long, byte[]>(10);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream baseStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int cachedBlockIndex = int.MinValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint cachedBlock;

	public override bool CanRead
	{
		[XAttrSequencePoint]
		get
		{
			return true;
		}
	}

	public override bool CanSeek
	{
		[XAttrSequencePoint]
		get
		{
			return true;
		}
	}

	public override bool CanWrite
	{
		[XAttrSequencePoint]
		get
		{
			return false;
		}
	}

	public override long Length
	{
		[XAttrSequencePoint]
		get
		{
			return length;
		}
	}

	public override long Position
	{
		[XAttrSequencePoint]
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}

	/// <summary>
	/// The length arrives as an int and is stored as a long. Position starts at zero, so the first
	/// Read begins at the start of the range.
	/// </summary>
	internal BlockCachedStream(Stream stream, BlockTable table, uint firstBlock, int length, int blockSize)
	{
		blockTable = table;
		this.length = length;
		this.firstBlock = firstBlock;
		baseStream = stream;
		this.blockSize = blockSize;
		position = 0L;
	}

	public override void Flush()
	{
		throw new NotSupportedException();
	}

	public override void Close()
	{
		base.Close();
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		switch (origin)
		{
		case SeekOrigin.Begin:
			position = offset;
			break;
		case SeekOrigin.Current:
			position += offset;
			break;
		case SeekOrigin.End:
			// Offset is added to the length: Seek(-10, End) with length 100 gives position 90.
			position = length + offset;
			break;
		}
		return position;
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Returns -1 when Read copies nothing, which happens when Position is at or past Length.
	/// </summary>
	public override int ReadByte()
	{
		byte[] buffer = new byte[1];
		if (Read(buffer, 0, 1) == 0)
		{
			return -1;
		}
		return buffer[0];
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		// Limits the request to the bytes left, and the next line keeps it from going negative
		// past the end. For example, length 100, position 90 and count 20 give 10 bytes; position
		// 120 gives 0, and the loop never runs.
		int toRead = Math.Min(count, (int)(length - position));
		toRead = Math.Max(toRead, 0);
		long copied = 0L;
		int destIndex = offset;
		// Each pass copies at most up to the end of the current block. With blockSize 512,
		// position 500 and 30 bytes to read, the first pass copies 12 bytes and moves to offset
		// 512. The next pass starts the following block at offset 0 and copies the remaining 18.
		while ((long)toRead > copied)
		{
			byte[] block = GetCurrentBlock();
			// This is the offset inside the current block. For example, position 1300 with
			// blockSize 512 gives 276.
			int blockOffset = (int)position % blockSize;
			long chunk = Math.Min(blockSize - blockOffset, toRead - copied);
			Array.Copy(block, blockOffset, buffer, destIndex, chunk);
			position += chunk;
			copied += chunk;
			destIndex += (int)chunk;
		}
		return (int)copied;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

	public override void WriteByte(byte value)
	{
		throw new NotSupportedException(StringTable.GetString(1247182462));
	}

	/// <summary>
	/// Two values end a chain: uint.MaxValue and the value one below it.
	/// </summary>
	private static bool IsEndOfChain(uint block)
	{
		if (block != 4294967294u)
		{
			return block == uint.MaxValue;
		}
		return true;
	}

	/// <summary>
	/// Moves the base stream's position to the block's offset and then reads blockSize bytes from
	/// there. The block is cached under index, not under the block number.
	/// </summary>
	private byte[] LoadBlock(long index, uint block)
	{
		BinaryReader reader = new BinaryReader(baseStream);
		baseStream.Position = BlockMath.GetBlockOffset(block, blockSize);
		byte[] data = reader.ReadBytes(blockSize);
		// Once the cache holds more than 10 entries, it drops the first key the enumeration yields
		// before adding, so it never holds more than 11. The break is required because removing an
		// entry while a Dictionary is being enumerated would make the next MoveNext throw.
		if (blockCache.Count > 10)
		{
			foreach (long key in blockCache.Keys)
			{
				blockCache.Remove(key);
				break;
			}
		}
		// Add throws if index is already cached, so callers must load only blocks that are not in
		// the cache.
		blockCache.Add(index, data);
		return data;
	}
}
