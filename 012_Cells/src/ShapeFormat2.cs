/*
 * Reads and writes a shape's fill settings as numbered entries in a TagTable. The settings cover
 * fill mode, fore and back colors with opacity, gradient angle, focus and edge offsets, shade
 * type, picture or pattern images, and multi-stop color blends. Every accessor goes through
 * GetProperties, so the table passed to the constructor is the only store, and any other holder of
 * that table sees the changes. A picture is either embedded bytes or a 1-based index into the
 * workbook's drawing-group blip list, and setting one form removes the other's property.
 * SetOneColorGradient writes several properties together, and SetColorBlend serializes stops into
 * a byte layout that ParseColorBlend reads back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class ShapeFormat2
{
	[Tracked]
	private CellData owner;

	private TagTable properties;

	[Tracked]
	internal Workbook workbook;

	internal ShapeFormat2(CellData owner, TagTable properties, Workbook workbook)
	{
		this.properties = properties;
		this.owner = owner;
		this.workbook = workbook;
	}

	internal TagTable GetProperties()
	{
		return properties;
	}

	internal Mode2 GetFillMode()
	{
		// An absent property reads as -1 and maps to None. Any stored value outside 0..9 falls
		// back to Solid rather than None.
		return GetProperties().GetInt(384, -1) switch
		{
			0 => Mode2.Solid,
			1 => Mode2.Pattern,
			2 => Mode2.Texture,
			3 => Mode2.Picture,
			4 => Mode2.Shade,
			5 => Mode2.ShadeCenter,
			6 => Mode2.ShadeShape,
			7 => Mode2.ShadeScale,
			8 => Mode2.ShadeTitle,
			9 => Mode2.Background,
			-1 => Mode2.None,
			_ => Mode2.Solid,
		};
	}

	internal void SetFillMode(Mode2 mode)
	{
		GetProperties().Set(384, AccessMode.Integer, (int)mode);
	}

	public Color GetForeColor()
	{
		// A stored color that ColorHelper reports as empty is replaced by white, so callers never
		// get an empty fore color.
		Color color = GetProperties().GetColor(385, Color.White);
		if (ColorHelper.IsEmpty(color))
		{
			return Color.White;
		}
		return color;
	}

	public void SetForeColor(Color color)
	{
		// Setting a fore color also turns the fill on through SetFilled.
		GetProperties().Set(385, AccessMode.Color, color);
		SetFilled(true);
	}

	public double GetTransparency()
	{
		double full = 1.0;
		// Rounding to two decimals hides float error from the stored opacity: 0.7f reads back as
		// about 0.69999999, and 1 minus that rounds to 0.3.
		return Math.Round(full - GetOpacity(), 2);
	}

	public void SetTransparency(double transparency)
	{
		// Transparency is not stored itself; it is kept as its complement in the opacity property.
		SetOpacity(1.0 - transparency);
	}

	internal double GetOpacity()
	{
		return GetProperties().GetFloat(386, 1f);
	}

	internal void SetOpacity(double opacity)
	{
		GetProperties().SetFloat(386, (float)opacity);
	}

	public Color GetBackColor()
	{
		return GetProperties().GetColor(387, Color.White);
	}

	public void SetBackColor(Color color)
	{
		GetProperties().Set(387, AccessMode.Color, color);
	}

	internal int GetBackColorValue()
	{
		// Reads the same property 387 as GetBackColor, but as a raw integer with its own default.
		// SetOneColorGradient uses this integer form to store the value built by
		// GetGradientColorValue.
		return GetProperties().GetInt(387, 276169200);
	}

	internal void SetBackColorValue(int value)
	{
		GetProperties().Set(387, AccessMode.Integer, value);
	}

	internal double GetBackOpacity()
	{
		return GetProperties().GetFloat(388, 1f);
	}

	internal void SetBackOpacity(double opacity)
	{
		GetProperties().SetFloat(388, (float)opacity);
	}

	internal double GetBackTransparency()
	{
		double full = 1.0;
		// Mirrors GetTransparency for the back opacity, with the same two-decimal rounding.
		return Math.Round(full - GetBackOpacity(), 2);
	}

	internal void SetBackTransparency(double transparency)
	{
		SetBackOpacity(1.0 - transparency);
	}

	internal float GetAngle()
	{
		return GetProperties().GetFloat(395, 0f);
	}

	internal void SetAngle(float angle)
	{
		GetProperties().SetFloat(395, angle);
	}

	internal bool HasForeColor()
	{
		// Passes Color.Empty as the default, so an absent property counts as no fore color, unlike
		// GetForeColor, which substitutes white.
		if (!ColorHelper.IsEmpty(GetProperties().GetColor(385, Color.Empty)))
		{
			return true;
		}
		return false;
	}

	internal bool IsFillDisabled()
	{
		bool result = false;
		int flags = GetProperties().GetInt(447, 0);
		// Both conditions must hold: bit 0x100000 set and bit 0x10 clear. For example, 0x100010
		// gives false and 0x100000 gives true.
		if ((flags & 0x100000) > 0 && (flags & 0x10) == 0)
		{
			result = true;
		}
		return result;
	}

	internal float GetFocus()
	{
		// Focus is stored as a whole number of hundredths; a stored 50 reads as 0.5.
		return (float)GetProperties().GetInt(396, 0) / 100f;
	}

	internal void SetFocus(float focus)
	{
		// Adds 0.5 then floors, so halves round upward. 0.5 stores 50, -0.5 stores floor(-49.5) =
		// -50, and 0.333 stores 33.
		GetProperties().Set(396, AccessMode.Integer, (int)Math.Floor(focus * 100f + 0.5));
	}

	internal double GetToLeft()
	{
		return GetProperties().GetFloat(397, 0f);
	}

	internal void SetToLeft(double value)
	{
		GetProperties().SetFloat(397, (float)value);
	}

	/// <summary>
	/// The *Value setters write the same property as their double siblings but as an integer, so
	/// the stored kind depends on which setter ran last.
	/// </summary>
	internal void SetToLeftValue(int value)
	{
		GetProperties().Set(397, AccessMode.Integer, value);
	}

	internal double GetToTop()
	{
		return GetProperties().GetFloat(398, 0f);
	}

	internal void SetToTop(double value)
	{
		GetProperties().SetFloat(398, (float)value);
	}

	internal void SetToTopValue(int value)
	{
		GetProperties().Set(398, AccessMode.Integer, value);
	}

	internal double GetToRight()
	{
		return GetProperties().GetFloat(399, 0f);
	}

	internal void SetToRight(double value)
	{
		GetProperties().SetFloat(399, (float)value);
	}

	internal void SetToRightValue(int value)
	{
		GetProperties().Set(399, AccessMode.Integer, value);
	}

	internal double GetToBottom()
	{
		return GetProperties().GetFloat(400, 0f);
	}

	internal void SetToBottom(double value)
	{
		GetProperties().SetFloat(400, (float)value);
	}

	internal void SetToBottomValue(int value)
	{
		GetProperties().Set(400, AccessMode.Integer, value);
	}

	internal int GetBlipIndex()
	{
		return GetProperties().GetInt(16774, 0);
	}

	internal void SetBlipIndex(int index)
	{
		// Removes property 49542, the embedded bytes written by SetPictureData, so the picture is
		// taken from this index afterwards. SetPictureData does the reverse.
		GetProperties().Remove(49542);
		GetProperties().Set(16774, AccessMode.Integer, index);
	}

	internal CellFormat GetPicture()
	{
		// Embedded bytes from GetKey win over the index. Only when there are none is the index
		// used, where 0 means no picture.
		byte[] data = GetProperties().GetKey();
		if (data == null)
		{
			int index = GetProperties().GetInt(16774, 0);
			if (index == 0)
			{
				return null;
			}
			// The index is 1-based, so index 1 selects element 0 of the blip list.
			return workbook.GetWorksheets().GetDrawingGroup().GetBlips()[index - 1];
		}
		BinaryImage image = new BinaryImage();
		// Loads the embedded bytes into a fresh BinaryImage on every call; nothing is cached.
		image.Load(data, UnitConverter3.GetEncoding());
		return image;
	}

	internal byte[] GetPictureData()
	{
		return GetProperties().GetKey();
	}

	internal void SetPictureData(byte[] data)
	{
		GetProperties().Remove(16774);
		GetProperties().Set(49542, AccessMode.Binary, data);
	}

	public byte[] GetImageData()
	{
		Mode2 mode = GetFillMode();
		// Returns picture bytes only in Texture or Picture mode. Other modes return null even when
		// picture data is stored.
		if (mode == Mode2.Texture || mode == Mode2.Picture)
		{
			CellFormat picture = GetPicture();
			if (picture != null)
			{
				return picture.GetData();
			}
			return null;
		}
		return null;
	}

	public void SetImageData(byte[] data)
	{
		BinaryResource resource = new BinaryResource(workbook);
		resource.Load(data);
		// A resource of Unknown format is filled as a Picture, and any recognized format as a
		// Texture. The bytes are then stored through the resource's GetData.
		if (resource.GetFormat() == Format.Unknown)
		{
			SetFillMode(Mode2.Picture);
		}
		else
		{
			SetFillMode(Mode2.Texture);
		}
		SetPictureData(resource.GetData());
	}

	internal string GetPictureName()
	{
		return GetProperties().GetString(49543);
	}

	internal void SetPictureName(string name)
	{
		GetProperties().Set(49543, AccessMode.Text, name);
	}

	/// <summary>
	/// Builds the integer that SetOneColorGradient stores through SetBackColorValue, from a base
	/// constant, a side flag and a strength byte in bits 16..23.
	/// </summary>
	private int GetGradientColorValue(double degree)
	{
		int value = 268435696;
		if (degree < 0.5)
		{
			value |= 256;
			// Below 0.5 the flag is 256 and the strength byte is degree*512. For 0.25 that is 128,
			// which ORs in 0x800000. At 0.499 the byte truncates to 255.
			value |= (byte)(degree * 512.0) << 16;
		}
		else if (degree == 0.5)
		{
			// Exactly 0.5 ORs in a fixed value that sets both the 256 flag and a strength byte of
			// 255.
			value |= 16711936;
		}
		else
		{
			value |= 512;
			// Above 0.5 the flag is 512 and the byte is (1-degree)*512. So 0.75 gives the same
			// byte, 128, as 0.25, and the flag tells the two sides apart.
			value |= (byte)((1.0 - degree) * 512.0) << 16;
		}
		return value;
	}

	public void SetOneColorGradient(Color color, double degree, ColorBand band, int variant)
	{
		// The fore color, and with it the filled flag, is written before the degree check, so an
		// out-of-range degree still leaves those two changes in place.
		SetForeColor(color);
		if (degree < 0.0 || degree > 1.0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187705227));
		}
		SetShadeType(Options.Default);
		SetBackColorValue(GetGradientColorValue(degree));
		// Only the six listed bands change the mode. FromCenter and FromCorner leave the angle as
		// it was, and any other band leaves both mode and angle untouched.
		switch (band)
		{
		case ColorBand.DiagonalDown:
			SetAngle(-45f);
			SetFillMode(Mode2.ShadeScale);
			break;
		case ColorBand.DiagonalUp:
			SetAngle(-135f);
			SetFillMode(Mode2.ShadeScale);
			break;
		case ColorBand.FromCenter:
			SetFillMode(Mode2.ShadeCenter);
			break;
		case ColorBand.FromCorner:
			SetFillMode(Mode2.ShadeShape);
			break;
		case ColorBand.Horizontal:
			SetFillMode(Mode2.ShadeScale);
			SetAngle(0f);
			break;
		case ColorBand.Vertical:
			SetFillMode(Mode2.ShadeScale);
			SetAngle(90f);
			break;
		}
		// The variant picks the focus value. Anything other than 1..4 throws, but only after the
		// color, shade type, back value, mode and angle have already been written.
		switch (variant)
		{
		case 1:
			SetFocus(1f);
			break;
		case 2:
			SetFocus(0f);
			break;
		case 3:
			SetFocus(0.5f);
			break;
		case 4:
			SetFocus(-0.5f);
			break;
		default:
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187705263));
		}
	}

	internal FormatCode2 GetPatternType()
	{
		byte blipType = byte.MaxValue;
		byte[] data = GetProperties().GetKey();
		if (data != null)
		{
			// The blip type is read from byte 24, so embedded data shorter than 25 bytes cannot
			// name a pattern.
			if (data.Length < 25)
			{
				return FormatCode2.None;
			}
			blipType = data[24];
		}
		else
		{
			int index = GetProperties().GetInt(16774, 0);
			if (index == 0)
			{
				return FormatCode2.None;
			}
			blipType = workbook.GetWorksheets().GetDrawingGroup().GetBlips()[index - 1].GetBlipType();
		}
		// Maps a blip-type byte to a pattern code. Values outside the listed set, including the
		// byte.MaxValue start value, give None.
		return blipType switch
		{
			196 => FormatCode2.Pattern2,
			204 => FormatCode2.Pattern3,
			212 => FormatCode2.Pattern4,
			220 => FormatCode2.Pattern13,
			228 => FormatCode2.Pattern5,
			236 => FormatCode2.Pattern6,
			197 => FormatCode2.Pattern7,
			205 => FormatCode2.Pattern8,
			213 => FormatCode2.Pattern9,
			221 => FormatCode2.Pattern10,
			229 => FormatCode2.Pattern11,
			237 => FormatCode2.Pattern12,
			198 => FormatCode2.Pattern14,
			206 => FormatCode2.Pattern15,
			214 => FormatCode2.Pattern16,
			222 => FormatCode2.Pattern17,
			230 => FormatCode2.Pattern18,
			238 => FormatCode2.Pattern19,
			199 => FormatCode2.Pattern20,
			207 => FormatCode2.Pattern21,
			215 => FormatCode2.Pattern22,
			223 => FormatCode2.Pattern23,
			231 => FormatCode2.Pattern24,
			239 => FormatCode2.Pattern25,
			200 => FormatCode2.Pattern26,
			208 => FormatCode2.Pattern27,
			216 => FormatCode2.Pattern29,
			224 => FormatCode2.Pattern28,
			232 => FormatCode2.Pattern30,
			240 => FormatCode2.Pattern31,
			201 => FormatCode2.Pattern32,
			209 => FormatCode2.Pattern33,
			217 => FormatCode2.Pattern34,
			225 => FormatCode2.Pattern35,
			233 => FormatCode2.Pattern36,
			241 => FormatCode2.Pattern37,
			202 => FormatCode2.Pattern38,
			210 => FormatCode2.Pattern39,
			218 => FormatCode2.Pattern40,
			226 => FormatCode2.Pattern41,
			234 => FormatCode2.Pattern42,
			242 => FormatCode2.Pattern43,
			203 => FormatCode2.Pattern44,
			211 => FormatCode2.Pattern45,
			219 => FormatCode2.Pattern46,
			227 => FormatCode2.Pattern47,
			235 => FormatCode2.Pattern48,
			243 => FormatCode2.Pattern49,
			_ => FormatCode2.None,
		};
	}

	public Format GetImageFormat()
	{
		Mode2 mode = GetFillMode();
		// Follows the same data-or-index path as GetPatternType, but only in Texture or Picture
		// mode, and maps a different range of type bytes (0..23).
		if (mode == Mode2.Texture || mode == Mode2.Picture)
		{
			byte blipType = byte.MaxValue;
			byte[] data = GetProperties().GetKey();
			if (data != null)
			{
				if (data.Length < 25)
				{
					return Format.Unknown;
				}
				blipType = data[24];
			}
			else
			{
				int index = GetProperties().GetInt(16774, 0);
				if (index == 0)
				{
					return Format.Unknown;
				}
				blipType = workbook.GetWorksheets().GetDrawingGroup().GetBlips()[index - 1].GetBlipType();
			}
			return blipType switch
			{
				0 => Format.Type13,
				1 => Format.Type3,
				2 => Format.Type5,
				3 => Format.Type23,
				4 => Format.Type21,
				5 => Format.Type12,
				6 => Format.Type6,
				7 => Format.Type18,
				8 => Format.Type8,
				9 => Format.Type22,
				10 => Format.Type2,
				11 => Format.Type7,
				12 => Format.Type10,
				13 => Format.Type17,
				14 => Format.Type14,
				15 => Format.Type19,
				16 => Format.Type0,
				17 => Format.Type15,
				18 => Format.Type16,
				19 => Format.Type1,
				20 => Format.Type4,
				21 => Format.Type20,
				22 => Format.Type11,
				23 => Format.Type9,
				_ => Format.Unknown,
			};
		}
		return Format.Unknown;
	}

	internal void ClearPicture()
	{
		// Removes the embedded-bytes, 33158 and name properties, then writes property 49559, the
		// one that holds shade colors, as the integer 0.
		GetProperties().Remove(49542);
		GetProperties().Remove(33158);
		GetProperties().Remove(49543);
		GetProperties().Set(49559, AccessMode.Integer, 0);
	}

	internal Alignment9 GetBlipFlags()
	{
		// Only the exact values 1, 2, 3, 4 and 8 are recognized. A combined value such as 5 reads
		// back as Default.
		return GetProperties().GetInt(392, 0) switch
		{
			1 => Alignment9.File,
			2 => Alignment9.Url,
			3 => Alignment9.FileAndUrl,
			4 => Alignment9.DoNotSave,
			8 => Alignment9.LinkToFile,
			_ => Alignment9.Default,
		};
	}

	internal void SetBlipFlags(Alignment9 flags)
	{
		GetProperties().Set(392, AccessMode.Integer, (int)flags);
	}

	internal static Format DetectFormat(byte[] header)
	{
		// Returns the first format whose signature bytes 8..23 equal header bytes 0..15. The
		// header must have at least 16 bytes, and signatures that are null or shorter than 24
		// bytes are skipped.
		Format[] formats = IdGenerator.GetFormats();
		foreach (Format format in formats)
		{
			bool matches = true;
			byte[] signature = Decoder2.GetSignature(format);
			if (signature == null || signature.Length < 24)
			{
				continue;
			}
			for (int j = 0; j < 16; j++)
			{
				if (header[j] != signature[j + 8])
				{
					matches = false;
					break;
				}
			}
			if (matches)
			{
				return format;
			}
		}
		return Format.Unknown;
	}

	internal GradientPreset GetGradientPreset()
	{
		byte[] colors = GetProperties().GetBytes(49559);
		// Six or fewer bytes means there is no stop data after the 6-byte header, so no preset can
		// match.
		if (colors == null || colors.Length <= 6)
		{
			return GradientPreset.Unknown;
		}
		GradientPreset[] presets = IdGenerator.GetPresets();
		foreach (GradientPreset preset in presets)
		{
			bool matches = true;
			byte[] presetData = GetPresetData(preset);
			// A preset matches only at the same total length and with equal bytes from offset 6
			// on. The header bytes, including the counts, are not compared.
			if (presetData != null && presetData.Length == colors.Length)
			{
				for (int j = 6; j < presetData.Length; j++)
				{
					if (presetData[j] != colors[j])
					{
						matches = false;
						break;
					}
				}
				if (matches)
				{
					return preset;
				}
			}
		}
		return GradientPreset.Unknown;
	}

	internal void SetGradientPreset(GradientPreset preset)
	{
		// Unknown is ignored, leaving the stored colors unchanged.
		if (preset != GradientPreset.Unknown)
		{
			byte[] presetData = GetPresetData(preset);
			GetProperties().Set(49559, AccessMode.Binary, presetData);
		}
	}

	internal int GetShadePreset()
	{
		return GetProperties().GetInt(406, 0);
	}

	internal void SetShadePreset(int preset)
	{
		GetProperties().Set(406, AccessMode.Integer, preset);
	}

	internal ColorBlend GetColorBlend()
	{
		byte[] colors = GetProperties().GetBytes(49559);
		if (colors == null || colors.Length <= 6)
		{
			return null;
		}
		return ParseColorBlend(colors);
	}

	internal void SetColorBlend(ColorBlend blend)
	{
		// An invalid blend is silently dropped, and the previous shade colors stay in place.
		if (!IsValidBlend(blend))
		{
			return;
		}
		int count = blend.Positions.Length;
		// Layout: the stop count as a ushort at offsets 0 and 2, the entry size 8 at offset 4,
		// then one 8-byte entry per stop from offset 6. Three stops take 3*8+6 = 30 bytes.
		byte[] data = new byte[count * 8 + 6];
		Array.Copy(BitConverter.GetBytes((ushort)count), 0, data, 0, 2);
		Array.Copy(BitConverter.GetBytes((ushort)count), 0, data, 2, 2);
		data[4] = 8;
		int offset = 6;
		for (int i = 0; i < count; i++)
		{
			Color color = blend.Colors[i];
			// Each entry holds R, G and B, one unused byte, then a 4-byte position.
			data[offset] = color.R;
			data[offset + 1] = color.G;
			data[offset + 2] = color.B;
			offset += 4;
			float position = blend.Positions[i];
			// A position is split into a 16-bit fraction and an integer part at byte +2. Exactly 1
			// is written as fraction 0 with integer part 1, because 65536 would not fit in a
			// ushort.
			if (position == 1f)
			{
				data[offset + 2] = 1;
			}
			else
			{
				// Rounds to the nearest 1/65536. For 0.25, 16384.5 truncates to 16384, which
				// ParseColorBlend reads back as exactly 0.25.
				Array.Copy(BitConverter.GetBytes((ushort)(position * 65536f + 0.5)), 0, data, offset, 2);
			}
			offset += 4;
		}
		SetShadeColors(data);
	}

	internal static ColorBlend GetPresetBlend(GradientPreset preset)
	{
		// GetPresetData must give bytes in the layout SetColorBlend writes, because
		// ParseColorBlend reads them straight away.
		return ParseColorBlend(GetPresetData(preset));
	}

	internal static ColorBlend ParseColorBlend(byte[] data)
	{
		ColorBlend colorBlend = new ColorBlend();
		int count = BitConverter.ToUInt16(data, 0);
		int entrySize = BitConverter.ToUInt16(data, 4);
		// Returns null unless entries are 8 bytes and count*8 fits after the 6-byte header. For
		// example, a count of 3 needs a length of at least 30.
		if (entrySize != 8 || count * entrySize > data.Length - 6)
		{
			return null;
		}
		int offset = 6;
		Color[] colors = new Color[count];
		float[] positions = new float[count];
		for (int i = 0; i < count; i++)
		{
			// The unused fourth byte of each entry is skipped, and every color comes back fully
			// opaque.
			colors[i] = Color.FromArgb(data[offset], data[offset + 1], data[offset + 2]);
			offset += 4;
			// Position = fraction/65536 + integer part. A fraction of 0 with integer byte 1 gives
			// 1.0, and 32768 with 0 gives 0.5.
			positions[i] = (float)BitConverter.ToUInt16(data, offset) / 65536f + (float)data[offset + 2];
			offset += 4;
		}
		colorBlend.Colors = colors;
		colorBlend.Positions = positions;
		return colorBlend;
	}

	internal static bool IsValidBlend(ColorBlend blend)
	{
		if (blend.Colors == null || blend.Positions == null)
		{
			return false;
		}
		int count = blend.Positions.Length;
		// A valid blend has matching array lengths, at least two stops, and starts at exactly 0
		// and ends at exactly 1. Inner stops only need to lie in [0,1]; their order is not
		// checked.
		if (blend.Colors.Length != count || count < 2 || blend.Positions[0] != 0f || blend.Positions[count - 1] != 1f)
		{
			return false;
		}
		for (int i = 1; i < count - 1; i++)
		{
			if (blend.Positions[i] < 0f || blend.Positions[i] > 1f)
			{
				return false;
			}
		}
		return true;
	}

	internal byte[] GetShadeColors()
	{
		return GetProperties().GetBytes(49559);
	}

	internal void SetShadeColors(byte[] colors)
	{
		GetProperties().Set(49559, AccessMode.Binary, colors);
	}

	internal bool HasShadeColors()
	{
		return GetProperties().GetBytes(49559) != null;
	}

	internal bool IsOneColorShade()
	{
		// The default used when property 412 is absent has bit 8 set, so an absent property reads
		// as a one-color shade.
		return (GetProperties().GetInt(412, 1073741835) & 8) != 0;
	}

	internal Options GetShadeType()
	{
		int value = GetProperties().GetInt(412, 1073741835);
		// Only exact single values are recognized. Combined bit values, and the default used when
		// the property is absent, fall through to Default.
		return value switch
		{
			0 => Options.None,
			1 => Options.Gamma,
			2 => Options.Sigma,
			4 => Options.Band,
			8 => Options.OneColor,
			_ => Options.Default,
		};
	}

	internal void SetShadeType(Options options)
	{
		GetProperties().Set(412, AccessMode.Integer, (int)options);
	}

	internal void SetShadeTypeValue(int value)
	{
		GetProperties().Set(412, AccessMode.Integer, value);
	}

	internal int GetShadeHigh()
	{
		// Unlike the other 412 readers this defaults to 0, so an absent property gives a high part
		// of 0.
		return (GetProperties().GetInt(412, 0) >> 16) & 0xFFFF;
	}

	internal void SetShadeHigh(int high)
	{
		int value = GetProperties().GetInt(412, 0);
		// Keeps the low 16 bits and replaces the high half. For example, high 3 over 0x0000000B
		// gives 0x0003000B.
		value &= 0xFFFF;
		value |= high << 16;
		GetProperties().Set(412, AccessMode.Integer, value);
	}

	public bool IsFilled()
	{
		bool filled = true;
		// Defaults to filled unless the owner is a line shape. A stored bit in 447 overrides this
		// default either way.
		if (owner != null && owner.GetKind() == ShapeKind4.Line)
		{
			filled = false;
		}
		return GetProperties().GetBit(447, 4, filled);
	}

	public void SetFilled(bool filled)
	{
		GetProperties().SetBit(447, 4, filled);
	}

	internal static byte[] GetPatternData(FormatCode2 code)
	{
		byte[] result = null;
		// Pattern codes without a case here, and None, give null.
		switch (code)
		{
		case FormatCode2.Pattern2:
			result = GetPattern2Data();
			break;
		case FormatCode2.Pattern3:
			result = GetPattern3Data();
			break;
		case FormatCode2.Pattern4:
			result = GetPattern4Data();
			break;
		case FormatCode2.Pattern13:
			result = GetPattern13Data();
			break;
		case FormatCode2.Pattern5:
			result = GetPattern5Data();
			break;
		case FormatCode2.Pattern6:
			result = GetPattern6Data();
			break;
		case FormatCode2.Pattern7:
			result = GetPattern7Data();
			break;
		case FormatCode2.Pattern8:
			result = GetPattern8Data();
			break;
		case FormatCode2.Pattern9:
			result = GetPattern9Data();
			break;
		case FormatCode2.Pattern10:
			result = GetPattern10Data();
			break;
		case FormatCode2.Pattern11:
			result = GetPattern11Data();
			break;
		case FormatCode2.Pattern12:
			result = GetPattern12Data();
			break;
		case FormatCode2.Pattern16:
			result = GetPattern16Data();
			break;
		case FormatCode2.Pattern23:
			result = GetPattern23Data();
			break;
		case FormatCode2.Pattern17:
			result = GetPattern17Data();
			break;
		case FormatCode2.Pattern22:
			result = GetPattern22Data();
			break;
		case FormatCode2.Pattern26:
			result = GetPattern26Data();
			break;
		case FormatCode2.Pattern29:
			result = GetPattern29Data();
			break;
		case FormatCode2.Pattern27:
			result = GetPattern27Data();
			break;
		case FormatCode2.Pattern28:
			result = GetPattern28Data();
			break;
		case FormatCode2.Pattern34:
			result = GetPattern34Data();
			break;
		case FormatCode2.Pattern38:
			result = GetPattern38Data();
			break;
		case FormatCode2.Pattern40:
			result = GetPattern40Data();
			break;
		case FormatCode2.Pattern39:
			result = GetPattern39Data();
			break;
		case FormatCode2.Pattern35:
			result = GetPattern35Data();
			break;
		case FormatCode2.Pattern47:
			result = GetPattern47Data();
			break;
		case FormatCode2.Pattern31:
			result = GetPattern31Data();
			break;
		case FormatCode2.Pattern45:
			result = GetPattern45Data();
			break;
		case FormatCode2.Pattern14:
			result = GetPattern14Data();
			break;
		case FormatCode2.Pattern21:
			result = GetPattern21Data();
			break;
		case FormatCode2.Pattern15:
			result = GetPattern15Data();
			break;
		case FormatCode2.Pattern20:
			result = GetPattern20Data();
			break;
		case FormatCode2.Pattern48:
			result = GetPattern48Data();
			break;
		case FormatCode2.Pattern37:
			result = GetPattern37Data();
			break;
		case FormatCode2.Pattern41:
			result = GetPattern41Data();
			break;
		case FormatCode2.Pattern46:
			result = GetPattern46Data();
			break;
		case FormatCode2.Pattern30:
			result = GetPattern30Data();
			break;
		case FormatCode2.Pattern44:
			result = GetPattern44Data();
			break;
		case FormatCode2.Pattern49:
			result = GetPattern49Data();
			break;
		case FormatCode2.Pattern43:
			result = GetPattern43Data();
			break;
		case FormatCode2.Pattern42:
			result = GetPattern42Data();
			break;
		case FormatCode2.Pattern33:
			result = GetPattern33Data();
			break;
		case FormatCode2.Pattern36:
			result = GetPattern36Data();
			break;
		case FormatCode2.Pattern18:
			result = GetPattern18Data();
			break;
		case FormatCode2.Pattern19:
			result = GetPattern19Data();
			break;
		case FormatCode2.Pattern25:
			result = GetPattern25Data();
			break;
		case FormatCode2.Pattern24:
			result = GetPattern24Data();
			break;
		case FormatCode2.Pattern32:
			result = GetPattern32Data();
			break;
		}
		return result;
	}
}
