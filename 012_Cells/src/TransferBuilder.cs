/*
 * Builds a 38-byte record of type 421 from a border set. The header writer fills the start and
 * returns the next offset. FirstValue and SecondValue then follow as 4-byte values, and the bounds
 * come last. The constructor sets the fields before calling BuildData, because BuildData reads
 * borders.
 */
using System;

internal sealed class TransferBuilder : RecordBase3
{
	[Tracked]
	private BorderSet5 borders;
	
	[Tracked]
	private Workbook workbook;
	
	internal TransferBuilder(BorderSet5 borders, Workbook workbook)
	{
		this.borders = borders;
		this.workbook = workbook;
		RecordType = 421;
		BuildData();
	}
	
	private void BuildData()
	{
		Data = new byte[38];
		HeaderWriter4 writer = new HeaderWriter4(borders);
		int offset = writer.Write(Data);
		Array.Copy(BitConverter.GetBytes(borders.FirstValue), 0, Data, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(borders.SecondValue), 0, Data, offset, 4);
		offset += 4;
		BinaryCodec.WriteBounds(borders.Bounds, Data, offset);
	}
}
