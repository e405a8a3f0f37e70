/*
 * Holds one font's attributes, read from either of two binary layouts, and turns them into a
 * FontHandle. One layout uses 16-bit fields; the other uses 32-bit fields after a leading index.
 * GetStyle derives the style bits from the weight and three flags, and GetHeight substitutes 12
 * when no height was stored. The charset byte selects the encoding used to decode the face name.
 * GetFlags and SetRotation expose the index for IRotationSource, whose GetRotation always reports
 * ItemKind6.Font.
 */
using System;
using System.Drawing;
using System.Text;

internal sealed class FontRecord : IRotationSource
{
	/// <summary>
	/// Filled only by the PaletteStream overload of Read; the other overload leaves it unchanged.
	/// </summary>
	private uint itemIndex;
	private FontStyle fontStyle;
	private int height;
	private int escapement;
	private int weight;
	private bool isItalic;
	private bool isUnderline;
	private bool isStrikeout;
	private string fontName;
	private int charSet;

	internal FontRecord()
	{
		this.height = 0;
		this.escapement = 0;
		this.weight = 0;
		this.fontStyle = FontStyle.Regular;
		this.isItalic = false;
		this.isUnderline = false;
		this.isStrikeout = false;
		this.fontName = StringPool.Lookup(-187852608);
	}

	/// <summary>
	/// Reads the 16-bit layout. The reads whose results are discarded consume fields this class
	/// does not keep, and they must stay so that later fields line up.
	/// </summary>
	internal void Read(BinaryRecordReader2 reader)
	{
		this.height = reader.ReadInt16();
		reader.ReadInt16(); // 跳过
		this.escapement = reader.ReadInt16();
		reader.ReadInt16(); // 跳过
		this.weight = reader.ReadInt16();
		this.isItalic = reader.ReadBoolean();
		this.isUnderline = reader.ReadBoolean();
		this.isStrikeout = reader.ReadBoolean();
		this.charSet = reader.ReadByte();
		reader.ReadByte();
		reader.ReadByte();
		reader.ReadByte();
		reader.ReadByte();
		// GetEncoding depends on charSet, so the charset byte has to be read before these 32 bytes
		// of name.
		this.fontName = reader.bkbi(32, GetEncoding()).Trim();
	}

	internal void Read(PaletteStream stream)
	{
		this.itemIndex = stream.ReadUInt32();
		this.height = stream.ReadInt32();
		stream.ReadInt32();
		this.escapement = stream.ReadInt32();
		stream.ReadInt32();
		this.weight = stream.ReadInt32();
		this.isItalic = stream.ReadBoolean();
		this.isUnderline = stream.ReadBoolean();
		this.isStrikeout = stream.ReadBoolean();
		this.charSet = stream.ReadByte();
		stream.ReadByte();
		stream.ReadByte();
		stream.ReadByte();
		stream.ReadByte();
		this.fontName = stream.bbqo(32).Trim();
		// String.Trim does not strip NUL characters, so the name is cut at the first NUL; a name
		// with no NUL is kept whole.
		for (int i = 0; i < this.fontName.Length; i++)
		{
			if (this.fontName[i] == 0)
			{
				this.fontName = this.fontName.Substring(0, i);
				return;
			}
		}
	}

	internal FontHandle ToFont()
	{
		return FontHandle.ojr(this.fontName, GetHeight(), GetStyle());
	}

	/// <summary>
	/// Once any style bit is set, the result is cached in fontStyle and returned directly. With no
	/// bits set it is recomputed on every call and stays Regular. A weight of 700 or more counts as
	/// bold, so 400 gives no Bold.
	/// </summary>
	internal FontStyle GetStyle()
	{
		if (this.fontStyle != FontStyle.Regular)
		{
			return this.fontStyle;
		}

		if (this.weight >= 700)
		{
			this.fontStyle = this.fontStyle | FontStyle.Bold;
		}

		if (this.isItalic)
		{
			this.fontStyle = this.fontStyle | FontStyle.Italic;
		}

		if (this.isUnderline)
		{
			this.fontStyle = this.fontStyle | FontStyle.Underline;
		}

		if (this.isStrikeout)
		{
			this.fontStyle = this.fontStyle | FontStyle.Strikeout;
		}

		return this.fontStyle;
	}

	private float GetHeight()
	{
		if (this.height != 0)
		{
			// A negative height is used as its magnitude, so -16 and 16 both give 16.
			return Math.Abs(this.height);
		}
		else
		{ // 默认高度
			return 12;
		}
	}

	ItemKind6 IRotationSource.GetRotation()
	{
		return ItemKind6.Font;
	}

	public uint GetFlags() => this.itemIndex;

	public void SetRotation(uint itemIndex) => this.itemIndex = itemIndex;

	internal float GetRotation2()
	{
		// Divides the stored escapement by ten, so 900 gives 90.
		return this.escapement / 10f;
	}

	internal string GetFaceName()
	{
		return this.fontName;
	}

	internal void SetFaceName(string name)
	{
		this.fontName = name;
	}

	internal Encoding GetEncoding()
	{
		// 默认使用英文代码页
		return Encoding.GetEncoding(Codes.Lookup(GetCharset(), 1252));
	}

	internal int GetCharset()
	{
		return this.charSet;
	}
}
