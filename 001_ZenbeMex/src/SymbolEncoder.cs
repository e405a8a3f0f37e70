/*
 * Encodes characters into single bytes through a static code-point map filled once. CanEncode
 * tells whether every code point of a string is mapped, and WriteChar writes the mapped byte of
 * its second argument.
 */
using System;

internal sealed class SymbolEncoder : ContentHandlerBase
{
	static SymbolEncoder()
	{
		// Codes 32–126, and 161–254 except 240, map to themselves, and each is also mapped from
		// its value plus 61440; for example, 61505 maps to 65. Code 8226 maps to 183.
		for (int i = 32; i <= 126; i++)
		{
			SymbolEncoder.charMap.Add(i, i);
			SymbolEncoder.charMap.Add(i + 61440, i);
		}
		for (int j = 161; j <= 254; j++)
		{
			if (j != 240)
			{
				SymbolEncoder.charMap.Add(j, j);
				SymbolEncoder.charMap.Add(j + 61440, j);
			}
		}
		SymbolEncoder.charMap.Add(8226, 183);
	}

	public SymbolEncoder()
	{
	}

	public override void WriteEmptyRecord(AttributeWriter2 d)
	{
	}

	public override void WriteRecordStart(CoordinateWriter d)
	{
		d.BeginRecord();
	}

	public override void WriteRecordEnd(CoordinateWriter d)
	{
		d.EndRecord();
	}

	public override void WriteChar(int d, int e, CoordinateWriter x)
	{
		x.WriteByte(SymbolEncoder.MapChar(e));
	}

	private static byte MapChar(int d)
	{
		int num = SymbolEncoder.charMap[d];
		// Unmapped codes fall back to byte 63.
		if (RadicalTemplates.IsMissing(num))
		{
			return 63;
		}
		return (byte)num;
	}

	internal static bool CanEncode(string d)
	{
		if (d == null)
		{
			return false;
		}
		foreach (int codePoint in new CodePointEnumerator(d))
		{
			if (!SymbolEncoder.charMap.Contains(codePoint))
			{
				return false;
			}
		}
		return true;
	}

	private static readonly RadicalTemplates charMap = new RadicalTemplates();
}
