/*
 * Holds one font's bytes together with its format, style and subset flag, and converts the font to
 * other formats through FontConverter. Each conversion returns this same instance when the format
 * already matches. Otherwise it returns a new instance with the converted bytes and the same style
 * and subset flag, or null when the converter yields nothing.
 */
using System;
using ZenbeMex.Fonts;

internal sealed class EmbeddedFontData
{
	private readonly byte[] data;

	private readonly EmbeddedFontFormat format;

	private readonly EmbeddedFontStyle style;

	private readonly bool subsetted;

	internal EmbeddedFontData(byte[] data, EmbeddedFontFormat format, EmbeddedFontStyle style, bool subsetted)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.Get(1246830857));
		}
		// The array is stored as given, and GetData returns that same array.
		this.data = data;
		this.format = format;
		this.style = style;
		this.subsetted = subsetted;
	}

	internal EmbeddedFontData ToOpenType()
	{
		if (data == null)
		{
			return null;
		}
		if (format == EmbeddedFontFormat.OpenType)
		{
			return this;
		}
		byte[] converted = FontConverter.ConvertToOpenType(data);
		if (converted != null)
		{
			return new EmbeddedFontData(converted, EmbeddedFontFormat.OpenType, GetStyle(), GetSubsetFlag());
		}
		return null;
	}

	internal EmbeddedFontData ToEmbeddedWithKey(string key)
	{
		if (data == null)
		{
			return null;
		}
		if (format == EmbeddedFontFormat.EmbeddedOpenType)
		{
			return this;
		}
		byte[] converted = null;
		// Any exception from the converter is swallowed, so a failed conversion shows up only as a
		// null result.
		try
		{
			converted = FontConverter.ConvertToEmbeddedOpenType(data, key, GetSubsetFlag());
		}
		catch
		{
		}
		if (converted == null)
		{
			return null;
		}
		return new EmbeddedFontData(converted, EmbeddedFontFormat.EmbeddedOpenType, GetStyle(), GetSubsetFlag());
	}

	internal byte[] GetData()
	{
		return data;
	}

	internal EmbeddedFontFormat GetFormat()
	{
		return format;
	}

	internal EmbeddedFontStyle GetStyle()
	{
		return style;
	}

	internal bool GetSubsetFlag()
	{
		return subsetted;
	}
}
