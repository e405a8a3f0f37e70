/// <summary>
/// Builds a 21-byte record body of type 1062 whose byte 4 holds option flags, with bytes 9 to 20
/// set to 255 and the rest left zero.
/// </summary>
internal sealed class FormatRecordHeader : RecordBase3
{
	internal FormatRecordHeader(SheetGraphic Options)
	{
		base.typeCode = 1062;
		int num = 9;

		num += 12;

		base.bodyBytes = new byte[num];
		byte flag = 0;
		if (Options.IsDrawn == false)
			flag |= 16;
		if (Options.amqm() == true)
			flag |= 4;
		if (Options.ammy != null && Options.ammy.Count > 0)
			flag |= 32;
		base.bodyBytes[4] = flag;

		for (int i = 9; i < num; i++)
			base.bodyBytes[i] = 255;
	}
}
