/*
 * Reads a binary resource table: a pair count, then a length-prefixed name block holding a
 * zero-terminated ASCII source name followed by version, context and two flag bytes, then entries
 * that each have an id, a length and that many bytes. Any short read throws EndOfStreamException,
 * and a bad name block throws InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ResourceTableReader : StlDocumentBase
{
	private bool firstFlagCleared;
	private bool secondFlagCleared;

	internal override CharsetKind CreateRecord()
	{
		return CharsetKind.Srvltrzfynw;
	}

	internal override void __neab031d710dcd6325c968cd7(BinaryReader r)
	{
		// BitConverter decodes the header integers in the machine's byte order.
		int numPairs = BitConverter.ToInt32(ReadExact(r, 4), 0);
		var nameLen = BitConverter.ToInt16(ReadExact(r, 2), 0);
		if (nameLen < 0)
			throw new InvalidDataException();
		var name = ReadExact(r, nameLen);
		var nameEnd = Array.IndexOf(name, (byte)0x00);
		// At least five bytes must follow the terminator, for two version bytes, the context byte
		// and two flags; in a 10-byte block with the terminator at 4, five follow and reading
		// succeeds.
		if (nameEnd < 0 || name.Length - nameEnd <= 5)
			throw new InvalidDataException();
		SourceName = System.Text.Encoding.ASCII.GetString(name, 0, nameEnd);
		MajorVersion = name[++nameEnd];
		MinorVersion = name[++nameEnd];
		evke = (DocumentContext) name[++nameEnd];
		firstFlagCleared = name[++nameEnd] == 0x00;
		secondFlagCleared = name[++nameEnd] == 0x00;
		
		var kv = new List<ViewportSize>();
		// The loop runs numPairs − 1 times, so 3 gives two entries and 1 or less gives none; a
		// repeated id overwrites the earlier bytes.
		for (var i = 0; i < numPairs - 1; i++)
		{
			var rel = new ViewportSize();
			rel.eesl = BitConverter.ToUInt16(ReadExact(r, 2), 0);
			rel.eesm = BitConverter.ToUInt16(ReadExact(r, 2), 0);
			ByteResources[rel.eesl] = ReadExact(r, rel.eesm);

			kv.Add(rel);
		}
	}

	private static byte[] ReadExact(BinaryReader r, int count)
	{
		var bytes = r.ReadBytes(count);
		if (bytes.Length != count)
			throw new EndOfStreamException();
		return bytes;
	}
}
