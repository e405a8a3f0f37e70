/// <summary>
/// Reads one entry as two consecutive little-endian Int16 values, four bytes in all, storing them
/// as first then second.
/// </summary>
internal sealed class Int16PairReader : ReaderBase2
{
	internal override Record4 ReadEntry(System.IO.BinaryReader reader)
	{
		Int16Record record = new Int16Record();
		record.SetFirst(reader.ReadInt16());
		record.SetSecond(reader.ReadInt16());
		return record;
	}
}
