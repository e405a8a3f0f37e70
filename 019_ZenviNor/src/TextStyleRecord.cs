/// <summary>
/// Writes a text style after its common fields: fixed height, width factor, oblique angle, the
/// generation flag byte, last height, and the two font names padded to 64. The style flag serves as
/// the version byte.
/// </summary>
internal sealed class TextStyleRecord : CadTextStyleHandler
{
	public override void Close()
	{
		WriteCommonFields();
		WriteReal(GetStyleObject().FixedHeight);
		WriteReal(GetStyleObject().WidthFactor);
		WriteReal(GetStyleObject().ObliqueAngle);
		WriteByte((byte)GetStyleObject().TextGenerationFlag);
		WriteReal(GetStyleObject().LastHeight);
		WritePaddedString(GetStyleObject().PrimaryFontName, 64);
		WritePaddedString(GetStyleObject().BigFontName, 64);
	}

	protected override byte GetVersion()
	{
		return (byte)GetStyleObject().StyleFlag;
	}

	protected override string GetEntityName()
	{
		return GetStyleObject().StyleName;
	}
}
