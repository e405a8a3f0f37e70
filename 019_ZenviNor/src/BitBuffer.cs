using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Represents a BIT ARRAY.
/// </summary>
internal sealed class BitBuffer : IEnumerable<bool>
{
	/// <summary>
	/// is readonly
	/// </summary>
	private readonly bool isReadOnly = false;

	/// <summary>
	/// Set only by the stream constructor; when set, bits come from this reader rather than from
	/// the containers.
	/// </summary>
	private readonly IPositionable reader;

	/// <summary>
	/// Bit offset of this view into the shared containers, so a slice reads the parent's bytes
	/// without copying.
	/// </summary>
	private readonly long offset;
	/// <summary>
	/// Length in bits
	/// </summary>
	private long length;

	/// <summary>
	/// Will be used only if <see cref="isReadOnly"/> equals <c>false</c>
	/// </summary>
	private List<byte[]> containers;

	/// <summary>
	/// If equals <c>true</c>, first byte to store will be the first active. All other in left direction
	/// If equals <c>false</c>, first active byte to store will be the latest one. All others in right direction
	/// </summary>
	private readonly bool isFirstActiveFirst = false;

	/// <summary>
	/// Returns a sub-part of a bit array
	/// </summary>
	/// <param name="source">source bit array</param>
	/// <param name="bitOffset">Offset in bits from the start</param>
	/// <param name="bitLength">Length in bits</param>
	/// <returns>a new instance</returns>
	public BitBuffer(BitBuffer source, long bitOffset, long bitLength)
	{
		if (source == null)
		{
			throw new ArgumentNullException(@"source");
		}

		if (bitLength < 0)
		{
			throw new ArgumentOutOfRangeException(@"bitLength", @"length can't be less than 0");
		}

		if (bitOffset < 0)
		{
			throw new ArgumentOutOfRangeException(@"bitOffset", @"offset can't be less than 0");
		}

		if (source.length < bitOffset + bitLength)
		{
			throw new ArgumentOutOfRangeException(@"bitOffset", @"offset + length can't be bigger than the original bit array");
		}

		// Offsets add up, so a slice of a slice still indexes the same root containers, and writes
		// through it reach the source.
		this.offset = source.offset + bitOffset;
		this.length = bitLength;
		this.containers = source.containers;
		this.isFirstActiveFirst = source.isFirstActiveFirst;

		this.reader = source.reader;
		this.isReadOnly = source.isReadOnly;
	}

	public BitBuffer(byte[] buffer, bool isFirstActiveFirst = false)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException("buffer");
		}

		// Bytes are held in 128-byte blocks. For example, 300 bytes give 2 full blocks plus 1
		// partly filled block, zero-padded to 128.
		var containersLn = buffer.Length / 128;
		if ((buffer.Length % 128) > 0)
		{
			containersLn++;
		}

		this.containers = new List<byte[]>();
		int bytesCountToCopy = buffer.Length;
		for (int i = 0; i < containersLn; i++)
		{
			var containerSize = Math.Min(bytesCountToCopy, 128);
			bytesCountToCopy -= containerSize;

			var buffToAdd = new byte[128];

			Array.Copy(buffer, i * 128, buffToAdd, 0, containerSize);
			this.containers.Add(buffToAdd);
		}

		this.offset = 0;
		this.length = buffer.Length * 8L;
		this.isFirstActiveFirst = isFirstActiveFirst;
	}

	public BitBuffer(byte[] buffer, long start, long end, bool isFirstActiveFirst = false)
	{
		// Here start & end are bits but buffer.Length - bytes. To intersect we need this
		if (buffer == null)
		{
			throw new ArgumentNullException("buffer");
		}

		if (end < 0)
		{
			throw new ArgumentOutOfRangeException(@"end", @"length can't be less than 0");
		}

		if (start < 0)
		{
			throw new ArgumentOutOfRangeException(@"start", @"offset can't be less than 0");
		}

		// The byte count covers start plus end bits, rounded up. For example, start 3 and end 10
		// need 2 bytes.
		long bytes = ((end + start) / 8);
		if (((end + start) % 8) > 0)
		{
			bytes++;
		}

		if (bytes > buffer.Length)
		{
			// Rejects a bit range that would run past the supplied bytes.
			throw new ArgumentOutOfRangeException(@"end", @"Count of bits is greater than this count of its");
		}

		long bytesCount = (bytes / 128);
		if ((bytes % 128) > 0)
		{
			bytesCount++;
		}

		this.containers = new List<byte[]>();
		// Only the bytes covering start plus end are copied; any trailing bytes of the buffer are
		// ignored.
		int bytesCountToCopy = (int)bytes;
		for (int i = 0; i < bytesCount; i++)
		{
			var containerSize = Math.Min(bytesCountToCopy, 128);
			bytesCountToCopy -= containerSize;

			var buffToAdd = new byte[128];

			Array.Copy(buffer, i * 128, buffToAdd, 0, containerSize);
			this.containers.Add(buffToAdd);
		}

		// Here end is kept as the bit length, not as an end position.
		this.offset = start;
		this.length = end;
		this.isFirstActiveFirst = isFirstActiveFirst;
	}

	public BitBuffer(long bitLength, bool isFirstActiveFirst = false)
	{
		if (bitLength < 0)
		{
			throw new ArgumentOutOfRangeException(@"bitLength", @"length can't be less than 0");
		}
		long bytesNeeded = bitLength / 8;
		if ((bitLength % 8) > 0)
		{
			bytesNeeded++;
		}
		// Guards the int casts and array sizes used further on.
		if (bytesNeeded > Int32.MaxValue)
		{
			throw new NotSupportedException("Possible memory allocation, which value is bigger than int.MaxValue");
		}
		long containersLn = bytesNeeded / 128;
		if ((bytesNeeded % 128) > 0)
		{
			containersLn++;
		}

		this.containers = new List<byte[]>();
		for (int i = 0; i < containersLn; i++)
		{
			var buffToAdd = new byte[128];
			this.containers.Add(buffToAdd);
		}

		this.length = bitLength;
		this.isFirstActiveFirst = isFirstActiveFirst;
	}

	public BitBuffer(IPositionable reader)
	{
		this.reader = reader;
		// Length comes from the reader's current position, taken as a byte count and turned into
		// bits.
		this.length = reader.GetPosition() * 8;

		this.isReadOnly = true;
	}

	private BitBuffer(List<byte[]> list, int bitOffset, long length, bool first)
	{
		this.containers = list;
		this.offset = bitOffset;
		this.length = length;
		this.isFirstActiveFirst = first;
	}

	/// <summary>
	/// Total length of current bit array. It is const time operation
	/// </summary>
	public long GetBitLength()
	{
		return this.length;
	}

	public bool this[long index]
	{
		get
		{
			CheckIndex(index); // Will throw ArgumentOutOfRangeException exception if needed
			Tuple<int, int> t = GetIndexes(index);
			if (this.isReadOnly) // Getting bit from file stream
			{
				// In read-only mode the result of TrySetPosition is returned as the bit value, and
				// the index from GetIndexes is not used.
				return this.reader.TrySetPosition(this.offset + index);
			}

			return GetBit(this.containers[t.Item1][t.Item2], GetAdditionalIndex(index));
		}
		set
		{
			CheckIndex(index); // Will throw ArgumentOutOfRangeException exception if needed

			if (this.isReadOnly) // Getting bit from file stream
			{
				// The setter always throws for a stream-backed buffer.
				throw new CadException("File stream is for read only access");
			}

			Tuple<int, int> t = GetIndexes(index);
			int bitIndex = GetAdditionalIndex(index);
			this.containers[t.Item1][t.Item2] = value ? SetBit(this.containers[t.Item1][t.Item2], bitIndex) : ClearBit(this.containers[t.Item1][t.Item2], bitIndex);
		}
	}

	/// <summary>
	/// Returns a sub-part of a bit array
	/// </summary>
	/// <param name="bitOffset">Offset in bits from the start</param>
	/// <param name="bitLength">Length in bits</param>
	/// <returns>a new instance</returns>
	public BitBuffer Slice(long bitOffset, long bitLength)
	{
		if (this.isReadOnly)
		{
			throw new CadException("Stream doesn't support this operation");
		}

		// Offset is measured from the start of the shared blocks, so this view's own offset is
		// added first.
		int startByte = (int)((this.offset + bitOffset) / 8);
		int startBit = (int)((this.offset + bitOffset) % 8);

		int part1Ind = startByte / 128;
		// Bit offset inside the first shared block. For example, offset plus bitOffset 1030 gives
		// byte 128, block 1, and part2Of 6.
		int part2Of = (startByte % 128) * 8 + startBit;

		long bitsCount = (part2Of + bitLength);
		long bytesCount = (bitsCount / 8);
		if ((bitsCount % 8) > 0)
		{
			bytesCount++;
		}
		if (bytesCount > int.MaxValue)
		{
			throw new NotSupportedException("Possible memory allocation, which value is bigger than int.MaxValue");
		}

		int part2Ln = (int)(bytesCount / 128);
		if ((bytesCount % 128) > 0)
		{
			part2Ln++;
		}

		if (this.containers.Count < part1Ind + part2Ln)
		{
			throw new Exception("Bit array is too small");
		}

		var newList = new List<byte[]>();

		// The new buffer shares the same block arrays, so writes through the slice change this
		// buffer.
		for (int i = 0; i < part2Ln; i++)
		{
			var bytes = this.containers[i + part1Ind];

			newList.Add(bytes);
		}

		return new BitBuffer(newList, part2Of, bitLength, this.isFirstActiveFirst);
	}

	public void Extend(long length)
	{
		if (this.isReadOnly)
		{
			throw new CadException("Stream doesn't support this operation");
		}

		// Bits still free in the allocated blocks after the current view end. When they suffice,
		// no allocation happens.
		long availbleLength = this.containers.Count * 128 * 8 - this.offset - this.length;
		if (availbleLength >= length)
		{
			this.length += length;
			return;
		}

		// The cast to int limits a single extension to what fits in int bytes.
		int bytesNeeded = (int)((length - availbleLength) / 8);
		if (((length - availbleLength) % 8) > 0)
		{
			bytesNeeded++;
		}

		int containersLn = bytesNeeded / 128;
		if ((bytesNeeded % 128) > 0)
		{
			containersLn++;
		}

		for (int i = 0; i < containersLn; i++)
		{
			var buffToAdd = new byte[128];
			this.containers.Add(buffToAdd);
		}
		this.length += length;
	}

	private static byte SetBit(byte source, int bitIndex)
	{
		return (byte)(source | (1 << bitIndex));
	}

	private static byte ClearBit(byte source, int bitIndex)
	{
		return (byte)(source & ~(1 << bitIndex));
	}

	private static bool GetBit(byte source, int bitIndex)
	{
		return (source & (1 << bitIndex)) != 0;
	}

	private Tuple<int, int> GetIndexes(long ind)
	{
		int indInBytes = (int)((this.offset + ind) / 8);
		return new Tuple<int, int>(indInBytes / 128, indInBytes % 128);
	}

	private int GetAdditionalIndex(long ind)
	{
		// Bit order inside a byte: with isFirstActiveFirst set, index 0 maps to the high bit (7),
		// otherwise to the low bit (0).
		int indLeft = (int)((this.offset + ind) % 8);
		if (!this.isFirstActiveFirst)
		{
			return indLeft;
		}

		return 7 - indLeft;
	}

	private void CheckIndex(long ind)
	{
		// Valid indexes are 0 to length-1; on an empty buffer every index throws.
		if (ind < 0 || ind > this.length - 1)
		{
			throw new ArgumentOutOfRangeException(@"index", @"index was out of range");
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		for (long i = 0; i < length; i++)
		{
			yield return this[i];
		}
	}

	IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
	{
		for (long i = 0; i < length; i++)
		{
			yield return this[i];
		}
	}

	public void CopyTo(BitBuffer array, long startIndex)
	{
		for (long i = 0; i < length; i++)
		{
			array[startIndex + i] = this[i];
		}
	}

	public void CopyTo(bool[] array, long startIndex)
	{
		for (long i = 0; i < length; i++)
		{
			array[startIndex + i] = this[i];
		}
	}

	/// <summary>
	/// Returns a bit array in A ROW without first bits before start
	/// </summary>
	/// <param name="start">Start index (from zero)</param>
	public byte[] ToBytes(long start)
	{
		// When the start is not on a byte boundary, the bits are first copied one by one into a
		// fresh aligned buffer, which then takes the fast block-copy path.
		if (((this.offset + start) % 8) > 0)
		{
			// The new buffer takes the bit order of this buffer.
			var shifted = new BitBuffer(this.length - start, this.isFirstActiveFirst);
			for (long i = 0; i < shifted.GetBitLength(); i++)
			{
				shifted[i] = this[start + i];
			}

			return shifted.ToBytes(0);
		}

		int startByte = (int)((this.offset + start) / 8);
		int startContainer = startByte / 128;

		long bytesCount = (this.length - start) / 8;

		startByte = startByte % 128;

		if (((this.length - start) % 8) > 0)
		{
			bytesCount++;
		}
		if (bytesCount > int.MaxValue)
		{
			throw new NotSupportedException("Possible memory allocation, which value is bigger than int.MaxValue");
		}

		int containersLn = (int)((bytesCount + startByte) / 128);
		if (((bytesCount + startByte) % 128) > 0)
		{
			containersLn++;
		}

		if (this.containers.Count < startContainer + containersLn)
		{
			throw new Exception("Bit array is too small");
		}

		byte[] resBytes = new byte[bytesCount];
		int offset = 0;
		for (int i = 0; i < containersLn; i++)
		{
			var bytes = this.containers[i + startContainer];

			// The first block is read from startByte and later blocks from 0. The last block is
			// capped by the bytes still remaining.
			int bytesToAdd = (int)Math.Min(bytesCount, 128 - startByte);

			Array.Copy(bytes, startByte, resBytes, offset, bytesToAdd);
			offset += bytesToAdd;

			startByte = 0;
			bytesCount = bytesCount - bytesToAdd;
		}

		return resBytes;
	}
}
