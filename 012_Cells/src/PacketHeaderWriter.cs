/// <summary>
/// Builds record 564 with an 8-byte body, or record 1055 with a 12-byte body that has the color
/// written from offset 4.
/// </summary>
internal sealed class PacketHeaderWriter : RecordBase3
{
	internal PacketHeaderWriter(CellColor color, Workbook workbook, bool extended)
	{
		typeCode = (extended ? 1055 : 564);
		int offset = (extended ? 4 : 0);
		bodyBytes = new byte[8 + offset];
		cagq(bodyBytes, offset, color, 0, workbook);
	}
}
