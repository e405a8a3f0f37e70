/// <summary>
/// Builds an alignment record: type 1051 with 11 bytes, whose fields start at byte 4, when
/// extended, and type 467 with 3 bytes otherwise. It writes horizontal and vertical alignment and a
/// wrap flag. The extended form adds the encoded rotation and indent and a flag byte with bit 1 for
/// right-to-left, 2 for distributed justification, and 4 and 8 when the horizontal or vertical
/// layout mode is 0.
/// </summary>
internal sealed class FileHeader2 : RecordBase3
{
	internal FileHeader2(CellFormatData format, bool extended)
	{
		recordType = extended ? 1051 : 467;
		recordData = new byte[extended ? 11 : 3];
		int offset = extended ? 4 : 0;
		recordData[offset] = (byte)format.GetHorizontalAlignment();
		recordData[offset + 1] = (byte)format.GetVerticalAlignment();
		if (format.IsWrapText())
		{
			recordData[offset + 2] = 1;
		}
		if (extended)
		{
            recordData[offset + 3] = (byte)BitCodec.Encode(format.GetRotation());
            recordData[offset + 4] = (byte)BitCodec.Encode(format.GetIndent());
			if (format.GetTextDirection().GetDirection() == Direction.RightToLeft)
			{
				recordData[offset + 5] |= 1;
			}
			if (format.GetJustification() == Justification2.Distributed)
			{
				recordData[offset + 5] |= 2;
			}
			if (format.GetLayout().GetHorizontalMode() == 0)
			{
				recordData[offset + 5] |= 4;
			}
			if (format.GetLayout().GetVerticalMode() == 0)
			{
				recordData[offset + 5] |= 8;
			}
		}
	}
}
