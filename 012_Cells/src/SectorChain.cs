/*
 * Reads and writes a table of four-byte sector numbers held partly in a fixed header area at
 * stream offset 76 and partly in a chain of linked blocks.
 */
using System;
using System.IO;
using System.Text;

internal sealed class SectorChain
{
	/// <summary>
	/// Collects at most 109 header entries, then the first LastSlot entries of each of sectorCount
	/// blocks; the little-endian word after them names the next block. An offset outside the stream
	/// sets IsCorrupt and returns what was read so far.
	/// </summary>
	internal static ChainStream ReadChain(Stream stream, int headerCount, uint firstSector, int sectorCount, Archive archive, BlockAddressing addressing)
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] array = new byte[addressing.LargeBlockSize];
		stream.Position = 76L;
		int num2 = Math.Min(headerCount, 109) * 4;
		stream.Read(array, 0, num2);
		memoryStream.Write(array, 0, num2);
		uint num5 = firstSector;
		for (int i = 0; i < sectorCount; i++)
		{
			long num = addressing.ToOffset(num5, true);
			if (num < 0L || num >= stream.Length)
			{
				archive.IsCorrupt = true;
				break;
			}
			stream.Position = num;
			stream.Read(array, 0, addressing.LargeBlockSize);
			int num3 = addressing.LastSlot * 4;
			memoryStream.Write(array, 0, num3);
			num5 = (uint)((array[num3] & 0xFF) | ((array[num3 + 1] & 0xFF) << 8) | ((array[num3 + 2] & 0xFF) << 16) | ((array[num3 + 3] & 0xFF) << 24));
		}
		return new ChainStream(memoryStream);
	}

	/// <summary>
	/// Writes sector numbers counting up from firstSector, the first 109 into the header and the
	/// rest into blocks, and restores the stream position after the header part. For 120 sectors
	/// from 10, the header holds 10 to 118, and if LastSlot is at least 11 one block holds 119 to
	/// 129 with Trailer 1.
	/// </summary>
	internal static void WriteChain(Stream stream, uint firstSector, int sectorCount, StreamHeader header)
	{
		uint num = firstSector;
		BinaryWriter binaryWriter = new BinaryWriter(stream, Encoding.Unicode);
		long position = stream.Position;
		stream.Position = 76L;
		int num2 = Math.Min(sectorCount, 109);
		for (int i = 0; i < num2; i++)
		{
			binaryWriter.Write(num);
			num++;
		}
		header.Window.WritePadding(binaryWriter);
		stream.Position = position;
		int num3 = sectorCount - num2;
		if (num3 <= 0)
		{
			header.Reserved = 4294967294u;
			header.Trailer = 0;
			return;
		}
		header.Reserved = header.Window.ToIndex(stream.Position, true);
		header.Trailer = 0;
		while (num3 > 0)
		{
			int num5 = Math.Min(num3, header.Window.LastSlot);
			for (int j = 0; j < num5; j++)
			{
				binaryWriter.Write(num);
				num++;
			}
			header.Window.WritePadding(binaryWriter);
			num3 -= num5;
			header.Trailer++;
			// Steps back over the last word written and stores either the link to the next block
			// or the end value that Reserved also gets when nothing overflows.
			stream.Position -= 4L;
			if (num3 > 0)
			{
				uint value = header.Window.ToIndex(stream.Position, true) + 1;
				binaryWriter.Write(value);
			}
			else
			{
				binaryWriter.Write(4294967294u);
			}
		}
	}
}
