/*
 * Exposes a shape's fill-like settings as typed getters and setters over a PropertyStore, with
 * each value kept under a fixed numeric key and reached through GetStore. Some pairs are inverse
 * views of one stored number: transparency is derived from opacity and spread from blur, and
 * several sizes have both a float setter and a raw int setter on the same key. Picture data comes
 * from raw bytes or from a 1-based index into a collection reached through context, and each of
 * those setters first calls bncx on the other key. Colour-stop blends are packed into bytes under
 * key 49559 by SetColorBlend and read back by ParseColorBlend.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed partial class ShapeStyle
{
	[Exclude]
	private DrawingShape shape;

	private PropertyStore store;

	[Exclude]
	internal HeaderOptions context;

	internal ShapeStyle(DrawingShape drawingShape, PropertyStore propertyStore, HeaderOptions headerOptions)
	{
		store = propertyStore;
		shape = drawingShape;
		context = headerOptions;
	}

	internal PropertyStore GetStore()
	{
		return store;
	}

	internal DisplayMode GetMode()
	{
		// A result of -1 (the value passed as fallback) becomes mode 100, results 0 through 9 pass
		// through unchanged, and any other value, such as 12, becomes mode 0.
		switch (GetStore().bncy(384, -1))
		{
		case -1:
			return (DisplayMode)100;
		case 0:
			return (DisplayMode)0;
		case 1:
			return (DisplayMode)1;
		case 2:
			return (DisplayMode)2;
		case 3:
			return (DisplayMode)3;
		case 4:
			return (DisplayMode)4;
		case 5:
			return (DisplayMode)5;
		case 6:
			return (DisplayMode)6;
		case 7:
			return (DisplayMode)7;
		case 8:
			return (DisplayMode)8;
		case 9:
			return (DisplayMode)9;
		default:
			return (DisplayMode)0;
		}
	}

	internal void SetMode(DisplayMode mode)
	{
		GetStore().bncw(384, 0, (int)mode);
	}

	public System.Drawing.Color GetPrimaryColor()
	{
		System.Drawing.Color color = GetStore().bncw(385, System.Drawing.Color.White);
		// When ColorUtil.ajtj flags the stored colour, White is returned in its place.
		if (ColorUtil.ajtj(color))
		{
			return System.Drawing.Color.White;
		}
		return color;
	}

	public void SetPrimaryColor(System.Drawing.Color color)
	{
		GetStore().bncw(385, (WriteKind)1, color);
		// Setting a colour also sets the flag that SetEnabledFlag writes under key 447.
		SetEnabledFlag(true);
	}

	public double GetTransparency()
	{
		// Opacity is stored as a float, so rounding removes float noise: a stored 0.3f reads back
		// as 0.30000001…, giving 0.69999998… and then 0.7.
		return Math.Round(1.0 - GetOpacity(), 2);
	}

	public void SetTransparency(double transparency)
	{
		SetOpacity(1.0 - transparency);
	}

	internal double GetOpacity()
	{
		return GetStore().bncw(386, 1f);
	}

	internal void SetOpacity(double opacity)
	{
		GetStore().bncy(386, (float)opacity);
	}

	public System.Drawing.Color GetShadowColor()
	{
		return GetStore().bncw(387, System.Drawing.Color.White);
	}

	public void SetShadowColor(System.Drawing.Color color)
	{
		GetStore().bncw(387, (WriteKind)1, color);
	}

	internal int GetShadowData()
	{
		// Reads key 387 as an int, the same key that holds the shadow colour, so the colour and
		// this value are two views of one entry.
		return GetStore().bncy(387, 276169200);
	}

	internal void SetShadowData(int value)
	{
		GetStore().bncw(387, 0, value);
	}

	internal double GetBlur()
	{
		return GetStore().bncw(388, 1f);
	}

	internal void SetBlur(double value)
	{
		GetStore().bncy(388, (float)value);
	}

	internal double GetSpread()
	{
		// Uses the same inverse scheme as transparency: a blur of 0.25 gives a spread of 0.75.
		return Math.Round(1.0 - GetBlur(), 2);
	}

	internal void SetSpread(double value)
	{
		SetBlur(1.0 - value);
	}

	internal float GetDistance()
	{
		return GetStore().bncw(395, 0f);
	}

	internal void SetDistance(float value)
	{
		GetStore().bncy(395, value);
	}

	internal bool HasPrimaryColor()
	{
		// Same check as GetPrimaryColor, but with an Empty fallback, so a missing colour is tested
		// rather than replaced by White.
		if (!ColorUtil.ajtj(GetStore().bncw(385, System.Drawing.Color.Empty)))
		{
			return true;
		}
		return false;
	}

	internal bool IsEnabled()
	{
		bool result = false;
		int flags = GetStore().bncy(447, 0);
		// Both conditions are needed: bit 0x100000 must be set and bit 0x10 clear, so 0x100010
		// yields false.
		if ((flags & 0x100000) > 0 && (flags & 0x10) == 0)
		{
			result = true;
		}
		return result;
	}

	internal float GetAngle()
	{
		// The angle is stored as an integer count of hundredths, so 50 reads back as 0.5.
		return GetStore().bncy(396, 0) / 100f;
	}

	internal void SetAngle(float angle)
	{
		// Rounds half up to hundredths: 1.234 becomes floor(123.9) = 123, and -0.5 becomes
		// floor(-49.5) = -50, which reads back as -0.5.
		GetStore().bncw(396, 0, (int)Math.Floor(angle * 100f + 0.5));
	}

	internal double GetSize()
	{
		return GetStore().bncw(397, 0f);
	}

	internal void SetSize(double value)
	{
		GetStore().bncy(397, (float)value);
	}

	/// <summary>
	/// Writes an int to key 397, which the float setter above also writes to.
	/// </summary>
	internal void SetSizeRaw(int value)
	{
		GetStore().bncw(397, 0, value);
	}

	internal double GetSpacing()
	{
		return GetStore().bncw(398, 0f);
	}

	internal void SetSpacing(double value)
	{
		GetStore().bncy(398, (float)value);
	}

	internal void SetSpacingRaw(int value)
	{
		GetStore().bncw(398, 0, value);
	}

	internal double GetWidth()
	{
		return GetStore().bncw(399, 0f);
	}

	internal void SetWidth(double value)
	{
		GetStore().bncy(399, (float)value);
	}

	internal void SetWidthRaw(int value)
	{
		GetStore().bncw(399, 0, value);
	}

	internal double GetOffset()
	{
		return GetStore().bncw(400, 0f);
	}

	internal void SetOffset(double value)
	{
		GetStore().bncy(400, (float)value);
	}

	internal void SetOffsetRaw(int value)
	{
		GetStore().bncw(400, 0, value);
	}

	internal int GetIndex()
	{
		// The index is 1-based; 0 means no entry is selected, as GetAttachedPreset and
		// GetColorModel treat it.
		return GetStore().bncy(16774, 0);
	}

	internal void SetIndex(int index)
	{
		// Calls bncx on the raw-data key before writing the index. SetRawData does the reverse.
		GetStore().bncx(49542);
		GetStore().bncw(16774, 0, index);
	}

	internal AttachedPreset GetAttachedPreset()
	{
		// Raw bytes take precedence. The index is consulted only when bndc returns null.
		byte[] data = GetStore().bndc();
		if (data == null)
		{
			int index = GetStore().bncy(16774, 0);
			if (index == 0)
			{
				return null;
			}
			// Converts the 1-based index to the collection's 0-based position: an index of 3
			// selects element 2.
			return context.boxt().wpb().afea()[index - 1];
		}
		ImageDocument document = new ImageDocument();
		// Builds a fresh ImageDocument from the raw bytes each call, so callers get a new object
		// rather than a shared one.
		document.bgyl(data, DpiSettings.agpo());
		return document;
	}

	internal byte[] GetRawData()
	{
		return GetStore().bndc();
	}

	internal void SetRawData(byte[] data)
	{
		GetStore().bncx(16774);
		GetStore().bncw(49542, (WriteKind)4, data);
	}

	public byte[] ExportImage()
	{
		// Only modes 2 and 3 carry picture data. Every other mode, and a mode 2 or 3 with no
		// preset, yields null.
		switch (GetMode())
		{
		case (DisplayMode)2:
		case (DisplayMode)3:
		{
			AttachedPreset preset = GetAttachedPreset();
			if (preset != null)
			{
				return preset.txm();
			}
			return null;
		}
		default:
			return null;
		}
	}

	public void ImportImage(byte[] data)
	{
		ColumnSpec spec = new ColumnSpec(context);
		spec.LoadEntryBytes(data);
		// Format 24 is the same value that GetFormatKind and FindMatchingFormat return when no
		// code matches. It selects mode 3, and every other format selects mode 2.
		if (spec.GetFormat() == (FormatKind)24)
		{
			SetMode((DisplayMode)3);
		}
		else
		{
			SetMode((DisplayMode)2);
		}
		// The mode is written before the bytes, and SetRawData calls bncx on any stored index.
		SetRawData(spec.GetRawFormatBytes());
	}

	internal string GetLabel()
	{
		return GetStore().bndb(49543);
	}

	internal void SetLabel(string label)
	{
		GetStore().bncw(49543, (WriteKind)2, label);
	}

	private int EncodeGradientFactor(double degree)
	{
		// Builds an int from a fixed base, a selector in bits 8–9 and a byte in bits 16–23. Degree
		// 0.25 sets 0x100 and (byte)(128) << 16 = 0x800000, degree 0.75 sets 0x200 and the same
		// 0x800000, and exactly 0.5 uses 0xFF0100.
		int value = 268435696;
		if (degree < 0.5)
		{
			value |= 0x100;
			// The cast happens before the shift. With degree below 0.5 the product stays under
			// 256: 0.4999 × 512 = 255.9, which truncates to 255.
			return value | (byte)(degree * 512.0) << 16;
		}
		if (degree == 0.5)
		{
			return value | 0xFF0100;
		}
		value |= 0x200;
		return value | (byte)((1.0 - degree) * 512.0) << 16;
	}

	public void Configure(System.Drawing.Color color, double degree, GradientStyle style, int variant)
	{
		SetPrimaryColor(color);
		// The colour is written before this range check, so a throw here leaves the new colour in
		// the store.
		if (degree < 0.0 || degree > 1.0)
		{
			throw new DataTypeException(LoadErrorKind.InvalidData, StringTable.buhs(-1669466999));
		}
		// The alignment constant is the same one that GetAlignment and IsLocked pass as their
		// fallback for key 412.
		SetAlignment((AlignmentKind)1073741835);
		SetShadowData(EncodeGradientFactor(degree));
		switch (style)
		{
		// Styles 0, 1, 4 and 5 select mode 7 with distances -45, -135, 0 and 90. Style 2 selects
		// mode 5 and style 3 selects mode 6, and both leave the distance as it was. Any other
		// style changes neither.
		case (GradientStyle)0:
			SetDistance(-45f);
			SetMode((DisplayMode)7);
			break;
		case (GradientStyle)1:
			SetDistance(-135f);
			SetMode((DisplayMode)7);
			break;
		case (GradientStyle)2:
			SetMode((DisplayMode)5);
			break;
		case (GradientStyle)3:
			SetMode((DisplayMode)6);
			break;
		case (GradientStyle)4:
			SetMode((DisplayMode)7);
			SetDistance(0f);
			break;
		case (GradientStyle)5:
			SetMode((DisplayMode)7);
			SetDistance(90f);
			break;
		}
		// An unknown variant throws only after the colour, factor, mode and distance have already
		// been written. Variants 1 to 4 store angles 100, 0, 50 and -50 in hundredths.
		switch (variant)
		{
		default:
			throw new DataTypeException(LoadErrorKind.InvalidData, StringTable.buhs(-1669466963));
		case 1:
			SetAngle(1f);
			break;
		case 2:
			SetAngle(0f);
			break;
		case 3:
			SetAngle(0.5f);
			break;
		case 4:
			SetAngle(-0.5f);
			break;
		}
	}

	internal ColorModel GetColorModel()
	{
		byte code = byte.MaxValue;
		byte[] data = GetStore().bndc();
		if (data != null)
		{
			// The code byte sits at offset 24, so data of 24 bytes or fewer cannot hold it and
			// reports model 50.
			if (data.Length < 25)
			{
				return (ColorModel)50;
			}
			code = data[24];
		}
		else
		{
			int index = GetStore().bncy(16774, 0);
			if (index == 0)
			{
				return (ColorModel)50;
			}
			code = context.boxt().wpb().afea()[index - 1].txq();
		}
		// Codes 196 through 243 map case by case, for example 196 to 2 and 197 to 7. The pairs do
		// not follow one formula, so any change must be made per case. Any other code gives 50.
		switch (code)
		{
		case 196:
			return (ColorModel)2;
		case 204:
			return (ColorModel)3;
		case 212:
			return (ColorModel)4;
		case 220:
			return (ColorModel)13;
		case 228:
			return (ColorModel)5;
		case 236:
			return (ColorModel)6;
		case 197:
			return (ColorModel)7;
		case 205:
			return (ColorModel)8;
		case 213:
			return (ColorModel)9;
		case 221:
			return (ColorModel)10;
		case 229:
			return (ColorModel)11;
		case 237:
			return (ColorModel)12;
		case 198:
			return (ColorModel)14;
		case 206:
			return (ColorModel)15;
		case 214:
			return (ColorModel)16;
		case 222:
			return (ColorModel)17;
		case 230:
			return (ColorModel)18;
		case 238:
			return (ColorModel)19;
		case 199:
			return (ColorModel)20;
		case 207:
			return (ColorModel)21;
		case 215:
			return (ColorModel)22;
		case 223:
			return (ColorModel)23;
		case 231:
			return (ColorModel)24;
		case 239:
			return (ColorModel)25;
		case 200:
			return (ColorModel)26;
		case 208:
			return (ColorModel)27;
		case 216:
			return (ColorModel)29;
		case 224:
			return (ColorModel)28;
		case 232:
			return (ColorModel)30;
		case 240:
			return (ColorModel)31;
		case 201:
			return (ColorModel)32;
		case 209:
			return (ColorModel)33;
		case 217:
			return (ColorModel)34;
		case 225:
			return (ColorModel)35;
		case 233:
			return (ColorModel)36;
		case 241:
			return (ColorModel)37;
		case 202:
			return (ColorModel)38;
		case 210:
			return (ColorModel)39;
		case 218:
			return (ColorModel)40;
		case 226:
			return (ColorModel)41;
		case 234:
			return (ColorModel)42;
		case 242:
			return (ColorModel)43;
		case 203:
			return (ColorModel)44;
		case 211:
			return (ColorModel)45;
		case 219:
			return (ColorModel)46;
		case 227:
			return (ColorModel)47;
		case 235:
			return (ColorModel)48;
		case 243:
			return (ColorModel)49;
		default:
			return (ColorModel)50;
		}
	}

	public FormatKind GetFormatKind()
	{
		// Uses the same byte source as GetColorModel: offset 24 of the raw data, or txq of the
		// indexed preset. Here, though, codes 0 through 23 map to a fixed permutation of format
		// kinds, and anything else gives 24.
		switch (GetMode())
		{
		case (DisplayMode)2:
		case (DisplayMode)3:
		{
			byte code = byte.MaxValue;
			byte[] data = GetStore().bndc();
			if (data != null)
			{
				if (data.Length < 25)
				{
					return (FormatKind)24;
				}
				code = data[24];
			}
			else
			{
				int index = GetStore().bncy(16774, 0);
				if (index == 0)
				{
					return (FormatKind)24;
				}
				code = context.boxt().wpb().afea()[index - 1].txq();
			}
			switch (code)
			{
			case 0:
				return (FormatKind)13;
			case 1:
				return (FormatKind)3;
			case 2:
				return (FormatKind)5;
			case 3:
				return (FormatKind)23;
			case 4:
				return (FormatKind)21;
			case 5:
				return (FormatKind)12;
			case 6:
				return (FormatKind)6;
			case 7:
				return (FormatKind)18;
			case 8:
				return (FormatKind)8;
			case 9:
				return (FormatKind)22;
			case 10:
				return (FormatKind)2;
			case 11:
				return (FormatKind)7;
			case 12:
				return (FormatKind)10;
			case 13:
				return (FormatKind)17;
			case 14:
				return (FormatKind)14;
			case 15:
				return (FormatKind)19;
			case 16:
				return (FormatKind)0;
			case 17:
				return (FormatKind)15;
			case 18:
				return (FormatKind)16;
			case 19:
				return (FormatKind)1;
			case 20:
				return (FormatKind)4;
			case 21:
				return (FormatKind)20;
			case 22:
				return (FormatKind)11;
			case 23:
				return (FormatKind)9;
			default:
				return (FormatKind)24;
			}
		}
		default:
			return (FormatKind)24;
		}
	}

	internal void ResetData()
	{
		// Calls bncx on the raw-data key, key 33158 and the label key, then writes 0 to the blend
		// key. The index under key 16774 is left untouched.
		GetStore().bncx(49542);
		GetStore().bncx(33158);
		GetStore().bncx(49543);
		GetStore().bncw(49559, 0, 0);
	}

	internal PaletteKind GetPaletteKind()
	{
		// Only 1, 2, 3, 4 and 8 are recognised. Every other value, including 0, becomes kind 0.
		switch (GetStore().bncy(392, 0))
		{
		case 1:
			return (PaletteKind)1;
		case 2:
			return (PaletteKind)2;
		case 3:
			return (PaletteKind)3;
		case 4:
			return (PaletteKind)4;
		case 8:
			return (PaletteKind)8;
		default:
			return (PaletteKind)0;
		}
	}

	internal void SetPaletteKind(PaletteKind kind)
	{
		GetStore().bncw(392, 0, (int)kind);
	}

	internal static FormatKind FindMatchingFormat(byte[] data)
	{
		FormatKind[] kinds = FormatRegistry.zla();
		foreach (FormatKind kind in kinds)
		{
			bool matches = true;
			// Bytes 0 to 15 of data are compared with bytes 8 to 23 of each template. Templates
			// shorter than 24 bytes are skipped, and data must hold at least 16 bytes.
			byte[] template = VariantHelper.bbwi(kind);
			if (template == null || template.Length < 24)
			{
				continue;
			}
			for (int j = 0; j < 16; j++)
			{
				if (data[j] != template[j + 8])
				{
					matches = false;
					break;
				}
			}
			// The first kind in registry order that matches wins. When nothing matches, the result
			// is 24.
			if (matches)
			{
				return kind;
			}
		}
		return (FormatKind)24;
	}

	internal BlendProfile GetBlendProfile()
	{
		byte[] data = GetStore().bncz(49559);
		// Six or fewer bytes hold no entries, so there is nothing to compare.
		if (data == null || data.Length <= 6)
		{
			return (BlendProfile)24;
		}
		BlendProfile[] profiles = FormatRegistry.zkz();
		foreach (BlendProfile profile in profiles)
		{
			bool matches = true;
			byte[] template = behl(profile);
			// Only templates of exactly the same length are compared, and only from byte 6 on. The
			// header bytes 0 to 5 do not affect the match.
			if (template == null || template.Length != data.Length)
			{
				continue;
			}
			for (int j = 6; j < template.Length; j++)
			{
				if (template[j] != data[j])
				{
					matches = false;
					break;
				}
			}
			if (matches)
			{
				return profile;
			}
		}
		return (BlendProfile)24;
	}

	internal void SetBlendProfile(BlendProfile profile)
	{
		// Profile 24 is the no-match value, so passing it writes nothing and leaves any existing
		// blend in place.
		if (profile != (BlendProfile)24)
		{
			byte[] data = behl(profile);
			GetStore().bncw(49559, (WriteKind)4, data);
		}
	}

	internal int GetSequence()
	{
		return GetStore().bncy(406, 0);
	}

	internal void SetSequence(int value)
	{
		GetStore().bncw(406, 0, value);
	}

	internal ColorBlend GetColorBlend()
	{
		byte[] data = GetStore().bncz(49559);
		if (data == null || data.Length <= 6)
		{
			return null;
		}
		return ParseColorBlend(data);
	}

	internal void SetColorBlend(ColorBlend blend)
	{
		if (!IsValidColorBlend(blend))
		{
			return;
		}
		int count = blend.Positions.Length;
		// The layout is a 6-byte header followed by 8 bytes per stop, so 3 stops take 30 bytes.
		// The count goes into bytes 0–1 and 2–3 in machine byte order, byte 4 holds the entry size
		// 8, and byte 5 stays 0.
		byte[] data = new byte[count * 8 + 6];
		Array.Copy(BitConverter.GetBytes((ushort)count), 0, data, 0, 2);
		Array.Copy(BitConverter.GetBytes((ushort)count), 0, data, 2, 2);
		data[4] = 8;
		int offset = 6;
		for (int i = 0; i < count; i++)
		{
			System.Drawing.Color color = blend.Colors[i];
			// Red, green and blue fill the first three bytes of the entry. The fourth byte stays
			// 0, so alpha is not stored.
			data[offset] = color.R;
			data[offset + 1] = color.G;
			data[offset + 2] = color.B;
			offset += 4;
			float position = blend.Positions[i];
			// A position of 1.0 cannot fit in 16 bits, so it is stored as a fraction of 0 plus a 1
			// in the entry's seventh byte.
			if (position == 1f)
			{
				data[offset + 2] = 1;
			}
			else
			{
				// The fraction is scaled by 65536 and truncated after adding 0.5: a position of
				// 0.25 gives 16384.5, stored as 16384.
				Array.Copy(BitConverter.GetBytes((ushort)(position * 65536f + 0.5)), 0, data, offset, 2);
			}
			offset += 4;
		}
		SetBlendBytes(data);
	}

	internal static ColorBlend ProfileToColorBlend(BlendProfile profile)
	{
		return ParseColorBlend(behl(profile));
	}

	internal static ColorBlend ParseColorBlend(byte[] data)
	{
		ColorBlend colorBlend = new ColorBlend();
		int count = BitConverter.ToUInt16(data, 0);
		// Reads bytes 4–5 as one value, which equals 8 only when byte 5 is 0, as SetColorBlend
		// writes it. The size check that follows rejects counts that do not fit in the remaining
		// bytes.
		int entrySize = BitConverter.ToUInt16(data, 4);
		if (entrySize != 8 || count * entrySize > data.Length - 6)
		{
			return null;
		}
		int offset = 6;
		System.Drawing.Color[] colors = new System.Drawing.Color[count];
		float[] positions = new float[count];
		for (int i = 0; i < count; i++)
		{
			// FromArgb with three components gives full opacity, because no alpha byte is stored.
			colors[i] = System.Drawing.Color.FromArgb(data[offset], data[offset + 1], data[offset + 2]);
			offset += 4;
			// Adds the whole part from the entry's seventh byte to the 16-bit fraction: 16384 with
			// 0 gives 0.25, and 0 with 1 gives 1.0.
			positions[i] = BitConverter.ToUInt16(data, offset) / 65536f + data[offset + 2];
			offset += 4;
		}
		colorBlend.Colors = colors;
		colorBlend.Positions = positions;
		return colorBlend;
	}

	internal static bool IsValidColorBlend(ColorBlend blend)
	{
		if (blend.Colors == null || blend.Positions == null)
		{
			return false;
		}
		int count = blend.Positions.Length;
		// At least two stops are required, with the first at exactly 0 and the last at exactly 1.
		// Inner stops are only range-checked; their order is not checked.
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

	internal byte[] GetBlendBytes()
	{
		return GetStore().bncz(49559);
	}

	internal void SetBlendBytes(byte[] data)
	{
		GetStore().bncw(49559, (WriteKind)4, data);
	}

	internal bool HasBlend()
	{
		return GetStore().bncz(49559) != null;
	}

	internal bool IsLocked()
	{
		// Tests bit 8 of key 412. The fallback constant used when the key is absent has that bit
		// set.
		return (GetStore().bncy(412, 1073741835) & 8) != 0;
	}

	internal AlignmentKind GetAlignment()
	{
		int value = GetStore().bncy(412, 1073741835);
		// Matches exact values only. Because SetColumn packs a column into the upper 16 bits of
		// the same key, a column of 2 with alignment 1 gives 0x20001, which misses every case and
		// returns the default kind.
		if (value == 0)
		{
			return (AlignmentKind)0;
		}
		if (value == 1)
		{
			return (AlignmentKind)1;
		}
		if (value == 2)
		{
			return (AlignmentKind)2;
		}
		if (value == 4)
		{
			return (AlignmentKind)4;
		}
		if (value == 8)
		{
			return (AlignmentKind)8;
		}
		return (AlignmentKind)1073741835;
	}

	internal void SetAlignment(AlignmentKind alignment)
	{
		GetStore().bncw(412, 0, (int)alignment);
	}

	internal void SetAlignmentRaw(int value)
	{
		GetStore().bncw(412, 0, value);
	}

	internal int GetColumn()
	{
		// Takes the upper 16 bits of key 412. A stored 0x30001 gives column 3.
		return GetStore().bncy(412, 0) >> 16 & 0xFFFF;
	}

	internal void SetColumn(int column)
	{
		int value = GetStore().bncy(412, 0);
		// The lower 16 bits are kept and the upper bits are replaced: alignment 1 with column 3
		// becomes 0x30001.
		value &= 0xFFFF;
		value |= column << 16;
		GetStore().bncw(412, 0, value);
	}

	public bool CanEdit()
	{
		bool flag = true;
		// Editing is allowed unless a shape is attached and its abvq is 8. The result is passed as
		// the fallback to the key-447 read.
		if (shape != null && shape.abvq() == (AccessLevel)8)
		{
			flag = false;
		}
		return GetStore().bncw(447, 4, flag);
	}

	public void SetEnabledFlag(bool enabled)
	{
		GetStore().bncy(447, 4, enabled);
	}

	internal static byte[] GetTemplateBytes(ColorModel model)
	{
		// Every model from 2 through 49 has its own byte source. Any other value, including the 50
		// that GetColorModel returns for unknown codes, yields null.
		switch (model)
		{
		case (ColorModel)2:
			return bekc();
		case (ColorModel)3:
			return bekb();
		case (ColorModel)4:
			return beka();
		case (ColorModel)13:
			return bejz();
		case (ColorModel)5:
			return bejy();
		case (ColorModel)6:
			return bejx();
		case (ColorModel)7:
			return bejw();
		case (ColorModel)8:
			return bejv();
		case (ColorModel)9:
			return beju();
		case (ColorModel)10:
			return bejt();
		case (ColorModel)11:
			return bejs();
		case (ColorModel)12:
			return bejr();
		case (ColorModel)16:
			return bejo();
		case (ColorModel)23:
			return bejh();
		case (ColorModel)17:
			return bejn();
		case (ColorModel)22:
			return beji();
		case (ColorModel)26:
			return beje();
		case (ColorModel)29:
			return bejc();
		case (ColorModel)27:
			return bejd();
		case (ColorModel)28:
			return bejb();
		case (ColorModel)34:
			return beiw();
		case (ColorModel)38:
			return beis();
		case (ColorModel)40:
			return beiq();
		case (ColorModel)39:
			return beir();
		case (ColorModel)35:
			return beiv();
		case (ColorModel)47:
			return beij();
		case (ColorModel)31:
			return beiz();
		case (ColorModel)45:
			return beil();
		case (ColorModel)14:
			return bejq();
		case (ColorModel)21:
			return bejj();
		case (ColorModel)15:
			return bejp();
		case (ColorModel)20:
			return bejk();
		case (ColorModel)48:
			return beii();
		case (ColorModel)37:
			return beit();
		case (ColorModel)41:
			return beip();
		case (ColorModel)46:
			return beik();
		case (ColorModel)30:
			return beja();
		case (ColorModel)44:
			return beim();
		case (ColorModel)49:
			return beih();
		case (ColorModel)43:
			return bein();
		case (ColorModel)42:
			return beio();
		case (ColorModel)33:
			return beix();
		case (ColorModel)36:
			return beiu();
		case (ColorModel)18:
			return bejm();
		case (ColorModel)19:
			return bejl();
		case (ColorModel)25:
			return bejf();
		case (ColorModel)24:
			return bejg();
		case (ColorModel)32:
			return beiy();
		default:
			return null;
		}
	}
}
