/*
 * Detects stream signatures, models several drawing records and moves them to and from binary
 * streams, renders text records, and maps link records to hyperlink actions for PDF output.
 * SignatureDetector keeps byte signatures for prefix matching and exact kind lookup, and hands
 * itself to a StreamTokenParser. The reader classes each take a partly read header or key and a
 * stream, read fixed fields in order with a BinaryReader, and replace the ref argument with a
 * fuller record. TextRecordRenderer decodes a record's bytes with the selected palette's charset,
 * aligns them from font metrics and the context's mode bits, and draws through a RenderBridge,
 * restoring bridge state afterwards. The record classes pair field-by-field Equals with a matching
 * 397-multiply hash.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Keeps one byte signature per MagicKind, built in the constructor from UTF-8 encoded resource
/// strings, and offers prefix matching, exact kind lookup and block creation.
/// </summary>
internal sealed class SignatureDetector : ExtractorBase
{
	private readonly Dictionary<MagicKind, byte[]> signatures = new Dictionary<MagicKind, byte[]>();

	public SignatureDetector()
	{
		signatures.Add(MagicKind.GrapghiBinary, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459128)));
		signatures.Add(MagicKind.GrapghiText, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459109)));
	}

	/// <summary>
	/// Only a StreamTokenParser source is handled; any other source gives false with a null chunk.
	/// Otherwise the parser's ReadToken receives this detector and decides the result.
	/// </summary>
	public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
	{
		StreamTokenParser parser = source as StreamTokenParser;
		if (parser == null)
		{
			chunk = null;
			return false;
		}
		if (parser.ReadToken(this, out chunk))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when data is a prefix of some signature, and sets complete when it is the whole
	/// signature. With a 5-byte signature, 3 matching bytes give true with complete false, and 5
	/// matching bytes give complete true. Empty data matches the first signature visited.
	/// </summary>
	internal bool MatchesSignature(byte[] data, out bool complete)
	{
		complete = false;
		foreach (KeyValuePair<MagicKind, byte[]> item in signatures)
		{
			// A signature shorter than the data cannot have the data as its prefix.
			if (data.Length > item.Value.Length)
			{
				continue;
			}
			bool flag = true;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] != item.Value[i])
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				complete = data.Length == item.Value.Length;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Needs an exact, same-length match. Only the input is lowercased, using the current culture,
	/// after a UTF-8 round trip; the stored signature bytes are compared unchanged. No match gives
	/// MagicKind.None.
	/// </summary>
	internal MagicKind DetectKind(byte[] data)
	{
		string @string = Encoding.UTF8.GetString(data);
		byte[] bytes = Encoding.UTF8.GetBytes(@string.ToLower());
		foreach (KeyValuePair<MagicKind, byte[]> item in signatures)
		{
			if (bytes.Length == item.Value.Length)
			{
				bool flag = true;
				for (int i = 0; i < bytes.Length; i++)
				{
					if (bytes[i] != item.Value[i])
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					return item.Key;
				}
			}
		}
		return MagicKind.None;
	}

	internal DataChunk3 CreateBlock(long position, byte[] data, MagicKind kind)
	{
		return new EntityRecord(position, data, kind);
	}
}
/// <summary>
/// Holds eight fields with plain accessors, plus value equality, a hash and a size computation.
/// </summary>
internal sealed class LayoutRecord2 : BrushBase
{
	private BrushDataFlags header;

	private WrapMode4 layout;

	private CmykColor3 parent;

	private FloatPair style;

	private uint flags;

	private CmykColor3[] children;

	private ThrowingCounter extension;

	private CompositeKey footer;

	public BrushDataFlags GetHeader()
	{
		return header;
	}

	public void SetHeader(BrushDataFlags value)
	{
		header = value;
	}

	public WrapMode4 GetLayout()
	{
		return layout;
	}

	public void SetLayout(WrapMode4 value)
	{
		layout = value;
	}

	public CmykColor3 GetParent()
	{
		return parent;
	}

	public void SetParent(CmykColor3 value)
	{
		parent = value;
	}

	public FloatPair GetStyle()
	{
		return style;
	}

	public void SetStyle(FloatPair value)
	{
		style = value;
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public CmykColor3[] GetChildren()
	{
		return children;
	}

	public void SetChildren(CmykColor3[] value)
	{
		children = value;
	}

	public ThrowingCounter GetExtension()
	{
		return extension;
	}

	public void SetExtension(ThrowingCounter value)
	{
		extension = value;
	}

	public CompositeKey GetFooter()
	{
		return footer;
	}

	public void SetFooter(CompositeKey value)
	{
		footer = value;
	}

	/// <summary>
	/// Each child's text is followed by the separator resource, including the last one.
	/// </summary>
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		CmykColor3[] array = GetChildren();
		foreach (CmykColor3 value in array)
		{
			stringBuilder.Append(value.ToString() + ResourceStrings2.GetString(-923333588));
		}
		return string.Format(ResourceStrings2.GetString(-923730172), header, layout, parent, style, flags, stringBuilder, extension, footer);
	}

	/// <summary>
	/// Compares every field. Reference fields go through object.Equals, so two nulls are equal.
	/// </summary>
	protected bool FieldsEqual(LayoutRecord2 other)
	{
		if (header == other.header && layout == other.layout && object.Equals(parent, other.parent) && object.Equals(style, other.style) && flags == other.flags && TextLayout2.ArraysEqual(children, other.children) && object.Equals(extension, other.extension))
		{
			return object.Equals(footer, other.footer);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		// Requires the exact same runtime type before comparing fields.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return FieldsEqual((LayoutRecord2)obj);
	}

	/// <summary>
	/// Folds the fields with multiply-by-397 and XOR in the same order FieldsEqual compares them.
	/// Null references add 0.
	/// </summary>
	public override int GetHashCode()
	{
		// Children are hashed element-wise, matching how FieldsEqual compares them.
		return (((((((int)(uint)header * 397 ^ (int)(uint)layout) * 397 ^ ((parent != null) ? parent.GetHashCode() : 0)) * 397 ^ ((style != null) ? style.GetHashCode() : 0)) * 397 ^ (int)flags) * 397 ^ ArrayHelper.GetArrayHashCode(children)) * 397 ^ ((extension != null) ? extension.GetHashCode() : 0)) * 397 ^ ((footer != null) ? footer.GetHashCode() : 0);
	}

	/// <summary>
	/// Size is 24 bytes plus 4 per unit of flags, plus the kinds of the optional extension and
	/// footer. Example: flags 3, extension kind 8 and no footer give 24 + 12 + 8 = 44.
	/// </summary>
	internal override int ComputeSize()
	{
		int num = 24 + (int)flags * 4;
		if (extension != null)
		{
			num += extension.GetKind();
		}
		if (footer != null)
		{
			num += footer.GetKind();
		}
		return num;
	}
}
/// <summary>
/// Ignores the record, bridge and context and always returns the empty result.
/// </summary>
internal sealed class EmptyShapeBuilder : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		return RenderResult2.GetEmpty();
	}
}
internal sealed class HeaderRecordReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		// The record start is taken as 8 bytes before the current stream position.
		// ChildRecordReader receives it as its base position.
		long position = stream.Position - 8;
		// The reader is not disposed, because disposing a BinaryReader would also close the
		// caller's stream.
		BinaryReader binaryReader = new BinaryReader(stream);
		LayoutStateWithItem layoutState = new LayoutStateWithItem(key);
		// Fields are read in a fixed order: owner, layout as uint32, scale and rotation as floats,
		// then the child record. The writer must use the same order.
		layoutState.SetOwner((GridBox)new QuadIntReader().ReadEntity(binaryReader));
		layoutState.SetLayout((GraphicsMode)binaryReader.ReadUInt32());
		layoutState.SetScale(binaryReader.ReadSingle());
		layoutState.SetRotation(binaryReader.ReadSingle());
		layoutState.SetItem((TextRecord2)new ChildRecordReader(position, false).ReadEntity(binaryReader));
		// The caller's key is replaced by the fuller record, and the method always reports
		// success.
		key = layoutState;
		return true;
	}
}
internal sealed class TextRecordRenderer : RasterOperationRenderer
{
	internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ElementInfo element = (ElementInfo)record;
		// Header bit 2 fills the owner bounds with the context's background colour. This happens
		// even when no palette is selected.
		if (((ushort)element.GetHeader() & 2) > 0)
		{
			bridge.Resize(new PathAdapter(context.GetBackgroundColor()), element.GetOwner().GetBounds());
		}
		// Text drawing needs a selected palette for its charset, fonts and escapement, so without
		// one the method stops here.
		if (context.GetSelectedPalette() == null)
		{
			return;
		}
		PathAdapter brush = new PathAdapter(context.GetForegroundColor());
		RenderState3 state = new RenderState3(RenderState3.GetReadOnlyDefault());
		// Header bits 0x80, 0x800 and 0x400 adjust the render state: a right-to-left flag, and
		// culture options using the invariant and current culture LCIDs.
		if (((ushort)element.GetHeader() & 128) > 0)
		{
			state.SetHandle(state.GetHandle() | TextFlags.RIGHT_TO_LEFT);
		}
		if (((ushort)element.GetHeader() & 0x800) > 0)
		{
			state.ReportUnsupported(CultureInfo.InvariantCulture.LCID, CultureOption.RIGHT);
		}
		if (((ushort)element.GetHeader() & 0x400) > 0)
		{
			state.ReportUnsupported(CultureInfo.CurrentCulture.LCID, CultureOption.LEFT);
		}
		int num = element.GetLevel();
		int num2 = element.GetKind();
		// When bit 1 of the poly fill mode is set, the context's current position replaces the
		// record's own coordinates as the origin. It is advanced after drawing.
		if ((context.GetPolyFillMode() & 1) == 1)
		{
			IntPoint position = context.GetCurrentPosition();
			num = position.GetX();
			position = context.GetCurrentPosition();
			num2 = position.GetY();
		}
		Offset2D origin = new Offset2D(num, num2);
		// Only the first GetSlot() bytes of the record data are decoded, using the encoding of the
		// palette's charset.
		string @string = GetEncodingForCharset(context.GetSelectedPalette().GetCharset()).GetString(element.GetData(), 0, (int)element.GetSlot());
		TextFont font = context.GetSelectedPalette().GetTextFont();
		GlyphFont glyphFont = context.GetSelectedPalette().GetGlyphFont();
		IntHolder2 savedSource = bridge.GetSource();
		// Header bit 4 sets a clip to the owner rectangle; the source saved just before is put
		// back at the end so the clip does not outlive this record.
		if (((ushort)element.GetHeader() & 4) > 0)
		{
			bridge.Save(element.GetOwner().GetBounds(), Brushes.Replace);
		}
		// num3 and num4 are the alignment shifts from ComputeTextOrigin. They are added to every
		// glyph position below.
		Offset2D aligned = ComputeTextOrigin(origin, @string, glyphFont, font.GetSize(), bridge, context);
		float num3 = aligned.GetX() - origin.GetX();
		float num4 = aligned.GetY() - origin.GetY();
		// Escapement is divided by 10 and negated, then the drawing is rotated about the origin.
		// For example, 900 gives a rotation of -90.
		if (context.GetSelectedPalette().GetEscapement() != 0)
		{
			AffineMatrix8 rotation = new AffineMatrix8();
			rotation.Rotate((float)(-context.GetSelectedPalette().GetEscapement()) / 10f, origin);
			bridge.Show(rotation);
		}
		// With per-byte advances, each character is drawn on its own. It is moved right by the sum
		// of one advance for each byte the character takes in the charset encoding. A two-byte
		// character with advances 5 and 7 moves the next one by 12.
		if (element.GetIndices() != null && element.GetIndices().Length != 0)
		{
			int num5 = 0;
			int num6 = 0;
			for (int i = 0; i < @string.Length; i++)
			{
				DrawGlyphRun(bridge, @string[i].ToString(), font, brush, Offset2D.Add(origin, new FloatPoint(num3 + (float)num5, num4)), state);
				int byteCount = GetEncodingForCharset(context.GetSelectedPalette().GetCharset()).GetByteCount(@string[i].ToString());
				for (int j = 0; j < byteCount; j++)
				{
					num5 += element.GetIndices()[num6++];
				}
			}
			// In current-position mode, the position moves to the origin x plus the total advance,
			// with y unchanged.
			if ((context.GetPolyFillMode() & 1) == 1)
			{
				context.SetCurrentPosition(new IntPoint(num + num5, num2));
			}
		}
		else
		{
			// Without advances, the whole string is drawn in one call at the aligned origin.
			DrawGlyphRun(bridge, @string, font, brush, new Offset2D(origin.GetX() + num3, origin.GetY() + num4), state);
		}
		bridge.SetSource(savedSource);
	}

	/// <summary>
	/// When the target matrix scales x and y differently, the x scale is replaced with the y scale
	/// and x is pre-multiplied by their ratio, so the text keeps its position. Example: scales 2
	/// and 1 with x 10 draw at x 20 under scale 1. Coordinates are rounded to integers, and the
	/// matrix is restored even if Export throws.
	/// </summary>
	internal static void DrawGlyphRun(RenderBridge bridge, string text, TextFont font, DisposableResource brush, Offset2D origin, RenderState3 state)
	{
		AffineMatrix8 saved = bridge.GetTarget();
		try
		{
			float[] elements = saved.ToArray();
			if (!(Math.Abs(elements[0] - elements[3]) < 0.0001))
			{
				bridge.SetTarget(new AffineMatrix8(elements[3], elements[1], elements[2], elements[3], elements[4], elements[5]));
				int x = (int)Math.Round(origin.GetX() * elements[0] / elements[3]);
				int y = (int)Math.Round(origin.GetY());
				bridge.Export(text, font, brush, (float)x, (float)y, state);
			}
			else
			{
				bridge.Export(text, font, brush, (float)(int)Math.Round(origin.GetX()), (float)(int)Math.Round(origin.GetY()), state);
			}
		}
		finally
		{
			bridge.SetTarget(saved);
		}
	}

	/// <summary>
	/// Shifts the origin using the font metrics scaled by size / unitsPerEm, and the measured width
	/// scaled by GetTextScale. The 0x18 and 6 tests come before the 8 and 2 tests, because the
	/// wider masks include those bits. Example: size 12, 2048 units and ascender 1900 with 0x18 set
	/// move y up by about 11.13.
	/// </summary>
	internal static Offset2D ComputeTextOrigin(Offset2D origin, string text, GlyphFont glyphFont, float size, RenderBridge bridge, DeviceContext2 context)
	{
		float num = origin.GetX();
		float num2 = origin.GetY();
		int num3 = glyphFont.GetUnitsPerEm();
		int num4 = glyphFont.GetDescender();
		int num5 = glyphFont.GetAscender();
		int num6 = num4 + num5;
		float num7 = (float)size / (float)num3;
		if ((context.GetPolyFillMode() & 0x18) == 24)
		{
			num2 -= (float)num5 * num7;
		}
		else if ((context.GetPolyFillMode() & 8) == 8)
		{
			num2 -= (float)num6 * num7;
		}
		float num8 = glyphFont.MeasureString(text, size) * GetTextScale(context);
		// Both bits of 6 centre the text by subtracting half its width. Bit 2 alone subtracts the
		// full width.
		if ((context.GetPolyFillMode() & 6) == 6)
		{
			num -= num8 / 2f;
		}
		else if ((context.GetPolyFillMode() & 2) == 2)
		{
			num -= num8;
		}
		return new Offset2D(num, num2);
	}

	/// <summary>
	/// Maps the font charset to a Windows code page through EncodingHelper. ANSI, DEFAULT and
	/// SYMBOL all map to 1252, and any unlisted charset stays UTF-8.
	/// </summary>
	internal static Encoding GetEncodingForCharset(FontCharset charset)
	{
		Encoding result = Encoding.UTF8;
		switch (charset)
		{
		case FontCharset.ANSI_CHARSET:
		case FontCharset.DEFAULT_CHARSET:
		case FontCharset.SYMBOL_CHARSET:
			result = EncodingHelper.GetEncoding(1252);
			break;
		case FontCharset.MAC_CHARSET:
			result = EncodingHelper.GetEncoding(10029);
			break;
		case FontCharset.SHIFTJIS_CHARSET:
			result = EncodingHelper.GetEncoding(932);
			break;
		case FontCharset.HANGUL_CHARSET:
			result = EncodingHelper.GetEncoding(949);
			break;
		case FontCharset.JOHAB_CHARSET:
			result = EncodingHelper.GetEncoding(1361);
			break;
		case FontCharset.GB2312_CHARSET:
			result = EncodingHelper.GetEncoding(936);
			break;
		case FontCharset.CHINESEBIG5_CHARSET:
			result = EncodingHelper.GetEncoding(950);
			break;
		case FontCharset.GREEK_CHARSET:
			result = EncodingHelper.GetEncoding(1253);
			break;
		case FontCharset.TURKISH_CHARSET:
			result = EncodingHelper.GetEncoding(1254);
			break;
		case FontCharset.VIETNAMESE_CHARSET:
			result = EncodingHelper.GetEncoding(1258);
			break;
		case FontCharset.HEBREW_CHARSET:
			result = EncodingHelper.GetEncoding(1255);
			break;
		case FontCharset.ARABIC_CHARSET:
			result = EncodingHelper.GetEncoding(1256);
			break;
		case FontCharset.BALTIC_CHARSET:
			result = EncodingHelper.GetEncoding(1257);
			break;
		case FontCharset.RUSSIAN_CHARSET:
			result = EncodingHelper.GetEncoding(1251);
			break;
		case FontCharset.THAI_CHARSET:
			result = EncodingHelper.GetEncoding(874);
			break;
		case FontCharset.EASTEUROPE_CHARSET:
			result = EncodingHelper.GetEncoding(1250);
			break;
		case FontCharset.OEM_CHARSET:
			result = EncodingHelper.GetEncoding(437);
			break;
		}
		return result;
	}

	/// <summary>
	/// Computes (viewport width / window width) × (window height / viewport height). This applies
	/// only to a non-memory context whose palette has a face name and whose two rectangles are
	/// non-empty. The result is capped at 1: viewport 100×200 with window 100×100 gives 0.5, and
	/// viewport 200×100 gives 2, capped to 1.
	/// </summary>
	internal static float GetTextScale(DeviceContext2 context)
	{
		float result = 1f;
		if (!context.IsMemoryDcFlag() && context.GetSelectedPalette() != null && !string.IsNullOrEmpty(context.GetSelectedPalette().GetFaceName()))
		{
			result = ((!context.GetViewportRect().IsEmpty() && !context.GetWindowRect().IsEmpty()) ? ((float)context.GetViewportRect().GetWidth() / (float)context.GetWindowRect().GetWidth() * context.GetWindowRect().GetHeight() / context.GetViewportRect().GetHeight()) : 1f);
		}
		if (!(result > 1f))
		{
			return result;
		}
		return 1f;
	}
}
internal sealed class ContainerRecord2 : StyleBase2
{
	private GridBox content;

	internal GridBox GetContent()
	{
		return content;
	}

	internal void SetContent(GridBox value)
	{
		content = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923737481), base.ToString(), GetContent());
	}

	/// <summary>
	/// Equality needs the base comparison through IsSameAs and equal content.
	/// </summary>
	protected bool ContentEqual(ContainerRecord2 other)
	{
		if (IsSameAs(other))
		{
			return object.Equals(this.content, other.content);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return ContentEqual((ContainerRecord2)obj);
	}

	/// <summary>
	/// Combines the base hash with the content hash, using 0 for null content.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ ((content != null) ? content.GetHashCode() : 0);
	}
}
internal sealed class PointRecordReader : StreamHeaderCodec
{
	/// <summary>
	/// Reads the X offset and then the Y offset as floats, and replaces the header with the
	/// translate record built from it.
	/// </summary>
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		WorldTranslateRecord record = new WorldTranslateRecord(header);
		BinaryReader binaryReader = new BinaryReader(stream);
		record.SetOffsetX(binaryReader.ReadSingle());
		record.SetOffsetY(binaryReader.ReadSingle());
		header = record;
		return true;
	}
}
internal sealed class RecordWriter9 : BinaryPayloadWriter
{
	/// <summary>
	/// Writes the shared header first, then the linked value, then the anchor as uint32. The cast
	/// throws when the key is not an AnchoredItem.
	/// </summary>
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		AnchoredItem item = (AnchoredItem)key;
		new StatisticsWriter().WriteBinary(writer, item.GetLinkedValue());
		writer.Write((uint)item.GetAnchor());
		return true;
	}
}
/// <summary>
/// Keeps text both as raw bytes and as a lazily decoded string. textDecoded says whether the string
/// reflects rawText under the current encoding.
/// </summary>
internal sealed class TextRecord2 : RecordBase7
{
	private IntegerPoint font;

	private uint width;

	private uint height;

	private TextOutOptions anchor;

	private GridBox shadow;

	private uint flags;

	private byte[] rawText;

	private uint[] offsets;

	private bool textDecoded;

	private string text;

	/// <summary>
	/// Code page 0 asks the runtime for its default encoding.
	/// </summary>
	private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(0);

	public TextRecord2()
	{
	}

	public IntegerPoint GetFont()
	{
		return font;
	}

	public void SetFont(IntegerPoint value)
	{
		font = value;
	}

	public uint GetWidth()
	{
		return width;
	}

	public void SetWidth(uint value)
	{
		width = value;
	}

	public uint GetHeight()
	{
		return height;
	}

	public void SetHeight(uint value)
	{
		height = value;
	}

	public TextOutOptions GetAnchor()
	{
		return anchor;
	}

	public void SetAnchor(TextOutOptions value)
	{
		anchor = value;
	}

	public GridBox GetShadow()
	{
		return shadow;
	}

	public void SetShadow(GridBox value)
	{
		shadow = value;
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public byte[] GetRawText()
	{
		return rawText;
	}

	/// <summary>
	/// New raw bytes clear the decoded flag, so the next GetText decodes them again.
	/// </summary>
	public void SetRawText(byte[] value)
	{
		textDecoded = false;
		rawText = value;
	}

	/// <summary>
	/// Decodes only on the first call after the bytes or the code page change. rawText must not be
	/// null at that point.
	/// </summary>
	public string GetText()
	{
		if (!textDecoded)
		{
			text = encoding.GetString(rawText);
			textDecoded = true;
		}
		return text;
	}

	/// <summary>
	/// A string equal to the cached one is ignored. Otherwise the raw bytes are regenerated from it
	/// with the current encoding.
	/// </summary>
	public void SetText(string value)
	{
		if (value != text)
		{
			text = value;
			rawText = encoding.GetBytes(text);
			textDecoded = true;
		}
	}

	public int GetCodePage()
	{
		return encoding.CodePage;
	}

	/// <summary>
	/// The raw bytes are kept and the flag is cleared, so the text is decoded again under the new
	/// code page. An unknown code page makes GetEncoding throw.
	/// </summary>
	public void SetCodePage(int value)
	{
		if (value != encoding.CodePage)
		{
			encoding = System.Text.Encoding.GetEncoding(value);
			textDecoded = false;
		}
	}

	public uint[] GetOffsets()
	{
		return offsets;
	}

	public void SetOffsets(uint[] value)
	{
		offsets = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923734951), GetFont(), GetWidth(), GetHeight(), GetAnchor(), GetShadow(), GetFlags(), GetText(), GetOffsets());
	}

	/// <summary>
	/// Compares decoded text rather than raw bytes, so records whose bytes differ but decode to the
	/// same string under their own encodings are equal.
	/// </summary>
	protected bool ValuesEqual(TextRecord2 other)
	{
		if (object.Equals(font, other.font) && width == other.width && height == other.height && anchor == other.anchor && object.Equals(shadow, other.shadow) && flags == other.flags && string.Equals(GetText(), other.GetText()))
		{
			return TextLayout2.ArraysEqual(offsets, other.offsets);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return ValuesEqual((TextRecord2)obj);
	}

	public override int GetHashCode()
	{
		// Hashes the decoded text and the offsets element-wise, matching how equality compares them.
		return (((((((((font != (IntegerPoint)null) ? font.GetHashCode() : 0) * 397 ^ (int)width) * 397 ^ (int)height) * 397 ^ (int)(uint)anchor) * 397 ^ ((shadow != null) ? shadow.GetHashCode() : 0)) * 397 ^ (int)flags) * 397 ^ ((rawText != null) ? GetText().GetHashCode() : 0)) * 397) ^ ArrayHelper.GetArrayHashCode(offsets);
	}
}
internal abstract class HyperlinkAction
{
	[Portable(true)]
	public abstract void WriteTo(PdfWriter writer);

	/// <summary>
	/// A link with kind None becomes an AttributeWriter, or a NavigateAction when its target is
	/// prefixed. Otherwise the jump type decides the action. The page index is increased by 1 for
	/// KeyedReferenceLoader, and LastPage and EndShow share one action. Any other jump returns
	/// null, which callers must handle.
	/// </summary>
	public static HyperlinkAction FromRecord(LinkTarget link)
	{
		if (link.GetKind() == CursorMode.None)
		{
			if (!link.IsPrefixed())
			{
				return new AttributeWriter(link.GetTarget());
			}
			return new NavigateAction(link.GetTarget());
		}
		switch (link.GetJump())
		{
		case CursorMode.NoJump:
			return new NavigateAction(link.GetTarget());
		case CursorMode.PageNum:
			return new KeyedReferenceLoader(link.GetPageIndex() + 1);
		case CursorMode.NextPage:
			return TextSectionWriter.CreateHeader();
		case CursorMode.PreviousPage:
			return TextSectionWriter.CreateFooter();
		case CursorMode.FirstPage:
			return TextSectionWriter.CreateTitleBlock();
		case CursorMode.LastPage:
		case CursorMode.EndShow:
			return TextSectionWriter.CreateSummary();
		case CursorMode.LastSlideViewed:
			return TextSectionWriter.CreateDetail();
		}
		return null;
	}

	/// <summary>
	/// Plain text always becomes an AttributeWriter.
	/// </summary>
	public static HyperlinkAction FromText(string text)
	{
		return new AttributeWriter(text);
	}
}
