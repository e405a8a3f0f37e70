/// <summary>
/// Maps code points to single bytes and back through one static CharMapTable, filled once by the
/// static constructor. The table pairs 0x20–0x7E and 0xA1–0xFF (except 0xAD) with the same byte
/// value, plus a list of higher code points mapped to bytes in 0x80–0x9F. A lookup result of
/// int.MinValue marks a missing mapping: CanEncode and CanDecode report false, EncodeCodePoint and
/// DecodeByte substitute 0x3F, and WriteEncoded writes nothing. For example, EncodeString over code
/// points 0x41 and 0x20AC gives bytes 0x41, 0x80. CanEncodeAll returns false for null, and
/// WriteEncoded encodes splitByte while ignoring decimalNCR.
/// </summary>
internal sealed class Windows1252Codec : ContentHandlerBase
{
	private static CharMapTable charMap;

	static Windows1252Codec()
	{
		InitializeMap();
	}

	public Windows1252Codec()
	{
	}

	internal static int GetMinCode()
	{
		return 32;
	}

	internal static int GetMaxCode()
	{
		return 255;
	}

	public override void WriteHeader(AttributeWriter2 writer)
	{
		writer.ayfz(StringTable.cgza(1247090977), StringTable.cgza(1247090802));
	}

	public override void WriteOpen(CoordinateWriter writer)
	{
		writer.ayfs();
	}

	public override void WriteClose(CoordinateWriter writer)
	{
		writer.ayft();
	}

	public override void WriteEncoded(int decimalNCR, int splitByte, CoordinateWriter textWriter)
	{
		if (!CanEncode(splitByte))
			return;

		textWriter.ayfh(EncodeCodePoint(splitByte));
	}

	internal static bool CanEncode(int ncr)
	{
		return !(charMap.edoz(ncr) == int.MinValue);
	}

	internal static bool CanDecode(byte b)
	{
		return !(charMap.edpb(b) == int.MinValue);
	}

	internal static bool CanEncodeAll(string s)
	{
		if (s == null)
			return false;

		foreach (int ncr in new CodePointEnumerator(s))
			if (!CanEncode(ncr))
				return false;

		return true;
	}

	internal static byte EncodeCodePoint(int ncr)
	{
		int n = charMap.edoz(ncr);
		if (n == int.MinValue)
			return 0x3f;

		return (byte)n;
	}

	internal static byte[] EncodeString(string s)
	{
		ByteBuffer e = ByteBuffer.aoal();
		foreach (int ncr in new CodePointEnumerator(s))
			e.aoam(EncodeCodePoint(ncr));

		return e.aoaq();
	}

	internal static int DecodeByte(byte b)
	{
		int ncr = charMap.edpb(b);
		if (ncr == int.MinValue)
			return 0x3f;

		return ncr;
	}

	private static void InitializeMap()
	{
		charMap = new CharMapTable();
		for (int i = 0x20; i <= 0x7e; i++)
			charMap.edox(i, (byte)i);

		for (int i = 0xa1; i <= 0xff; i++)
		{
			if (i != 0xad)
				charMap.edox(i, (byte)i);
		}

		charMap.edox(0x20ac, 0x80);
		charMap.edox(0x201a, 0x82);
		charMap.edox(0x192, 0x83);
		charMap.edox(0x201e, 0x84);
		charMap.edox(0x2026, 0x85);
		charMap.edox(0x2020, 0x86);
		charMap.edox(0x2021, 0x87);
		charMap.edox(0x2c6, 0x88);
		charMap.edox(0x2030, 0x89);
		charMap.edox(0x160, 0x8a);
		charMap.edox(0x2039, 0x8b);
		charMap.edox(0x152, 0x8c);
		charMap.edox(0x17d, 0x8e);
		charMap.edox(0x2018, 0x91);
		charMap.edox(0x2019, 0x92);
		charMap.edox(0x201c, 0x93);
		charMap.edox(0x201d, 0x94);
		charMap.edox(0x2022, 0x95);
		charMap.edox(0x2013, 0x96);
		charMap.edox(0x2014, 0x97);
		charMap.edox(0x2dc, 0x98);
		charMap.edox(0x2122, 0x99);
		charMap.edox(0x161, 0x9a);
		charMap.edox(0x203a, 0x9b);
		charMap.edox(0x153, 0x9c);
		charMap.edox(0x17e, 0x9e);
		charMap.edox(0x178, 0x9f);
	}
}
