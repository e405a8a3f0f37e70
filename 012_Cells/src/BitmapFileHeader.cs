/*
 * Holds the five fields of a bitmap file header and moves them between a stream and memory in one
 * fixed order: a 16-bit signature, a 32-bit file size, two 16-bit reserved words and a 32-bit data
 * offset, 14 bytes in all. Read and Write walk the fields in the same order, so a header that is
 * read and then written back gives the same bytes.
 */
#pragma warning disable CS1591, CS0465, CS0629, CS1574, CS1587, CA1416


using System.IO;

internal sealed class BitmapFileHeader
{
	private uint fileSize;

	private ushort reserved1;

	private ushort reserved2;

	private uint dataOffset;

	/// <summary>
	/// Set before any Read, so a header built with the constructor and written straight away still
	/// carries a signature; Read replaces it.
	/// </summary>
	private ushort signature = 19778;

	internal BitmapFileHeader()
	{
	}

	/// <summary>
	/// BinaryReader reads little-endian, and a stream shorter than 14 bytes throws
	/// EndOfStreamException partway, leaving the fields read so far already changed.
	/// </summary>
	internal void Read(BinaryReader stream)
	{
		signature = stream.ReadUInt16();
		fileSize = stream.ReadUInt32();
		reserved1 = stream.ReadUInt16();
		reserved2 = stream.ReadUInt16();
		dataOffset = stream.ReadUInt32();
	}

	internal void Write(BinaryWriter stream)
	{
		stream.Write(signature);
		stream.Write(fileSize);
		stream.Write(reserved1);
		stream.Write(reserved2);
		stream.Write(dataOffset);
	}

	internal ushort GetSignature()
	{
		return signature;
	}

	internal void SetSignature(ushort value)
	{
		signature = value;
	}

	internal uint GetFileSize()
	{
		return fileSize;
	}

	internal void SetFileSize(uint value)
	{
		fileSize = value;
	}

	internal ushort GetReserved1()
	{
		return reserved1;
	}

	internal void SetReserved1(ushort value)
	{
		reserved1 = value;
	}

	internal ushort GetReserved2()
	{
		return reserved2;
	}

	internal void SetReserved2(ushort value)
	{
		reserved2 = value;
	}

	internal uint GetDataOffset()
	{
		return dataOffset;
	}

	internal void SetDataOffset(uint value)
	{
		dataOffset = value;
	}
}
