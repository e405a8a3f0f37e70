/*
 * Extracts two lowercase names from a packed record table. After a four-byte header, it walks
 * records made of a 16-bit kind and a 16-bit length in order. Kinds 0 and 2 fill family and
 * sub-family, and any other kind is skipped. A later record of the same kind replaces an earlier
 * one, and null data yields both names null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using B = System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

internal sealed class FontNames
{
	private readonly string family;

	private readonly string subFamily;

	private FontNames(string family, string subFamily)
	{
		this.family = family;
		this.subFamily = subFamily;
	}

	internal static FontNames Parse(byte[] data, Encoding encoding)
	{
		if (data == null)
		{
			return new FontNames(null, null);
		}
		string familyName = null;
		string subFamilyName = null;
		int i = 4;
		while (i < data.Length)
		{
			// The walk stops when fewer than five bytes remain, or further down when a record's
			// length runs past the array.
			if (i + 4 >= data.Length)
			{
				break;
			}
			int kind = ReadInt16(data, i);
			// BitConverter sign-extends, so the mask keeps a length such as 0xFFFF positive. The
			// byte order is the machine's.
			int length = ReadInt16(data, i + 2) & 0xFFFF;
			i += 4;
			if (kind != 0 && kind != 2)
			{
				i += length;
				continue;
			}
			if (i + length > data.Length)
			{
				break;
			}
			if (length > 0)
			{
				// Only length − 1 bytes are decoded, leaving out each record's last byte. Text
				// that fails IsFileNameLike is discarded.
				string text = encoding.GetString(data, i, length - 1).ToLowerInvariant();
				if (UriPathHelper.IsFileNameLike(text))
				{
					if (kind == 0)
					{
						familyName = text;
					}
					else
					{
						subFamilyName = text;
					}
				}
			}
			i += length;
		}
		return new FontNames(familyName, subFamilyName);
	}

	internal string GetFamily()
	{
		return family;
	}

	internal string GetSubFamily()
	{
		return subFamily;
	}

	private static int ReadInt16(byte[] data, int offset)
	{
		return BitConverter.ToInt16(data, offset);
	}
}
