/// <summary>
/// Builds a header record from the options of a sheet graphic.
/// </summary>
internal sealed class HeaderBuilder4 : RecordBase3
{
	internal HeaderBuilder4(SheetGraphic graphic)
	{
		recordType = 513;
		// The two leading bytes come first. A style name of n characters adds 2n+4 bytes, so "Ab"
		// gives 2+4+4=10. A null name still reserves 4 bytes.
		int length = 2;
		if (graphic.GetStyleName() != null)
		{
			length += graphic.GetStyleName().Length * 2 + 4;
		}
		else
		{
			length += 4;
		}
		data = new byte[length];
		byte options = 0;
		if (graphic.IsOptionFive())
		{
			options |= 2;
		}
		if (graphic.IsOptionThree())
		{
			options |= 4;
		}
		if (graphic.IsOptionFour())
		{
			options |= 8;
		}
		if (graphic.IsOptionOne())
		{
			options |= 16;
		}
		if (graphic.IsOptionTwo())
		{
			options |= 32;
		}
		// Only data[0] holds option bits. data[1] stays zero, and the string is written from
		// offset 2.
		data[0] = options;
		int offset = 2;
		BinaryCodec.WriteNullableString(data, offset, graphic.GetStyleName());
	}
}
