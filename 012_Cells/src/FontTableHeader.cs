/*
 * Reads a fixed sequence of fields from a BigEndianReader into read-only fields, and maps the
 * selection flags to a System.Drawing FontStyle. The constructor reads the fields strictly in
 * declaration order, so that order is the binary layout; moving any assignment shifts every later
 * value. The last seven fields are optional. If the reader fails partway through them, the fields
 * already read keep their values and the rest stay zero.
 */
using System.Drawing;
sealed class FontTableHeader
{
	internal readonly ushort TableVersion;

	internal readonly short Ascent;

	internal readonly ushort GlyphCount;

	internal readonly ushort StorageOffset;

	internal readonly ushort NameTableOffset;

	internal readonly short MinX;

	internal readonly short MinY;

	internal readonly short MaxX;

	internal readonly short MaxY;

	internal readonly short SlopeRise;

	internal readonly short SlopeRun;

	internal readonly short ItalicAngle;

	internal readonly short UnderlinePosition;

	internal readonly short UnderlineThickness;

	internal readonly short LineGap;

	internal readonly short ReservedShort;

	internal readonly byte[] PanoseBytes;

	internal readonly uint Checksum;

	internal readonly uint HeaderMagic;

	internal readonly uint CreatedTime;

	internal readonly uint ModifiedTime;

	internal readonly byte[] ReservedBytes;

	internal readonly ushort FontSelectionFlags;

	internal readonly ushort ReservedUShortA;

	internal readonly ushort WidthClass;

	internal readonly short XAvgCharWidth;

	internal readonly short SubscriptXSize;

	internal readonly short ReservedShortB;

	internal readonly ushort StrikeoutSize;

	internal readonly ushort StrikeoutPosition;

	internal readonly uint ReservedLongA;

	internal readonly uint ReservedLongB;

	internal readonly short FamilyIndex;

	internal readonly short SubFamilyIndex;

	internal readonly ushort FirstCharIndex;

	internal readonly ushort LastCharIndex;

	internal readonly ushort DefaultCharIndex;

	internal FontTableHeader(BigEndianReader inputDataParam)
	{
		// uze fills the ushort fields, uzd the short fields, uzc the uint fields, and uza(n)
		// returns n raw bytes.
		TableVersion = inputDataParam.uze();
		Ascent = inputDataParam.uzd();
		GlyphCount = inputDataParam.uze();
		StorageOffset = inputDataParam.uze();
		NameTableOffset = inputDataParam.uze();
		MinX = inputDataParam.uzd();
		MinY = inputDataParam.uzd();
		MaxX = inputDataParam.uzd();
		MaxY = inputDataParam.uzd();
		SlopeRise = inputDataParam.uzd();
		SlopeRun = inputDataParam.uzd();
		ItalicAngle = inputDataParam.uzd();
		UnderlinePosition = inputDataParam.uzd();
		UnderlineThickness = inputDataParam.uzd();
		LineGap = inputDataParam.uzd();
		ReservedShort = inputDataParam.uzd();
		// Ten raw bytes are read here, and four more at ReservedBytes below.
		PanoseBytes = inputDataParam.uza(10);
		Checksum = inputDataParam.uzc();
		HeaderMagic = inputDataParam.uzc();
		CreatedTime = inputDataParam.uzc();
		ModifiedTime = inputDataParam.uzc();
		ReservedBytes = inputDataParam.uza(4);
		FontSelectionFlags = inputDataParam.uze();
		ReservedUShortA = inputDataParam.uze();
		WidthClass = inputDataParam.uze();
		XAvgCharWidth = inputDataParam.uzd();
		SubscriptXSize = inputDataParam.uzd();
		ReservedShortB = inputDataParam.uzd();
		StrikeoutSize = inputDataParam.uze();
		StrikeoutPosition = inputDataParam.uze();
		// These locals hold defaults for the optional trailing fields. For example, a failure on
		// the third read leaves ReservedLongA and ReservedLongB set and the last five fields zero.
		uint num = 0u;
		uint num2 = 0u;
		short num3 = 0;
		short num4 = 0;
		ushort num5 = 0;
		ushort num6 = 0;
		ushort num7 = 0;
		try
		{
			num = inputDataParam.uzc();
			num2 = inputDataParam.uzc();
			num3 = inputDataParam.uzd();
			num4 = inputDataParam.uzd();
			num5 = inputDataParam.uze();
			num6 = inputDataParam.uze();
			num7 = inputDataParam.uze();
		}
		catch
		{
		}
		ReservedLongA = num;
		ReservedLongB = num2;
		FamilyIndex = num3;
		SubFamilyIndex = num4;
		FirstCharIndex = num5;
		LastCharIndex = num6;
		DefaultCharIndex = num7;
	}

	/// <summary>
	/// Bit 0x01 gives Italic, 0x02 Underline, 0x10 Strikeout and 0x20 Bold, and all other bits are
	/// ignored. For example, flags of 0x21 give Bold | Italic.
	/// </summary>
	internal FontStyle GetFontStyle()
	{
		int num = 0;
		if ((FontSelectionFlags & 1) != 0)
		{
			num |= 2;
		}
		if ((FontSelectionFlags & 2) != 0)
		{
			num |= 4;
		}
		if ((FontSelectionFlags & 0x10) != 0)
		{
			num |= 8;
		}
		// Bold, which has the value 1, is OR-ed in last.
		return (FontStyle)(num | (((FontSelectionFlags & 0x20) != 0) ? 1 : 0));
	}
}
