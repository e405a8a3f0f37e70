/*
 * Builds record 1128 from a block's text: four leading bytes, followed by the string at offset 4
 * when the text is not null.
 */
using Aspose.Cells.GridDesktop;

internal sealed class TextRecord : RecordBase3
{
	internal TextRecord(Block item)
	{
		this.recordType = 1128;
		int length = 4;
		string text = item.GetText();
		if (text != null)
		{
			// Each character takes two bytes, plus four more. So a three-character text gives 4 +
			// 6 + 4 = 14 bytes, and null text leaves just 4.
			length += text.Length * 2 + 4;
		}
		this.data = new byte[length];
		int offset = 4;
		if (text != null)
		{
			offset = BinaryCodec.WriteString(this.data, offset, text);
		}
	}
}
