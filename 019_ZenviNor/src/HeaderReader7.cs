/*
 * Replaces the given record with a PairRecord3 built from it and filled with two little-endian
 * signed 16-bit integers read in order; it returns true whenever the reads succeed.
 */
using System.IO;

internal sealed class HeaderReader7 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		PairRecord3 pair = new PairRecord3(record);
		BinaryReader binaryReader = new BinaryReader(stream);
		pair.SetFirst(binaryReader.ReadInt16());
		pair.SetSecond(binaryReader.ReadInt16());
		record = pair;
		return true;
	}
}
