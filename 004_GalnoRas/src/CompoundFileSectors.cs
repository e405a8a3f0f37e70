/*
 * Reads and writes the list of sector numbers that a compound file keeps partly in its header at
 * byte offset 76, with up to 109 four-byte entries, and partly in a chain of 512-byte sectors.
 * Each chain sector holds 127 entries plus a link to the next sector. ReadSectorChain gathers both
 * parts into one buffer. WriteSectorChain lays out consecutive sector numbers the same way and
 * records the chain start and sector count in the header object.
 */
using System;
using System.IO;

internal static class CompoundFileSectors
{
	internal static UnitBuffer ReadSectorChain(Stream stream, int headerEntryCount, uint firstSector, int sectorCount)
	{
		byte[] buffer = new byte[512];
		MemoryStream memoryStream = new MemoryStream();
		stream.Position = 76L;
		// The header part is capped at 109 entries, so a count of 200 reads 436 bytes here.
		int length = Math.Min(headerEntryCount, 109) * 4;
		stream.Read(buffer, 0, length);
		memoryStream.Write(buffer, 0, length);
		uint sector = firstSector;
		for (int i = 0; i < sectorCount; i++)
		{
			stream.Position = SectorMath.SectorOffset(sector, true);
			stream.Read(buffer, 0, 512);
			// Keeps the first 508 bytes (127 entries); the last four hold the next sector number,
			// decoded little-endian below.
			length = 508;
			memoryStream.Write(buffer, 0, length);
			sector = (uint)((buffer[length] | (buffer[length + 1] << 8)) | (buffer[length + 2] << 16) | (buffer[length + 3] << 24));
		}
		return new UnitBuffer(memoryStream);
	}

	internal static void WriteSectorChain(Stream stream, uint firstSector, int sectorCount, CompoundFileHeader header)
	{
		uint sector = firstSector;
		BinaryWriter binaryWriter = new BinaryWriter(stream, System.Text.Encoding.Unicode);
		long position = stream.Position;
		stream.Position = 76L;
		int remainingInHeader;
		int headerCount = (remainingInHeader = Math.Min(sectorCount, 109));
		while (remainingInHeader > 0)
		{
			binaryWriter.Write(sector);
			sector++;
			remainingInHeader--;
		}
		SectorMath.PadToSector(binaryWriter);
		stream.Position = position;
		int remaining = sectorCount - headerCount;
		if (remaining > 0)
		{
			header.firstDifatSector = SectorMath.SectorIndex(stream.Position, true);
			header.difatSectorCount = 0;
			while (remaining > 0)
			{
				int batch = Math.Min(remaining, 127);
				for (int i = 0; i < batch; i++)
				{
					binaryWriter.Write(sector);
					sector++;
				}
				SectorMath.PadToSector(binaryWriter);
				remaining -= batch;
				header.difatSectorCount++;
				// After padding, moves back four bytes so the sector's last slot is overwritten by
				// the link to the following sector, or by uint.MaxValue - 1 after the last batch.
				stream.Position -= 4L;
				if (remaining > 0)
				{
					uint nextSector = SectorMath.SectorIndex(stream.Position, true) + 1;
					binaryWriter.Write(nextSector);
				}
				else
				{
					binaryWriter.Write(uint.MaxValue - 1);
				}
			}
		}
		else
		{
			header.firstDifatSector = uint.MaxValue - 1;
			header.difatSectorCount = 0;
		}
	}
}
