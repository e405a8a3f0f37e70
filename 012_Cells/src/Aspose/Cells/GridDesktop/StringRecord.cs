namespace Aspose.Cells.GridDesktop;

internal sealed class StringRecord : RecordBase3
{
	/// <summary>
	/// Builds record type 24, whose payload holds the cell's text and is sized at two bytes per
	/// character plus four, so "abc" gives 10 bytes.
	/// </summary>
	internal StringRecord(CellValue5 value)
	{
		RecordType = 24;
		int size = 0;
		string text = value.GetText();
		size += text.Length * 2 + 4;
		Data = new byte[size];
		int offset = 0;
		offset = BinaryCodec.WriteString(Data, offset, text);
	}
}
