/*
 * Reads and writes single bits over a byte array, a window on another buffer, or DWG section data
 * that is read on demand, and enumerates owned CAD objects from four sxl sequences. BitBuffer
 * turns a bit index into a byte and a bit position by adding the start offset tmb and applying the
 * bit-order flag tme. When a buffer is backed by section data (tlz), reads go to tma and writes
 * throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Dxf.Core.FileFormats.Dwg.PageAndSection;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal partial class CadObjectWalker
{
	/// <summary>
	/// Yields items from cahf, then cagy, then blocks from cahg, then viewports from cahh; the
	/// typed foreach casts throw InvalidCastException on an element of another type.
	/// </summary>
	public virtual IEnumerable<CadBaseOwned> IEnumerable__GetEnumerator()
	{
		foreach (var item in sxl.cahf())
		{
			yield return item;
		}
		foreach (var item in sxl.cagy())
		{
			yield return item;
		}
		foreach (CadBlockTableObject block in sxl.cahg())
		{
			yield return block;
		}
		foreach (CadVportTableObject viewport in sxl.cahh())
		{
			yield return viewport;
		}
	}
}
internal sealed class BlockSectionReader : StreamSectionBase
{
	public BlockSectionReader(BitBuffer buffer, SectionHeader header, SectionStream stream, SectionContext context, SectionOptions options)
		: base(buffer, header, stream, context, options)
	{
	}

	protected override long ComputeDataSize(long totalSize, long offset, int pageCount, long position)
	{
		// Subtracts the offset and a fixed 16 from the total, so a total of 1000 with offset 100
		// gives 884.
		return totalSize - offset - 16;
	}

	protected override int GetSectionCount()
	{
		return cgum();
	}

	protected override long GetSectionLength()
	{
		return cguo();
	}

	protected override int GetHeaderSize()
	{
		return 0;
	}
}
internal sealed partial class BitBuffer : IEnumerable, IEnumerable<bool>
{
	public BitBuffer(BitBuffer source, long offset, long length)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringLookup.bfvu(-883030887));
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030940), StringLookup.bfvu(-883030929));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030955), StringLookup.bfvu(-883031008));
		}
		if (source.tmc < offset + length)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883031034), StringLookup.bfvu(-883031023));
		}
		// The window shares the source's bytes and mode, and its bit 0 is the source's bit at
		// offset; the check above keeps it inside the source's length.
		tmb = source.tmb + offset;
		tmc = length;
		tmd = source.tmd;
		tme = source.tme;
		tma = source.tma;
		tlz = source.tlz;
	}

	public BitBuffer(byte[] bytes, bool msbFirst = false)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringLookup.bfvu(-883030079));
		}
		tmd = bytes;
		tmb = 0L;
		tmc = bytes.Length * 8L;
		tme = msbFirst;
	}

	public BitBuffer(byte[] bytes, long offset, long length, bool msbFirst = false)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringLookup.bfvu(-883030068));
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030057), StringLookup.bfvu(-883030929));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030110), StringLookup.bfvu(-883031008));
		}
		// Rounds the end bit up to whole bytes, so offset 3 with length 10 needs 13 bits, which is
		// 2 bytes.
		long num = (length + offset) / 8;
		if ((length + offset) % 8 > 0)
		{
			num++;
		}
		if (num > bytes.Length)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030099), StringLookup.bfvu(-883030088));
		}
		tmd = bytes;
		tmb = offset;
		tmc = length;
		tme = msbFirst;
	}

	public BitBuffer(long length, bool msbFirst = false)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030173), StringLookup.bfvu(-883030929));
		}
		long num = length / 8;
		if (length % 8 > 0)
		{
			num++;
		}
		// A byte array can't have more than int.MaxValue elements.
		if (num > int.MaxValue)
		{
			throw new NotSupportedException(StringLookup.bfvu(-883030162));
		}
		tmc = length;
		tmd = new byte[num];
		tme = msbFirst;
	}

	public BitBuffer(IDwgSectionData sectionData)
	{
		tma = sectionData;
		// The bit length is eight times the section's length, and tmb stays 0.
		tmc = sectionData.GetLength() * 8;
		tlz = true;
	}

	public long GetBitLength()
	{
		return tmc;
	}

	public bool this[long index]
	{
		get
		{
			CheckIndex(index);
			if (!tlz)
			{
				return IsBitSet(tmd[GetByteIndex(index)], GetBitIndex(index));
			}
			// Section-backed reads pass the absolute bit position, start offset included, to the
			// section data.
			return tma.GetBit(tmb + index);
		}
		set
		{
			CheckIndex(index);
			if (tlz)
			{
				throw new CadException(StringLookup.bfvu(-883030178));
			}
			int num = GetByteIndex(index);
			int bit = GetBitIndex(index);
			tmd[num] = value ? SetBit(tmd[num], bit) : ClearBit(tmd[num], bit);
		}
	}

	private static byte SetBit(byte value, int bit)
	{
		return (byte)(value | (1 << bit));
	}

	private static byte ClearBit(byte value, int bit)
	{
		return (byte)(value & ~(1 << bit));
	}

	private static bool IsBitSet(byte value, int bit)
	{
		return (value & (1 << bit)) != 0;
	}

	private int GetByteIndex(long index)
	{
		return (int)((tmb + index) / 8);
	}

	private int GetBitIndex(long index)
	{
		// With tme false, bit 0 is the lowest bit of a byte; with tme true, position 2 maps to
		// mask bit 5.
		int result = (int)((tmb + index) % 8);
		if (!tme)
		{
			return result;
		}
		return 7 - result;
	}

	private void CheckIndex(long index)
	{
		// Valid indexes run from 0 to tmc - 1, so a zero-length buffer rejects every index.
		if (index < 0 || index > tmc - 1)
		{
			throw new ArgumentOutOfRangeException(StringLookup.bfvu(-883030248), StringLookup.bfvu(-883030301));
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		for (long i = 0L; i < tmc; i++)
		{
			yield return this[i];
		}
	}

	IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
	{
		for (long i = 0L; i < tmc; i++)
		{
			yield return this[i];
		}
	}

	public void CopyTo(BitBuffer destination, long offset)
	{
		// Each write goes through the destination's indexer, which throws if offset + tmc exceeds
		// its length or if it is section-backed.
		for (long num = 0L; num < tmc; num++)
		{
			destination[offset + num] = this[num];
		}
	}

	public void CopyTo(bool[] destination, long offset)
	{
		for (long num = 0L; num < tmc; num++)
		{
			destination[offset + num] = this[num];
		}
	}

	public byte[] Slice(long offset)
	{
		// The new buffer uses the default low-bit-first order whatever this buffer's order is, and
		// it zero-pads its last byte. For example, 20 remaining bits give 3 bytes. An offset past
		// the end gives a negative length, which throws.
		BitBuffer buffer = new BitBuffer(tmc - offset);
		for (long num = 0L; num < buffer.GetBitLength(); num++)
		{
			buffer[num] = this[offset + num];
		}
		return buffer.tmd;
	}
}
