/*
 * Reads, checks and writes the 8-byte TIFF file header: the byte order mark, the value 42 and the
 * offset of the first IFD. IsValidHeader and Read both rewind the stream to 0 and consume 8 bytes.
 * They read the 42 and the offset in the byte order that the mark names.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using System;
using System.IO;

internal class TiffHeader2
{
	private TiffByteOrder byteOrder;

	private ulong firstIfdOffset;

	public TiffByteOrder GetByteOrder()
	{
		return byteOrder;
	}

	public void SetByteOrder(TiffByteOrder A_1)
	{
		byteOrder = A_1;
	}

	public ulong GetFirstIfdOffset()
	{
		return firstIfdOffset;
	}

	public void SetFirstIfdOffset(ulong A_1)
	{
		firstIfdOffset = A_1;
	}

	public virtual byte[] ToBytes()
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			// BitConverter uses the machine's byte order for all three fields.
			memoryStream.Write(BitConverter.GetBytes((short)GetByteOrder()), 0, 2);
			memoryStream.Write(BitConverter.GetBytes((short)42), 0, 2);
			// The 64-bit offset is cast to uint, so only its low 32 bits are written.
			memoryStream.Write(BitConverter.GetBytes((uint)GetFirstIfdOffset()), 0, 4);
			return memoryStream.ToArray();
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsValidHeader(StreamContainer A_1)
	{
		if (A_1.Position != 0)
		{
			A_1.Position = 0L;
		}
		byte[] array = new byte[8];
		A_1.Read(array, 0, 8);
		// The mark is read in machine order. Both standard marks are two equal bytes, so they read
		// the same on either platform.
		TiffByteOrder tiffByteOrder = (TiffByteOrder)(ushort)BitConverter.ToInt16(array, 0);
		ushort num = ((tiffByteOrder == TiffByteOrder.LittleEndian) ? BitConverter.ToUInt16(array, 2) : BigEndianConverter.ReadBigEndianUInt16(array, 2));
		return (tiffByteOrder == TiffByteOrder.LittleEndian || tiffByteOrder == TiffByteOrder.BigEndian) && num == 42;
	}

	public TiffHeader2 Read(StreamContainer A_1)
	{
		if (A_1.Position != 0)
		{
			A_1.Position = 0L;
		}
		byte[] array = new byte[8];
		A_1.Read(array);
		TiffByteOrder tiffByteOrder = (TiffByteOrder)BitConverter.ToUInt16(array, 0);
		bool flag = tiffByteOrder == TiffByteOrder.LittleEndian;
		ushort num = (flag ? BitConverter.ToUInt16(array, 2) : BigEndianConverter.ReadBigEndianUInt16(array, 2));
		// An unknown mark, or a value other than 42, gives null instead of an exception.
		if (!Enum.IsDefined(typeof(TiffByteOrder), tiffByteOrder) || num != 42)
		{
			return null;
		}
		TiffHeader2 header = new TiffHeader2();
		header.SetByteOrder(tiffByteOrder);
		// The first IFD offset is the 32-bit field at byte 4.
		header.SetFirstIfdOffset(flag ? BitConverter.ToUInt32(array, 4) : BigEndianConverter.ReadBigEndianUInt32(array, 4));
		return header;
	}
}
