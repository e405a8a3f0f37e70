/*
 * Gathers reader, writer and model helpers for several image and vector formats. A WMF
 * bit-block-transfer handler reads and writes two record layouts, chosen by whether a bitmap is
 * present. A small lexer turns a byte stream into typed tokens, one token per call, and a binary
 * serializer writes and reads a fill style field by field in a fixed order. Other types build
 * JPEG-LS coders, choose a JPEG 2000 reader from a peeked box type, expose a drop shadow through a
 * generic style interface, and hold CAD, layout and viewport state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Reads and writes one bit-block-transfer record; ProcessRecord and SelectObjectHandle use the
/// same field order, so a change to one must be matched in the other.
/// </summary>
internal sealed class DibBitBltRecordHandler : WmfRecordHandler
{
	public DibBitBltRecordHandler()
	{
	}

	/// <summary>
	/// Throws when the target object has the wrong type; otherwise fills it straight from the
	/// reader, so the reader must sit just past the record header.
	/// </summary>
	public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord record)
	{
		WmfDibBitBlt bitBlt = obj as WmfDibBitBlt;
		if (bitBlt == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);
		}

		// A size equal to the high byte of the record type plus 3 marks the short layout with no
		// bitmap; for a type whose high byte is 9, a size of 12 means no bitmap and any other size
		// means one follows.
		bool hasBitmap = record.Size != ((short)record.RecordType >> 8) + 3;
		bitBlt.RasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
		bitBlt.SrcPos = reader.ReadPointYX();
		if (!hasBitmap)
		{
			// The reserved word exists only in the short layout, between the source position and
			// the height, so reading it in the other layout would shift every later field.
			bitBlt.Reserved = reader.ReadInt16();
		}

		bitBlt.Height = reader.ReadInt16();
		bitBlt.Width = reader.ReadInt16();
		bitBlt.DstPos = reader.ReadPointYX();
		if (hasBitmap)
		{
			bitBlt.Source = new WmfDeviceIndependentBitmap();
			WmfDibSerializer.ReadDibBitmap(bitBlt.Source, reader, WmfColorUsageEnum.DIB_PAL_INDICES, record.Size);
		}
	}

	/// <summary>
	/// Picks the layout from whether Source is set, which mirrors the reader's size test, so an
	/// object read from a stream is written back in the same layout.
	/// </summary>
	public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
	{
		WmfDibBitBlt bitBlt = obj as WmfDibBitBlt;
		if (bitBlt == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);
		}

		writer.WriteInt32((int)bitBlt.RasterOperation);
		writer.WritePointYX(bitBlt.SrcPos);
		if (bitBlt.Source == null)
		{
			writer.WriteInt16((short)bitBlt.Reserved);
		}

		writer.WriteInt16(bitBlt.Height);
		writer.WriteInt16(bitBlt.Width);
		writer.WritePointYX(bitBlt.DstPos);
		if (bitBlt.Source != null)
		{
			WmfDibSerializer.WriteDibBitmap(bitBlt.Source, writer);
		}
	}
}

/// <summary>
/// Keeps a scale of 1 and an offset of 0, since their setters are private, and publishes the option
/// dictionaries of a surface bag and a frame rectangle under fixed keys.
/// </summary>
[LabelAttribute]
internal sealed class ViewportState : ImageOptionsBase2
{
	private int scale;
	private int offset;
	private PropertyBag3 surface;
	private RectangleOptions frame;

	public ViewportState()
	{
		SetScale(1);
		SetOffset(0);
		SetSurface(new PropertyBag3());
		// Each child is created before its dictionary is registered, and handlers are attached
		// last, once both children exist, because SubscribeToChanges reads them through the
		// getters.
		SetOption(StringTable.GetString(1522753168), GetSurface().GetOptionsDictionary());
		SetFrame(new RectangleOptions(default(Rectangle)));
		SetOption(StringTable.GetString(1522753156), GetFrame().GetOptionsDictionary());
		SubscribeToChanges();
	}

	public int GetScale()
	{
		return scale;
	}

	private void SetScale(int value)
	{
		scale = value;
	}

	public int GetOffset()
	{
		return offset;
	}

	private void SetOffset(int value)
	{
		offset = value;
	}

	public PropertyBag3 GetSurface()
	{
		return surface;
	}

	private void SetSurface(PropertyBag3 value)
	{
		surface = value;
	}

	public RectangleOptions GetFrame()
	{
		return frame;
	}

	private void SetFrame(RectangleOptions value)
	{
		frame = value;
	}

	/// <summary>
	/// Routes change events from both children to the one inherited handler, so a change in either
	/// child is seen by this object.
	/// </summary>
	private void SubscribeToChanges()
	{
		GetSurface().AddHandler(new EventHandler(OnSourceChanged));
		GetFrame().AddHandler(new EventHandler(OnSourceChanged));
	}
}

internal abstract class JpegLsCodecBase
{
	public abstract void Encode(BigEndianWriter3 writer);

	protected JpegLsCodecBase()
	{
	}

	/// <summary>
	/// Bits per sample round up to whole bytes, so 8 bits give 1 byte and 12 bits give 2; a width
	/// of 100 at 12 bits gives a stride of 200 bytes per scanline.
	/// </summary>
	public static IBlockCoder CreateRawDecoder(int component, IList<byte> data, int dataOffset, ImageContext context, int width)
	{
		int bytesPerSample = (context.GetBitsPerSample() + 7) / 8;
		int stride = width * bytesPerSample;
		return new ScanlineCopier(data, dataOffset, bytesPerSample, stride);
	}

	/// <summary>
	/// Wraps the byte writer in a bit writer and sets the preset coding parameters before
	/// returning, so the encoder is ready to use as soon as the caller gets it.
	/// </summary>
	protected static JpegLsScanEncoder CreateJpegLsEncoder(BigEndianWriter3 writer, ImageContext context, JpegLsPresetCodingParameters parameters)
	{
		PathFactoryBase pathFactory = PathFactory.Create(context);
		BitWriter bitWriter = new BitWriter(writer);
		JpegLsScanEncoder encoder = new JpegLsScanEncoder(pathFactory, context, bitWriter);
		encoder.SetPresetParameters(parameters);
		return encoder;
	}
}

internal sealed class CdrArtisticTextHandler : RecordProcessorBase
{
	public CdrArtisticTextHandler()
	{
	}

	/// <summary>
	/// Targets of another type are ignored without error. The text index is copied from the
	/// document's latest text index at read time, so the record that sets that index must be read
	/// first.
	/// </summary>
	protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject target, int length)
	{
		CdrArtisticText text = target as CdrArtisticText;
		if (text == null)
		{
			return;
		}

		text.TextIndex = cdrReader.Document.LastTextIndex;
		// Arguments are evaluated left to right, so the first length read is X and the second is
		// Y.
		text.Origin = new PointD(reader.ReadLength(cdrReader.BitDepth), reader.ReadLength(cdrReader.BitDepth));
	}
}

internal sealed class FloatParameterCommand : PropertyEntity
{
	public FloatParameterCommand(CommandContext context, ConfigBundle config, bool flag = false) : base(context, config, flag)
	{
	}

	/// <summary>
	/// Raises one event whose arguments are the raw float and the colour already turned into text.
	/// </summary>
	public void ApplyStyleValue(float value, ArgbColor color)
	{
		RaiseEvent(StringTable.GetString(1522697993), new object[] { value, ColorFormatter.FormatColor(color) });
	}
}

internal sealed class NamedReferenceResolver : TextRunLayout
{
	public NamedReferenceResolver()
	{
	}

	/// <summary>
	/// When the first list exists, the reference is a key holder for the name. Otherwise it is the
	/// position of the name in the key list, and the second list is passed with it.
	/// </summary>
	protected override GlyphRunBounds CreateElement(string name, ContextReference context, LoadContext2 loadContext)
	{
		ObjectArrayList list = context.FindList(StringTable.GetString(1522695753));
		object reference;
		if (list != null)
		{
			reference = new KeyHolder(name, false, false);
		}
		else
		{
			list = context.FindList(StringTable.GetString(1522695736));
			ObjectArrayList keys = context.FindList(StringTable.GetString(1523041195));
			// Stays -1 when no key in the list equals the name.
			reference = -1;
			for (int i = 0; i < keys.Count(); i++)
			{
				if ((keys[i] as KeyHolder).Key == name)
				{
					reference = i;
					break;
				}
			}
		}

		return new ContextPushExpression(context, reference, list, name, '\0');
	}
}

[LabelAttribute]
internal sealed class LayerChunkReader : ChunkReaderBase
{
	public LayerChunkReader()
	{
	}

	/// <summary>
	/// Matches the same signature value that Decode passes when it reads the versioned header.
	/// </summary>
	public override bool CanDecode(StreamContainer stream)
	{
		return ChunkReaderBase.MatchSignature(stream, 0x646F7562);
	}

	public override WmfObjectBase Decode(StreamContainer stream)
	{
		EmfPlusDoubleRecord record = new EmfPlusDoubleRecord(ChunkReaderBase.ReadVersionedHeader(stream, typeof(EmfPlusDoubleRecord), 0x646F7562));
		// The payload after the header is eight bytes read as one big-endian double.
		byte[] bytes = PsdStrings.ReadBytes(stream, 8L);
		record.SetWeight(BigEndianConverter.ReadBigEndianDouble(bytes, 0));
		return record;
	}
}

/// <summary>
/// Holds one lexed token as a kind plus a value: a byte array for literal strings, a string for
/// keys, whitespace and dictionary markers, a char for list markers, and an int, double or bool for
/// scalars.
/// </summary>
[LabelAttribute]
internal sealed class PdfToken
{
	private object value;
	private TokenKind kind;

	public PdfToken()
	{
	}

	public PdfToken(byte[] data)
	{
		SetKind(TokenKind.Binary);
		SetValue(data);
	}

	public PdfToken(TokenKind kind, object value)
	{
		SetKind(kind);
		SetValue(value);
	}

	/// <summary>
	/// Binary literal strings, keys, whitespace and list or dictionary markers all count as
	/// non-scalar.
	/// </summary>
	public bool IsScalar()
	{
		return GetKind() == TokenKind.Boolean || GetKind() == TokenKind.String || GetKind() == TokenKind.Double || GetKind() == TokenKind.Integer;
	}

	public object GetValue()
	{
		return value;
	}

	public void SetValue(object newValue)
	{
		value = newValue;
	}

	public TokenKind GetKind()
	{
		return kind;
	}

	public void SetKind(TokenKind newKind)
	{
		kind = newKind;
	}

	/// <summary>
	/// Writes each byte one step late so that a backslash right before ')' can be dropped. The
	/// opening '(' must already be consumed; other escapes are kept as written, and "()" gives an
	/// empty array.
	/// </summary>
	public static byte[] ReadLiteralString(ByteStreamReader reader)
	{
		MemoryStream output = new MemoryStream(128);
		byte current = 0, previous = 0;
		bool hasPrevious = false;
		while (reader.HasRemaining())
		{
			current = reader.ReadByte();
			if (current == ')')
			{
				// For the input a\)b) the backslash is dropped and the ')' kept as text, and the
				// second ')' ends the string, giving "a)b".
				if (hasPrevious && previous == '\\')
				{
					previous = 0;
					hasPrevious = false;
				}
				else
				{
					if (hasPrevious)
					{
						output.WriteByte(previous);
					}

					return output.ToArray();
				}
			}

			if (hasPrevious)
			{
				output.WriteByte(previous);
			}

			previous = current;
			hasPrevious = true;
		}

		// Running out of input before an unescaped ')' is an error.
		throw new BufferDumpException(StringTable.GetString(1522738509));
	}

	/// <summary>
	/// Returns null only at end of input; otherwise reads exactly one token, starting from its
	/// first character.
	/// </summary>
	public static PdfToken ReadToken(ByteStreamReader reader)
	{
		if (!reader.HasRemaining())
		{
			return null;
		}

		char first = reader.ReadChar();
		try
		{
			switch (first)
			{
				case '(':
					return new PdfToken(ReadLiteralString(reader));
				case '[':
					return new PdfToken(TokenKind.StartList, first);
				case ']':
					return new PdfToken(TokenKind.EndList, first);
				// Angle brackets must come in pairs, "<<" or ">>"; a single one followed by
				// anything else throws.
				case '<':
				case '>':
					char second = reader.ReadChar();
					if (second != first)
					{
						throw new BufferDumpException(StringTable.GetString(1522738432) + first + second, reader);
					}

					if (first == '<')
					{
						return new PdfToken(TokenKind.StartDict, StringTable.GetString(1522691321));
					}

					return new PdfToken(TokenKind.EndDict, StringTable.GetString(1522691296));
				case '/':
					StringBuilder key = new StringBuilder(40);
					while (reader.HasRemaining())
					{
						char next = (char)reader.PeekByte();
						// A key ends before whitespace or a delimiter, and the delimiter stays
						// unread for the next token. A key still open at end of input is returned
						// as read so far.
						if (char.IsWhiteSpace(next) || next == '\n' || next == '[' || next == ']' || next == '<' || next == '>' || next == '/')
						{
							return new PdfToken(TokenKind.MapKey, key.ToString());
						}

						key.Append(reader.ReadChar());
					}

					return new PdfToken(TokenKind.MapKey, key.ToString());
			}

			// A number starts with a digit, '-' or '.', and it ends at whitespace, ']', '>' or end
			// of input, with the ending character left unread.
			if (char.IsDigit(first) || first == '-' || first == '.')
			{
				StringBuilder number = new StringBuilder(40);
				number.Append(first);
				while (true)
				{
					// End of input is treated like a space, so a number at the very end of the
					// stream still ends and is parsed.
					char next = reader.HasRemaining() ? (char)reader.PeekByte() : ' ';
					if (char.IsWhiteSpace(next) || next == '\n' || next == ']' || next == '>')
					{
						string text = number.ToString();
						// Text matching the first table check is parsed as a double with invariant
						// culture; when it also passes the two further checks, its last two
						// characters are cut off before parsing. All other text is parsed as an
						// int.
						if (text.Contains(StringTable.GetString(1522932884)))
						{
							if (text.ToLower().Contains(StringTable.GetString(1523046934)) && text.EndsWith(StringTable.GetString(1522883101)))
							{
								text = text.Substring(0, text.Length - 2);
							}

							return new PdfToken(TokenKind.Double, double.Parse(text, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo));
						}

						return new PdfToken(TokenKind.Integer, int.Parse(text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo));
					}

					if (char.IsDigit(first) || first == '-' || first == '.')
					{
						number.Append(reader.ReadChar());
					}
					else
					{
						throw new BufferDumpException(StringTable.GetString(1522738661) + number.ToString() + next, reader);
					}
				}
			}

			// Reads three more characters so the word has four. The true word is accepted as it
			// is, while the false word also needs an 'e' or 'E' next, which is then consumed;
			// matching ignores case.
			if (first == 't' || first == 'T' || first == 'f' || first == 'F')
			{
				string word = first.ToString() + reader.ReadChar() + reader.ReadChar() + reader.ReadChar();
				char next = (char)reader.PeekByte();
				if (word.Equals(StringTable.GetString(1522945741), StringComparison.OrdinalIgnoreCase))
				{
					return new PdfToken(TokenKind.Boolean, true);
				}
				else if (word.Equals(StringTable.GetString(1522738614), StringComparison.OrdinalIgnoreCase) && (next == 'e' || next == 'E'))
				{
					reader.ReadChar();
					return new PdfToken(TokenKind.Boolean, false);
				}
				else
				{
					throw new BufferDumpException(StringTable.GetString(1522738619) + word + next, reader);
				}
			}

			// A run of whitespace, which may start with a NUL, becomes one token; the first
			// non-whitespace character is left unread.
			if (char.IsWhiteSpace(first) || first == '\n' || first == '\0')
			{
				StringBuilder whitespace = new StringBuilder(40);
				whitespace.Append(first);
				while (reader.HasRemaining())
				{
					char next = (char)reader.PeekByte();
					if (!char.IsWhiteSpace(next) && next != '\n')
					{
						break;
					}

					whitespace.Append(reader.ReadChar());
				}

				return new PdfToken(TokenKind.Whitespace, whitespace.ToString());
			}
			else
			{
				throw new BufferDumpException(StringTable.GetString(1522738432) + first, reader);
			}
		}
		catch (BufferDumpException)
		{
			// Lexer errors are passed on unchanged so they are not wrapped a second time below.
			throw;
		}
		catch (System.Exception ex)
		{
			// Any other failure, such as a parse overflow or bad number text, is wrapped with the
			// first character and the reader, and the original is kept as the inner exception.
			throw new BufferDumpException(StringTable.GetString(1522738564) + first, reader, ex);
		}
	}

	/// <summary>
	/// Ints and doubles are printed with invariant culture so the text is the same under any
	/// locale; a null value prints as empty.
	/// </summary>
	public override string ToString()
	{
		if (GetValue() is int)
		{
			return StringTable.GetString(1522931819) + GetKind() + StringTable.GetString(1522738281) + ((int)GetValue()).ToString(NumberFormatInfo.InvariantInfo);
		}

		if (GetValue() is double)
		{
			return StringTable.GetString(1522931819) + GetKind() + StringTable.GetString(1522738281) + ((double)GetValue()).ToString(NumberFormatInfo.InvariantInfo);
		}

		return StringTable.GetString(1522931819) + GetKind() + StringTable.GetString(1522738281) + GetValue()?.ToString();
	}
}

/// <summary>
/// Exposes one drop-shadow effect through generic style accessors; each call reads or writes the
/// wrapped effect directly, with no copy kept here.
/// </summary>
[LabelAttribute]
internal sealed class StyleProxy : IColorStyle, IRenderSettings
{
	private readonly DropShadowEffect shadow;

	/// <summary>
	/// Throws unless the renderer's tag marks a drop shadow, so the cast below cannot fail for a
	/// matching tag.
	/// </summary>
	internal StyleProxy(IBitmapRenderer renderer)
	{
		if (renderer.GetTag() != EffectType.DropShadow)
		{
			throw new PsdFormatException2(StringTable.GetString(1522725406));
		}

		shadow = (DropShadowEffect)renderer;
	}

	public Color GetColor()
	{
		return shadow.GetShadowColor();
	}

	public void SetColor(Color value)
	{
		shadow.SetShadowColor(value);
	}

	public BlendMode GetQuality()
	{
		return shadow.GetQuality();
	}

	public void SetQuality(BlendMode value)
	{
		shadow.SetQuality(value);
	}

	public bool GetEnabled()
	{
		return shadow.GetUseAntialias();
	}

	public void SetEnabled(bool value)
	{
		shadow.SetUseAntialias(value);
	}

	public byte GetOpacity()
	{
		return shadow.GetOpacity();
	}

	public void SetOpacity(byte value)
	{
		shadow.SetOpacity(value);
	}

	/// <summary>
	/// The box-like accessors map to shadow settings: width to angle, visible to global light, top
	/// to distance, left to spread, right to size and bottom to noise.
	/// </summary>
	public int GetWidth()
	{
		return shadow.GetAngle();
	}

	public void SetWidth(int value)
	{
		shadow.SetAngle(value);
	}

	public bool GetVisible()
	{
		return shadow.GetUseGlobalLight();
	}

	public void SetVisible(bool value)
	{
		shadow.SetUseGlobalLight(value);
	}

	public int GetTop()
	{
		return shadow.GetDistance();
	}

	public void SetTop(int value)
	{
		shadow.SetDistance(value);
	}

	public int GetLeft()
	{
		return shadow.GetSpread();
	}

	public void SetLeft(int value)
	{
		shadow.SetSpread(value);
	}

	public int GetRight()
	{
		return shadow.GetSize();
	}

	public void SetRight(int value)
	{
		shadow.SetSize(value);
	}

	public int GetBottom()
	{
		return shadow.GetNoise();
	}

	public void SetBottom(int value)
	{
		// Accepts 0 to 100 inclusive; 101 or -1 throws before the effect is changed.
		if (value < 0 || value > 100)
		{
			throw new PsdFormatException2(StringTable.GetString(1522725595));
		}

		shadow.SetNoise(value);
	}

	public bool GetLocked()
	{
		return shadow.GetKnockOut();
	}

	public void SetLocked(bool value)
	{
		shadow.SetKnockOut(value);
	}
}

internal sealed class CmxFillStyleSerializer : ISerializer
{
	public CmxFillStyleSerializer()
	{
	}

	/// <summary>
	/// A leading bool marks whether a value is present, so null writes just false and Deserialize
	/// gives back null.
	/// </summary>
	public void Serialize(object value, BinaryWriter writer)
	{
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}

		CmxFillStyle style = (CmxFillStyle)value;
		writer.Write((int)style.FillType);
		ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(CmxColor));
		colorSerializer.Serialize(style.Color1, writer);
		colorSerializer.Serialize(style.Color2, writer);
		SerializerRegistry2.ResolveSerializer(typeof(CmxGradient)).Serialize(style.Gradient, writer);
		SerializerRegistry2.ResolveSerializer(typeof(CmxImageFill)).Serialize(style.ImageFill, writer);
		SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Serialize(style.Transform, writer);
	}

	public object Deserialize(BinaryReader reader)
	{
		if (!reader.ReadBoolean())
		{
			return null;
		}

		// Fields must be read in exactly the order Serialize writes them; both colours share one
		// resolved serializer, and each nested part is handled by the serializer registered for
		// its type.
		FillTypes fillType = (FillTypes)reader.ReadInt32();
		ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(CmxColor));
		CmxColor color1 = (CmxColor)colorSerializer.Deserialize(reader);
		CmxColor color2 = (CmxColor)colorSerializer.Deserialize(reader);
		CmxGradient gradient = (CmxGradient)SerializerRegistry2.ResolveSerializer(typeof(CmxGradient)).Deserialize(reader);
		CmxImageFill imageFill = (CmxImageFill)SerializerRegistry2.ResolveSerializer(typeof(CmxImageFill)).Deserialize(reader);
		Matrix transform = (Matrix)SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Deserialize(reader);
		return new CmxFillStyle() { FillType = fillType, Color1 = color1, Color2 = color2, Gradient = gradient, ImageFill = imageFill, Transform = transform };
	}
}

/// <summary>
/// Plain holder for a parent link, a start and end index and an active flag, with no checks between
/// them.
/// </summary>
internal sealed class LayoutNode
{
	private LayoutNode parent;
	private int startIndex;
	private int endIndex;
	private bool active;

	public LayoutNode()
	{
	}

	public LayoutNode GetParent()
	{
		return parent;
	}

	public void SetParent(LayoutNode value)
	{
		parent = value;
	}

	public int GetStartIndex()
	{
		return startIndex;
	}

	public void SetStartIndex(int value)
	{
		startIndex = value;
	}

	public int GetEndIndex()
	{
		return endIndex;
	}

	public void SetEndIndex(int value)
	{
		endIndex = value;
	}

	public bool IsActive()
	{
		return active;
	}

	public void SetActive(bool value)
	{
		active = value;
	}
}

internal static class StreamFormatDetector
{
	/// <summary>
	/// Peeks at the leading box type to pick a reader. A colour box and a UUID box each get their
	/// own reader, and any other type falls back to the general stream reader.
	/// </summary>
	public static Jpeg2000BoxReader DetectFormat(Stream stream)
	{
		long position = stream.Position;
		SignatureValue boxType = Jpeg2000BoxReader.ReadBoxType(stream);
		// Moving back to the saved position leaves the chosen reader to start at the same offset
		// the caller gave.
		stream.Position = position;
		switch (boxType)
		{
			case SignatureValue.Colr:
				return new RawStreamReader();
			case SignatureValue.Uuid:
				return new ContainerStreamDetector();
			default:
				return new StreamDataReader();
		}
	}
}

[LabelAttribute]
internal sealed class CadEntity6 : CadWipeoutEntity
{
	/// <summary>
	/// Each attribute is created and bound to this entity under the same table key. The four points
	/// are saved under that key right after they are set, and the point list starts empty.
	/// </summary>
	public CadEntity6()
	{
		SetColor((CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad090, this, StringTable.GetString(1522676884)));
		SetMinExtent(new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030));
		GetMinExtent().SaveTo(StringTable.GetString(1522676884), this);
		SetMaxExtent(new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031));
		GetMaxExtent().SaveTo(StringTable.GetString(1522676884), this);
		SetInsertPoint(new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032));
		GetInsertPoint().SaveTo(StringTable.GetString(1522676884), this);
		SetOrigin(new CadPoint2D(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023));
		GetOrigin().SaveTo(StringTable.GetString(1522676884), this);
		SetLabel((CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad340, this, StringTable.GetString(1522676884)));
		SetBrightness((CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676884)));
		SetTint((CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad280, this, StringTable.GetString(1522676884)));
		SetBoundary((CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad281, this, StringTable.GetString(1522676884)));
		// Boundary and shade both start at 50, while the other short entries keep whatever default
		// the factory gives.
		GetBoundary().SetValue(50);
		SetShade((CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad282, this, StringTable.GetString(1522676884)));
		GetShade().SetValue(50);
		SetFlags((CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad283, this, StringTable.GetString(1522676884)));
		SetText((CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad360, this, StringTable.GetString(1522676884)));
		SetFillColor((CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad071, this, StringTable.GetString(1522676884)));
		SetScale((CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad091, this, StringTable.GetString(1522676884)));
		SetPoints(new List<CadPoint2D>());
	}

	/// <summary>
	/// The base part is copied first; a source of another type copies only the base part, and for a
	/// matching source every field is set from the source's getters.
	/// </summary>
	internal override void CopyFrom(CadDocumentBase source)
	{
		base.CopyFrom(source);
		CadEntity6 other = source as CadEntity6;
		if (other != null)
		{
			SetColor(other.GetColor());
			SetMinExtent(other.GetMinExtent());
			SetMaxExtent(other.GetMaxExtent());
			SetInsertPoint(other.GetInsertPoint());
			SetOrigin(other.GetOrigin());
			SetLabel(other.GetLabel2());
			SetBrightness(other.GetBrightness());
			SetTint(other.GetTint());
			SetBoundary(other.GetBoundary());
			SetShade(other.GetShade());
			SetFlags(other.GetFlags());
			SetText(other.GetText());
			SetFillColor(other.GetFillColor());
			SetScale(other.GetScale());
			SetPoints(other.GetPoints());
		}
	}
}

[LabelAttribute]
internal abstract class ItemContainerBase : CadSymbolTableEntry
{
	/// <summary>
	/// Starts as an empty list, and SetItems replaces the list as given.
	/// </summary>
	private List<CadObjectBase> items;

	public ItemContainerBase()
	{
		items = new List<CadObjectBase>();
	}

	public List<CadObjectBase> GetItems()
	{
		return items;
	}

	public void SetItems(List<CadObjectBase> value)
	{
		items = value;
	}
}
