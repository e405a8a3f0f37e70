internal sealed class PacketHeaderWriter : RecordBase3
{
	internal PacketHeaderWriter(CellColor color, Workbook workbook, bool extended)
	{
		// The extended form uses record 1055 and four leading bytes before the colour, making a
		// 12-byte payload instead of 8.
		cagp = (extended ? 1055 : 564);
		int offset = (extended ? 4 : 0);
		cago = new byte[8 + offset];
		cagq(cago, offset, color, 0, workbook);
	}
}
