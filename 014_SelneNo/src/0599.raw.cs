/*
 * Reads and writes three kinds of binary drawing data. CmxRecordReader3 takes one record from the
 * context's active stream, reads a one-byte code from the header and records the record's total
 * length. It then parses the body for that code and passes the result to the context options.
 * ColorTintStyle keeps its style values as keyed blocks in a dictionary, serializes them in the
 * fixed order of propertyKeys and holds the three tint components as fields. BitmapSaver collects
 * pixels in a bitmap and, on disposal, encodes it as PNG into a picture shape's stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using Newtonsoft.Json;
using Bitmap = System.Drawing.Bitmap;
using Image = System.Drawing.Image;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

/// <summary>
/// ApplyToTarget reads the fixed header, stores the total record length through SetPosition, then
/// lets one per-code reader consume the body and push its result into the context options.
/// </summary>
internal sealed class CmxRecordReader3 : PositionedRecord
{
	/// <summary>
	/// Raw size field from the header, before the header length is added; the value passed to
	/// SetPosition is kept apart from it.
	/// </summary>
	private int recordSize;

	public override void ApplyToTarget(NestedStreamContext context)
	{
		// The record began 5 bytes before the current position, so recordStart anchors the
		// header-length arithmetic in ReadRecordSize.
		long recordStart = context.GetActiveStream().Position - 5;
		// Header after the anchor: 3 skipped bytes, a one-byte record code, 8 skipped bytes, then
		// the 16-bit size read by ReadRecordSize.
		context.GetActiveStream().Seek(3L, SeekOrigin.Current);
		CmxRecordCode code = (CmxRecordCode)context.GetActiveWriter().ReadByte();
		context.GetActiveStream().Seek(8L, SeekOrigin.Current);
		ReadRecordSize(context, recordStart);
		// Codes not listed here are ignored, and their body bytes are left unread by this method.
		switch (code)
		{
			case CmxRecordCode.DrawingState:
				ReadDrawingState(context);
				break;
			case CmxRecordCode.DecodeState:
				ReadDecodeState(context);
				break;
			case CmxRecordCode.EndSection:
				// An end-section record has no body; it only closes the container the options
				// currently have open.
				context.GetOptions().CloseCurrentContainer();
				break;
			case CmxRecordCode.Image:
				ReadImage(context);
				break;
			case CmxRecordCode.TextBlock:
				ReadTextBlock(context);
				break;
			case CmxRecordCode.Dimensions:
				ReadDimensions(context);
				break;
			case CmxRecordCode.Transform:
				ReadTransform(context);
				break;
			case CmxRecordCode.Padding:
				// Padding records replace the length computed by ReadRecordSize with a fixed 16.
				SetPosition(16L);
				break;
		}
	}

	/// <summary>
	/// Turns the size field into a total record length. ApplyToTarget has moved 14 bytes past its
	/// entry point, so Position - recordStart is 19 and headerLength is 21. A size field of 100
	/// therefore gives 121, and a zero size field gives a fixed 20.
	/// </summary>
	private void ReadRecordSize(NestedStreamContext context, long recordStart)
	{
		int size = context.GetActiveWriter().ReadInt16();
		recordSize = size;
		long headerLength = context.GetActiveStream().Position - recordStart + 2;
		if (size != 0)
		{
			size += (int)headerLength;
		}
		else
		{
			size = 20;
		}
		SetPosition(size);
	}

	/// <summary>
	/// Body: 2 skipped bytes, an Int32 length, a string of that length, then two coordinates stored
	/// as X and Y scale.
	/// </summary>
	private void ReadDrawingState(NestedStreamContext context)
	{
		DrawingState state = new DrawingState();
		context.GetActiveStream().Seek(2L, SeekOrigin.Current);
		int count = context.GetActiveWriter().ReadInt32();
		state.SetName(context.GetActiveWriter().ReadString(count));
		state.SetScaleX(context.GetActiveWriter().ReadCoordinate());
		state.SetScaleY(context.GetActiveWriter().ReadCoordinate());
		context.GetOptions().AddDrawingState(state);
	}

	/// <summary>
	/// Body: 2 skipped bytes, an Int32-length label, 4 skipped bytes, then a flag byte where only
	/// the value 1 means enabled.
	/// </summary>
	private void ReadDecodeState(NestedStreamContext context)
	{
		RawDecodeState state = new RawDecodeState();
		context.GetActiveStream().Seek(2L, SeekOrigin.Current);
		int count = context.GetActiveWriter().ReadInt32();
		state.SetLabel(context.GetActiveWriter().ReadString(count));
		context.GetActiveStream().Seek(4L, SeekOrigin.Current);
		state.SetIsEnabled(context.GetActiveWriter().ReadByte() == 1);
		context.GetOptions().AddDecodeState(state);
	}

	/// <summary>
	/// Each character takes 4 bytes, a UTF-16 code unit plus 2 skipped bytes, which is why its
	/// count is checked at 4 bytes per item.
	/// </summary>
	private void ReadTextBlock(NestedStreamContext context)
	{
		context.GetActiveStream().Seek(2L, SeekOrigin.Current);
		int charCount = ReadCount(context, 4);
		byte[] textBytes = new byte[charCount * 2];
		for (int i = 0; i < charCount; i++)
		{
			context.GetActiveWriter().Read(textBytes, i * 2, 2);
			context.GetActiveStream().Seek(2L, SeekOrigin.Current);
		}
		PointF[] charLocations = new PointF[ReadCount(context, 1)];
		// Each array loop reads charCount entries, so the stream advances a fixed amount per
		// character. Entries past an array's own length are read and dropped, and an array longer
		// than charCount keeps default points at its end.
		for (int j = 0; j < charCount; j++)
		{
			PointF location = new PointF(context.GetActiveWriter().ReadCoordinate(), context.GetActiveWriter().ReadCoordinate());
			if (j < charLocations.Length)
			{
				charLocations[j] = location;
			}
		}
		context.GetActiveStream().Seek(8L, SeekOrigin.Current);
		int offsetCount = ReadCount(context, 1);
		PointF[] offsets = new PointF[offsetCount];
		for (int k = 0; k < charCount; k++)
		{
			PointF offset = new PointF(context.GetActiveWriter().ReadInt16(), context.GetActiveWriter().ReadInt16());
			if (k < offsets.Length)
			{
				offsets[k] = offset;
			}
		}
		PointF[] extents = new PointF[ReadCount(context, 1)];
		for (int l = 0; l < charCount; l++)
		{
			PointF extent = new PointF(context.GetActiveWriter().ReadCoordinate(), context.GetActiveWriter().ReadCoordinate());
			if (l < extents.Length)
			{
				extents[l] = extent;
			}
		}
		// Encoding.Unicode decodes the collected bytes as little-endian UTF-16.
		string text = Encoding.Unicode.GetString(textBytes);
		CmxTextBlockSpec spec = new CmxTextBlockSpec();
		// The font is always the default and the matrix a new Matrix; only the text and the
		// character locations come from the record.
		spec.Font = DefaultFonts.DefaultFont;
		spec.Text = text;
		spec.Matrix = new Matrix();
		spec.CharLocations = charLocations;
		context.GetOptions().AddTextBlock(spec);
	}

	/// <summary>
	/// Reads an Int32 count and throws InvalidDataException when it is negative or when that many
	/// items of bytesPerItem bytes can't fit in the bytes left in the stream. With 40 bytes left
	/// and 4 bytes per item, 10 passes and 11 throws.
	/// </summary>
	private static int ReadCount(NestedStreamContext context, int bytesPerItem)
	{
		int count = context.GetActiveWriter().ReadInt32();
		long remaining = context.GetActiveStream().Length - context.GetActiveStream().Position;
		if (count < 0 || count > remaining / bytesPerItem)
		{
			throw new InvalidDataException("Invalid record element count.");
		}
		return count;
	}

	/// <summary>
	/// Skips 109 bytes to the matrix. It closes the open container before setting the transform.
	/// </summary>
	private void ReadTransform(NestedStreamContext context)
	{
		context.GetActiveStream().Seek(109L, SeekOrigin.Current);
		Matrix matrix = ReadMatrix(context);
		context.GetOptions().CloseCurrentContainer();
		context.GetOptions().SetTransform(matrix);
	}

	/// <summary>
	/// GetPosition returns the length set by ReadRecordSize. A length of 123 (size field 102) puts
	/// width and height 67 bytes in; any other length puts them 79 bytes in.
	/// </summary>
	private void ReadDimensions(NestedStreamContext context)
	{
		if (GetPosition() == 123)
		{
			context.GetActiveStream().Seek(67L, SeekOrigin.Current);
		}
		else
		{
			context.GetActiveStream().Seek(79L, SeekOrigin.Current);
		}
		Dimensions dimensions = new Dimensions();
		dimensions.SetWidth(context.GetActiveWriter().ReadInt32());
		dimensions.SetHeight(context.GetActiveWriter().ReadInt32());
		dimensions.SetRatio(context.GetActiveWriter().ReadCoordinate());
		context.GetOptions().SetDimensions(dimensions);
	}

	/// <summary>
	/// A marker byte equal to 1 is expected 27 bytes in; if it isn't there, up to 48 further bytes
	/// are scanned for a 1. Without a marker the image keeps the origin and an identity matrix.
	/// </summary>
	private void ReadImage(NestedStreamContext context)
	{
		float left = 0f;
		float top = 0f;
		context.GetActiveStream().Seek(27L, SeekOrigin.Current);
		byte marker = context.GetActiveWriter().ReadByte();
		bool found = true;
		if (marker != 1)
		{
			found = SeekToByte(context, 1, context.GetActiveStream().Position + 48);
		}
		Matrix matrix = new Matrix(1f, 0f, 0f, 1f, 0f, 0f);
		if (found)
		{
			// Of four coordinates only the first (left) and the fourth (top) are kept; the middle
			// two are read only to advance the stream.
			left = context.GetActiveWriter().ReadCoordinate();
			context.GetActiveWriter().ReadCoordinate();
			context.GetActiveWriter().ReadCoordinate();
			top = context.GetActiveWriter().ReadCoordinate();
			context.GetActiveStream().Seek(51L, SeekOrigin.Current);
			matrix = ReadMatrix(context);
		}
		CmxImageSpec spec = new CmxImageSpec();
		// Width and height stay zero; only the location comes from the record.
		spec.BoundBox = new RectangleF(left, top, 0f, 0f);
		spec.IsCmx3Image = true;
		spec.Matrix = matrix;
		// As in ReadTransform, the current container is closed before the image is added.
		context.GetOptions().CloseCurrentContainer();
		context.GetOptions().AddImage(spec);
	}

	/// <summary>
	/// Skips one byte, then reads six doubles in the order m11, m21, dx, m12, m22, dy; only the two
	/// translations go through ScaleCoordinate. m11 becomes 1 when m11 and m12 are both zero, and
	/// m22 becomes 1 when m22 and m21 are both zero. An all-zero matrix thus turns into unit
	/// scaling with the translation that was read.
	/// </summary>
	private Matrix ReadMatrix(NestedStreamContext context)
	{
		context.GetActiveWriter().ReadByte();
		float m11 = (float)context.GetActiveWriter().ReadDouble();
		float m21 = (float)context.GetActiveWriter().ReadDouble();
		float dx = context.GetActiveWriter().ScaleCoordinate((float)context.GetActiveWriter().ReadDouble());
		float m12 = (float)context.GetActiveWriter().ReadDouble();
		float m22 = (float)context.GetActiveWriter().ReadDouble();
		float dy = context.GetActiveWriter().ScaleCoordinate((float)context.GetActiveWriter().ReadDouble());
		// The constructor receives m12 before m21, the reverse of the order they were read in.
		return new Matrix((m11 == 0f && m12 == 0f) ? 1f : m11, m12, m21, (m22 == 0f && m21 == 0f) ? 1f : m22, dx, dy);
	}

	/// <summary>
	/// Consumes bytes until one equals value and returns true, leaving the stream just after that
	/// byte. It returns false once Position reaches limit, so the last byte checked is the one at
	/// limit - 1.
	/// </summary>
	private bool SeekToByte(NestedStreamContext context, byte value, long limit)
	{
		while (context.GetActiveStream().Position < limit)
		{
			if (context.GetActiveWriter().ReadByte() == value)
			{
				return true;
			}
		}
		return false;
	}
}
/// <summary>
/// Each property lives in the properties dictionary under its class name, and each typed accessor
/// casts the entry it needs. The tint components are also kept as fields, so the colour can be read
/// without walking the tint definition.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorTintStyle : BinaryPayload
{
	[JsonProperty]
	private NumericAttribute tintColorRed;

	[JsonProperty]
	private NumericAttribute tintColorGreen;

	[JsonProperty]
	private NumericAttribute tintColorBlue;

	/// <summary>
	/// WriteBody writes properties in this key order. Each key must also be in properties, or the
	/// lookup in WriteBody throws KeyNotFoundException.
	/// </summary>
	private readonly string[] propertyKeys = new string[10]
	{
		StringDecoder.DecodeString(312975001),
		StringDecoder.DecodeString(312978259),
		StringDecoder.DecodeString(312975020),
		StringDecoder.DecodeString(312975399),
		StringDecoder.DecodeString(312975011),
		StringDecoder.DecodeString(312975418),
		StringDecoder.DecodeString(312978278),
		StringDecoder.DecodeString(312978296),
		StringDecoder.DecodeString(312978184),
		StringDecoder.DecodeString(312978199)
	};

	/// <summary>
	/// InitializeProperties fills this with one block per propertyKeys entry; ReplaceProperty swaps
	/// entries but never adds or removes keys.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, KeyedStreamBlock> properties = new Dictionary<string, KeyedStreamBlock>(10);

	[JsonConstructor]
	public ColorTintStyle()
	{
		// This has to run first, because every setter below casts an existing dictionary entry and
		// would throw on an empty dictionary.
		InitializeProperties();
		SetMargin(40);
		SetLeading(60);
		SetTracking(40);
		SetKerning(60);
		SetBaseline(20);
		SetHinting(80);
		SetEnabled(false);
		SetIndex(0);
		SetLabel(StringDecoder.DecodeString(312507263));
	}

	public override int GetSecondCode()
	{
		return 1651275624;
	}

	public override int GetFourthCode()
	{
		return 4;
	}

	public int GetMargin()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312975001)]).GetValue();
	}

	/// <summary>
	/// The six integer style setters each accept -200 to 300 inclusive and throw
	/// ArgumentOutOfRangeException otherwise, leaving the stored value unchanged.
	/// </summary>
	public void SetMargin(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978229), StringDecoder.DecodeString(312978120));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312975001)]).SetValue(value);
	}

	public int GetLeading()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312978259)]).GetValue();
	}

	public void SetLeading(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978164), StringDecoder.DecodeString(312978059));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312978259)]).SetValue(value);
	}

	public int GetTracking()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312975020)]).GetValue();
	}

	public void SetTracking(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978098), StringDecoder.DecodeString(312977993));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312975020)]).SetValue(value);
	}

	public int GetKerning()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312975399)]).GetValue();
	}

	public void SetKerning(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978035), StringDecoder.DecodeString(312977926));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312975399)]).SetValue(value);
	}

	public int GetBaseline()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312975011)]).GetValue();
	}

	public void SetBaseline(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312977971), StringDecoder.DecodeString(312978886));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312975011)]).SetValue(value);
	}

	public int GetHinting()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312975418)]).GetValue();
	}

	public void SetHinting(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978931), StringDecoder.DecodeString(312978822));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312975418)]).SetValue(value);
	}

	public bool IsEnabled()
	{
		return ((BoolRecord)properties[StringDecoder.DecodeString(312978278)]).GetFlag();
	}

	public void SetEnabled(bool value)
	{
		((BoolRecord)properties[StringDecoder.DecodeString(312978278)]).SetFlag(value);
	}

	/// <summary>
	/// The ARGB accessors work through the three tint component fields rather than a dictionary
	/// entry.
	/// </summary>
	public int GetArgb()
	{
		return GetTintArgb();
	}

	public void SetArgb(int value)
	{
		SetTintArgb(value);
	}

	public int GetIndex()
	{
		return ((IntegerBlock)properties[StringDecoder.DecodeString(312978184)]).GetValue();
	}

	/// <summary>
	/// Only negative values are rejected; there is no upper bound.
	/// </summary>
	public void SetIndex(int value)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978766), StringDecoder.DecodeString(312978757));
		}
		((IntegerBlock)properties[StringDecoder.DecodeString(312978184)]).SetValue(value);
	}

	public string GetLabel()
	{
		return ((StringValueItem)properties[StringDecoder.DecodeString(312978199)]).GetText();
	}

	public void SetLabel(string value)
	{
		((StringValueItem)properties[StringDecoder.DecodeString(312978199)]).SetText(value);
	}

	/// <summary>
	/// The size is 22 plus the GetAlignment of each non-null property, passed through
	/// PaddingHelper.AlignTo4.
	/// </summary>
	public override int GetThirdCode()
	{
		int size = 22;
		if (properties != null)
		{
			foreach (KeyedStreamBlock item in properties.Values)
			{
				if (item != null)
				{
					size += item.GetAlignment();
				}
			}
		}
		size = PaddingHelper.AlignTo4(size);
		return size;
	}

	internal double TintRed()
	{
		return tintColorRed.GetValue();
	}

	/// <summary>
	/// Components accept 0 to 256 inclusive; GetTintArgb still maps 256 to 255.
	/// </summary>
	internal void SetTintRed(double value)
	{
		if (value < 0.0 || value > 256.0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978700), StringDecoder.DecodeString(312978691));
		}
		tintColorRed.SetValue(value);
	}

	internal double TintGreen()
	{
		return tintColorGreen.GetValue();
	}

	internal void SetTintGreen(double value)
	{
		if (value < 0.0 || value > 256.0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978633), StringDecoder.DecodeString(312978652));
		}
		tintColorGreen.SetValue(value);
	}

	internal double TintBlue()
	{
		return tintColorBlue.GetValue();
	}

	internal void SetTintBlue(double value)
	{
		if (value < 0.0 || value > 256.0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312978560), StringDecoder.DecodeString(312978583));
		}
		tintColorBlue.SetValue(value);
	}

	/// <summary>
	/// Writes the default header, then, from the recorded position, a big-endian 16, a Unicode
	/// string, the class identifier and the property count. Each property follows in propertyKeys
	/// order, and PadStream pads relative to the recorded position.
	/// </summary>
	public override void WriteBody(StreamContainer stream, int length)
	{
		WriteDefaultHeader(stream);
		long position = stream.Position;
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));
		PsdIoHelpers.WriteSwappedUnicodeString(stream, StringDecoder.DecodeString(312671224));
		ClassIdentifier classId = new ClassIdentifier(StringDecoder.DecodeString(312692139));
		classId.WriteTo(stream);
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(properties.Count));
		string[] keys = propertyKeys;
		foreach (string key in keys)
		{
			properties[key].Load(stream);
		}
		PaddingHelper.PadStream(stream, position);
	}

	/// <summary>
	/// A replacement must use an existing key and have the same runtime type; otherwise
	/// ResourceException2 is thrown and nothing changes. Replacing the tint definition also rebinds
	/// the component fields, so the colour accessors read the new attributes.
	/// </summary>
	internal void ReplaceProperty(KeyedStreamBlock property)
	{
		string key = property.GetKeyName().GetClassName();
		if (!properties.ContainsKey(key) || properties[key].GetType() != property.GetType())
		{
			throw new ResourceException2(StringDecoder.DecodeString(312978522) + key);
		}
		if (property is ClassDefinition && key == StringDecoder.DecodeString(312978296))
		{
			ApplyTintColor((ClassDefinition)property);
		}
		properties[key] = property;
	}

	/// <summary>
	/// The component fields keep references to the same attribute objects that go into the
	/// definition, which is added under its own class name. The components use the same key strings
	/// as three of the integer properties, but they sit inside the definition, not at the top
	/// level.
	/// </summary>
	private void CreateTintColor(double red, double green, double blue)
	{
		tintColorRed = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975001)));
		tintColorRed.SetValue(red);
		tintColorGreen = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975020)));
		tintColorGreen.SetValue(green);
		tintColorBlue = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975011)));
		tintColorBlue.SetValue(blue);
		KeyedStreamBlock[] structures = new KeyedStreamBlock[3] { tintColorRed, tintColorGreen, tintColorBlue };
		ClassDefinition definition = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312978296)), new ClassIdentifier(StringDecoder.DecodeString(312974903)), StringDecoder.DecodeString(312671224), structures);
		AddProperty(definition);
	}

	/// <summary>
	/// Picks the red, green and blue attributes by class name; when a name repeats, the last match
	/// wins. If one is missing it throws before changing the fields, so the previous colour stays
	/// bound.
	/// </summary>
	private void ApplyTintColor(ClassDefinition definition)
	{
		NumericAttribute red = null;
		NumericAttribute green = null;
		NumericAttribute blue = null;
		foreach (KeyedStreamBlock item in definition.GetStructures())
		{
			if (item is NumericAttribute)
			{
				string text = item.GetKeyName().GetClassName();
				if (text == StringDecoder.DecodeString(312975001))
				{
					red = (NumericAttribute)item;
				}
				else if (text == StringDecoder.DecodeString(312975020))
				{
					green = (NumericAttribute)item;
				}
				else if (text == StringDecoder.DecodeString(312975011))
				{
					blue = (NumericAttribute)item;
				}
			}
		}
		if (red == null || green == null || blue == null)
		{
			throw new ResourceException2(StringDecoder.DecodeString(312978447) + definition.GetClassId().GetClassName());
		}
		tintColorRed = red;
		tintColorGreen = green;
		tintColorBlue = blue;
		properties[StringDecoder.DecodeString(312978296)] = definition;
	}

	private int GetTintArgb()
	{
		// Math.Round uses banker's rounding, so 210.5 gives 210 and 211.5 gives 212. Min caps 256
		// at 255 before the byte cast, and alpha is always 255.
		byte red = (byte)Math.Min(255.0, Math.Round(tintColorRed.GetValue()));
		byte green = (byte)Math.Min(255.0, Math.Round(tintColorGreen.GetValue()));
		byte blue = (byte)Math.Min(255.0, Math.Round(tintColorBlue.GetValue()));
		return ColorConverter.PackArgb(red, green, blue, 255);
	}

	/// <summary>
	/// Alpha is unpacked but discarded. Byte components always fall within the 0 to 256 range
	/// checks.
	/// </summary>
	private void SetTintArgb(int argb)
	{
		byte red;
		byte green;
		byte blue;
		byte alpha;
		ColorConverter.IntToArgb(argb, out red, out green, out blue, out alpha);
		SetTintRed(red);
		SetTintGreen(green);
		SetTintBlue(blue);
	}

	/// <summary>
	/// The first six keys get integer blocks. The flag, the tint definition with default components
	/// 225, 211 and 179, the index and the label follow, in the same order as the remaining
	/// propertyKeys entries.
	/// </summary>
	private void InitializeProperties()
	{
		int index = 0;
		while (index < 6)
		{
			string key = propertyKeys[index];
			AddProperty(new IntegerBlock(new ClassIdentifier(key)));
			index++;
		}
		AddProperty(new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312978278))));
		CreateTintColor(225.0, 211.0, 179.0);
		AddProperty(new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312978184))));
		StringValueItem label = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312978199)));
		label.SetText(StringDecoder.DecodeString(312936152));
		AddProperty(label);
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a duplicate class name, so each key can be added
	/// only once.
	/// </summary>
	private void AddProperty(KeyedStreamBlock property)
	{
		properties.Add(property.GetKeyName().GetClassName(), property);
	}
}
/// <summary>
/// The shape receives image data only when Dispose runs, so every CopyPixels call must come before
/// disposal.
/// </summary>
internal sealed class BitmapSaver : IDisposable
{
	private readonly PictureShape shape;

	private readonly Bitmap bitmap;

	public BitmapSaver(Size size, PictureShape shape)
	{
		this.shape = shape;
		bitmap = new Bitmap(size.Width, size.Height);
	}

	public void CopyPixels(int[] pixels, Rectangle area)
	{
		PictureShape.CopyPixels(bitmap, pixels, area);
	}

	/// <summary>
	/// The PNG has to be saved before the bitmap is disposed, because saving reads from the bitmap.
	/// </summary>
	public void Dispose()
	{
		SaveToShape(PdfCompression.Auto, ImageFormat.Png);
		((Image)bitmap).Dispose();
	}

	/// <summary>
	/// The MemoryStream becomes the shape's stream and is not disposed here. BMP output also goes
	/// through BitmapWrapper.RepairBitmapStream.
	/// </summary>
	private void SaveToShape(PdfCompression compression, ImageFormat format)
	{
		shape.Compression = compression;
		MemoryStream stream = new MemoryStream();
		((Image)bitmap).Save(stream, format);
		shape.Stream = stream;
		if (format.Equals(ImageFormat.Bmp))
		{
			shape.Stream = BitmapWrapper.RepairBitmapStream(shape.Stream);
		}
	}
}
