/*
 * Reads, rewrites and clears eXIf chunks of a PNG stream through the inherited chunk lookup and
 * writer. SetExif first runs Clear, then serializes the package little-endian and writes it
 * directly after the IHDR chunk. Clear passes the first found eXIf chunk to WriteChunkEntry and
 * recurses while more than one was found.
 */
using GalnoRas.Metadata.Standards.Exif;
using System.Collections.Generic;

internal sealed class ExifMetadataHandler : PngMetadataReader, IExifHolder
{
	public bool HasExif()
	{
		return ReadChunksNamed("eXIf").Count > 0;
	}

	public ExifPackage Exif()
	{
		List<RecordHeader6> chunks = ReadChunksNamed("eXIf");
		if (chunks.Count > 0)
		{
			RecordHeader6 chunk = chunks[0];
			ExifCodec codec = new ExifCodec(ActiveStream, chunk.GetTotalSize());
			return codec.ReadPackage();
		}
		return null;
	}

	public byte[] ExifBytes()
	{
		return null;
	}

	public void SetExif(ExifPackage package)
	{
		Clear();
		RecordHeader6 header = ReadChunksNamed("IHDR")[0];
		byte[] data = ExifCodec.ToBytes(package, GalnoRas.Metadata.Common.ByteOrder.LittleEndian);
		WriteChunk(header.GetOffset() + header.GetSizeWithEntries(), "eXIf", data);
	}

	public void Clear()
	{
		List<RecordHeader6> chunks = ReadChunksNamed("eXIf");
		if (chunks.Count <= 0)
		{
			return;
		}
		WriteChunkEntry(chunks[0]);
		if (chunks.Count > 1)
		{
			Clear();
		}
	}
}
