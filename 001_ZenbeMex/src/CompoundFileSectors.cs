/*
 * Reads and writes the compound-file DIFAT, the list of FAT sector numbers. Up to 109 four-byte
 * entries sit in the header at offset 76, and the rest go in 512-byte sectors that each hold 127
 * entries plus a four-byte link to the next sector. ReadSectorChain joins the header entries and
 * the chained sectors into one buffer. WriteSectorChain fills both areas with consecutive sector
 * numbers and stores the DIFAT start and count in the header.
 */
using System;
using System.IO;
using System.Text;

internal static class CompoundFileSectors
{
	internal static pri ReadSectorChain(Stream stream, int entryCount, uint firstSector, int sectorCount)
	{
		MemoryStream result = new MemoryStream();
		byte[] buffer = new byte[512];
		stream.Seek(76L, SeekOrigin.Begin);
		// Only the used header slots are read: 200 entries give 109 × 4 = 436 bytes, and 50
		// entries give 200 bytes.
		int headerBytes = Math.Min(entryCount, 109) * 4;
		StreamBytes.fact(stream, buffer, 0, headerBytes);
		result.Write(buffer, 0, headerBytes);
		uint sector = firstSector;
		for (int i = 0; i < sectorCount; i++)
		{
			stream.Seek(ohr.dcqg(sector, true), SeekOrigin.Begin);
			StreamBytes.fact(stream, buffer, 0, 512);
			int nextOffset = 508;
			// Each chained sector contributes its first 508 bytes (127 entries), including any
			// unused slots in the last one.
			result.Write(buffer, 0, nextOffset);
			// The next sector number is the sector's last four bytes, assembled little-endian.
			sector = (uint)(buffer[nextOffset] | (buffer[nextOffset + 1] << 8) | (buffer[nextOffset + 2] << 16) | (buffer[nextOffset + 3] << 24));
		}
		return new pri(result);
	}

	internal static void WriteSectorChain(Stream stream, uint firstSector, int sectorCount, CompoundFileHeader header)
	{
		uint sector = firstSector;
		BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
		long position = stream.Position;
		stream.Position = 76L;
		int headerCount = Math.Min(sectorCount, 109);
		for (int i = 0; i < headerCount; i++)
		{
			writer.Write(sector);
			sector++;
		}
		ohr.dcqg(writer);
		// The stream goes back to where the caller left it, so the DIFAT sectors are written
		// there.
		stream.Position = position;
		int remaining = sectorCount - headerCount;
		if (remaining <= 0)
		{
			header.firstDifatSector = 4294967294u;
			header.difatSectorCount = 0;
			return;
		}
		header.firstDifatSector = ohr.dcqg(stream.Position, true);
		header.difatSectorCount = 0;
		while (remaining > 0)
		{
			int chunk = Math.Min(remaining, 127);
			for (int j = 0; j < chunk; j++)
			{
				writer.Write(sector);
				sector++;
			}
			ohr.dcqg(writer);
			remaining -= chunk;
			header.difatSectorCount++;
			// Steps back four bytes and writes the link over them: the sector after the current
			// position's sector, or 0xFFFFFFFE (end of chain) after the last chunk. For example,
			// 300 sectors put 109 in the header and 191 in chunks of 127 and 64, so there are two
			// DIFAT sectors.
			stream.Position -= 4L;
			if (remaining > 0)
			{
				uint next = ohr.dcqg(stream.Position, true) + 1;
				writer.Write(next);
			}
			else
			{
				writer.Write(4294967294u);
			}
		}
	}
}
