/*
 * Holds a font's name, size in twips and a packed byte, plus flag bits that record which
 * properties were set explicitly. CopyFrom uses those flags for a partial copy.
 */
using System.Globalization;

internal sealed class FontSettings
{
	private int flags;

	private string fontName = "";

	private ushort sizeTwips = 200;

	private byte charset = 8;

	internal FontSettings(CultureInfo sv)
	{
	}

	internal void CopyFrom(FontSettings srcFont, bool copyAllProperties)
	{
		if (copyAllProperties)
		{
			this.fontName = srcFont.fontName;
			this.sizeTwips = srcFont.sizeTwips;
			this.charset = srcFont.charset;
			this.flags = srcFont.flags;
		}
		else if (srcFont.flags == 0)
		{
			this.flags = 0;
		}
		else
		{
			if ((srcFont.flags & 1) != 0)
			{
				this.fontName = srcFont.fontName;
			}
			if ((srcFont.flags & 2) != 0)
			{
				this.sizeTwips = srcFont.sizeTwips;
			}
			if ((srcFont.flags & 32768) != 0)
			{
				this.SetFamily(srcFont.GetFamily());
			}
			if ((srcFont.flags & 65536) != 0)
			{
				this.SetQuality(srcFont.GetQuality());
			}
			this.flags = srcFont.flags;
		}
	}

	internal void ApplyCulture(CultureInfo sv)
	{
	}

	internal ushort GetSizeTwips()
	{
		return this.sizeTwips;
	}

	internal byte GetCharset()
	{
		return this.charset;
	}

	public string GetFontName()
	{
		return this.fontName;
	}

	public void SetFontName(string value)
	{
		this.fontName = value;
		this.flags |= 1;
	}

	public double GetSizePoints()
	{
		// Twenty twips make a point, so the default of 200 gives 10.
		return this.sizeTwips / 20f;
	}

	public void SetSizePoints(double value)
	{
		// Rounds to the nearest twip: 10.5 points becomes 210.
		this.sizeTwips = (ushort)(value * 20.0 + 0.5);
		this.flags |= 2;
	}

	public Alignment8 GetFamily()
	{
		return CellFormat7.GetFamilyFromByte(this.charset);
	}

	public void SetFamily(Alignment8 value)
	{
		int num = (int)value;
		if ((num & 256) == 0)
		{
			return;
		}
		// Family occupies the low 3 bits of the byte and takes effect only when the value has bit
		// 256 set.
		this.charset = (byte)((int)(this.charset & 248) | (num & 7));
		this.flags |= 32768;
	}

	public Alignment8 GetQuality()
	{
		return CellFormat7.GetQualityFromByte(this.charset);
	}

	public void SetQuality(Alignment8 value)
	{
		int num = (int)value;
		if ((num & 512) == 0)
		{
			return;
		}
		// Quality occupies bits 3 to 5 of the byte, since 199 clears exactly those bits, and takes
		// effect only when the value has bit 512 set.
		this.charset = (byte)((int)(this.charset & 199) | (num & 56));
		this.flags |= 65536;
	}
}
