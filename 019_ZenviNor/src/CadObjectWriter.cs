/*
 * Writes CAD object fields into a bit buffer. Each Write method wraps whatever buffer is current
 * in a codec made for that one call, so every call appends to the buffer most recently set through
 * SetBuffer or ReplaceBuffer. The color, thickness and extrusion writers get their codecs from a
 * factory built from the document. Some string writers also pass the document to the string
 * encoder. A separate context buffer can be attached with SetContext; SyncContextState merges it
 * into the main buffer, and OnUpdate runs that merge before recording the position.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

internal class CadObjectWriter
{
	protected DimensionData document;

	/// <summary>
	/// Set only in OnUpdate, to one past the buffer's position after the context has been merged.
	/// </summary>
	private long position;

	protected readonly CadParameterSink Handler;

	private BitWriter5 buffer;

	/// <summary>
	/// Stays null until SetContext is called; SyncContextState needs it set, and the color writers
	/// pass it to the factory as it stands.
	/// </summary>
	private CompressedDataBuffer context;

	public CadObjectWriter(DimensionData document)
	{
		this.document = document;
		SetBuffer(new BitWriter5());
		// The handler receives this writer rather than the buffer it holds at this moment.
		Handler = new PltSetFlagCommand(this);
	}

	private long GetPosition()
	{
		return position;
	}

	private void SetPosition(long value)
	{
		position = value;
	}

	public BitWriter5 GetBuffer()
	{
		return buffer;
	}

	protected void SetBuffer(BitWriter5 value)
	{
		buffer = value;
	}

	public CompressedDataBuffer GetContext()
	{
		return context;
	}

	public void SetContext(CompressedDataBuffer value)
	{
		context = value;
	}

	public DimensionData GetDocument()
	{
		return document;
	}

	public void SetDocument(DimensionData value)
	{
		document = value;
	}

	/// <summary>
	/// Later Write calls go to the new buffer, because each one calls GetBuffer again; bits already
	/// written stay in the old buffer.
	/// </summary>
	internal void ReplaceBuffer(BitWriter5 value)
	{
		SetBuffer(value);
	}

	/// <summary>
	/// Appends one raw bit, whereas WriteBit below encodes the boolean as a short, 1 or 0, through
	/// the short codec.
	/// </summary>
	public void WriteFlag(bool value)
	{
		GetBuffer().WriteBit(value);
	}

	public void WriteBit(bool value)
	{
		new ShortBitWriter(GetBuffer()).WriteShort(value ? ((short)1) : ((short)0));
	}

	public void WriteShort(short value)
	{
		new ShortBitWriter(GetBuffer()).WriteShort(value);
	}

	/// <summary>
	/// A null array throws in the foreach and an empty array writes nothing; each byte gets its own
	/// codec instance.
	/// </summary>
	public void WriteBytes(byte[] values)
	{
		foreach (byte value in values)
		{
			WriteByte(value);
		}
	}

	public void WriteByte(byte value)
	{
		new BitStream2(GetBuffer()).WriteByteBits(value, false);
	}

	public void WriteSmallInt(short value)
	{
		new CompactShortCodec(GetBuffer()).WriteCompactShort(value);
	}

	public void WriteCount(short value)
	{
		new BitShortCodec(GetBuffer()).WriteCompressedShort(value);
	}

	public virtual void WriteShortFlagged(short value)
	{
		new ShortStreamAccessor(GetBuffer()).WriteShort(value, false);
	}

	public virtual void WriteHeader(short value)
	{
		new BitCodec(GetBuffer()).WriteValue(value);
	}

	internal void WritePoint2D(Cad2DPoint point)
	{
		CadPointSerializer.WritePoint(point, GetBuffer());
	}

	internal void WritePoint3D(Cad3DPoint point)
	{
		BoundsBuilder.AddPoint(point, GetBuffer());
	}

	public virtual void WriteInt32(int value)
	{
		new HandleStreamReader2(GetBuffer()).WriteInt32(value);
	}

	/// <summary>
	/// Takes the bytes from BitConverter.GetBytes, which are in machine byte order, and reads 4
	/// bytes from bit 0. It then copies every bit of the result into the buffer one at a time.
	/// </summary>
	public void WriteUInt32(uint value)
	{
		BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(BitConverter.GetBytes(value), false), 0L, 4), false);
		for (long index = 0L; index < bits.GetBitLength(); index++)
		{
			GetBuffer().WriteBit(bits[index]);
		}
	}

	public virtual void WriteInteger(int value)
	{
		new BitStreamCodec(GetBuffer()).WriteVarInt(value);
	}

	public virtual void WriteInt64(long value)
	{
		new HandleStreamReader2(GetBuffer()).WriteInt32(value);
	}

	public virtual void WriteLongValue(long value)
	{
		new HandleStreamReader2(GetBuffer()).WriteInt64(value);
	}

	public virtual void WriteHandleValue(long value)
	{
		new CompressedBitStream(GetBuffer()).WriteCompressedLong(value);
	}

	public void WriteDouble(double value)
	{
		new DoubleBitCodec(GetBuffer()).WriteDouble(value);
	}

	/// <summary>
	/// The codec is given defaultValue, so how the value is encoded depends on how it compares with
	/// that default.
	/// </summary>
	public void WriteDouble2D(double value, double defaultValue)
	{
		new PackedDoubleCodec(GetBuffer(), defaultValue).WriteDouble(value);
	}

	public void WriteReal(double value)
	{
		new BinaryDoubleAccessor(GetBuffer()).WriteDouble(value);
	}

	/// <summary>
	/// Writes X and then Y as plain doubles; a reader must read them back in the same order.
	/// </summary>
	public void WritePoint2DCoords(Cad2DPoint point)
	{
		BinaryDoubleAccessor accessor = new BinaryDoubleAccessor(GetBuffer());
		accessor.WriteDouble(point.X);
		accessor.WriteDouble(point.Y);
	}

	public void WritePoint3DCoords(Cad3DPoint point)
	{
		BinaryDoubleAccessor accessor = new BinaryDoubleAccessor(GetBuffer());
		accessor.WriteDouble(point.X);
		accessor.WriteDouble(point.Y);
		accessor.WriteDouble(point.Z);
	}

	public virtual void WriteText(CodePages codePage, string text, bool flag)
	{
		new StringRecord(GetBuffer()).WriteEncodedString(text, flag, codePage);
	}

	public virtual void WriteString(string text)
	{
		new StringRecord(GetBuffer(), document).WriteString(text);
	}

	public virtual void WriteStringWithDocument(string text, DimensionData data)
	{
		new StringRecord(GetBuffer(), data).WriteString(text);
	}

	public void WriteName(string name)
	{
		new StringField(GetBuffer(), document).WriteString(name);
	}

	/// <summary>
	/// Pads by appending the resource string once for each missing character, so text of length 3
	/// padded to 5 gets two appends. Longer text is cut to length, and equal lengths pass through
	/// unchanged. Null text throws at Length.
	/// </summary>
	public void WritePaddedString(string text, int length)
	{
		int textLength = text.Length;
		if (textLength < length)
		{
			for (int index = textLength; index < length; index++)
			{
				text += ResourceStrings2.GetString(-923292694);
			}
		}
		else if (textLength > length)
		{
			text = text.Substring(0, length);
		}
		new EncodedString2(GetBuffer(), text, document).WriteString();
	}

	public virtual void WriteTextRaw(CodePages codePage, string text, bool flag)
	{
		new StringRecord(GetBuffer()).WriteEncodedStringWithFlag(text, flag, codePage);
	}

	public virtual void WriteStringFlag(string text, bool flag)
	{
		new StringRecord(GetBuffer()).WriteUnicodeStringWithFlag(text, flag);
	}

	/// <summary>
	/// Builds a CmColor record with no source bits, offset 0 and index 0, and attaches it to the
	/// current buffer. The cast to short wraps values above 32767, so 40000 becomes -25536.
	/// </summary>
	public void WriteColor(int color)
	{
		CadObjectWriter writer = this;
		DwgObjectReaderFactory factory = DwgObjectReaderFactory.CreateFactory(writer.document);
		BitBuffer bits = null;
		long offset = 0L;
		CompressedDataBuffer dataContext = GetContext();
		int index = 0;
		CadObjectWriter owner = this;
		ExtendedRecord4 record = factory.CreateCmColor(bits, offset, dataContext, index, owner.document);
		record.SetOwner(GetBuffer());
		record.WriteFlags((short)color);
	}

	/// <summary>
	/// Same setup as WriteColor, but the record takes the color as its extra index along with a
	/// name and description, and Flush writes them.
	/// </summary>
	public void WriteColorDetailed(int color, string name, string description)
	{
		CadObjectWriter writer = this;
		DwgObjectReaderFactory factory = DwgObjectReaderFactory.CreateFactory(writer.document);
		BitBuffer bits = null;
		long offset = 0L;
		CompressedDataBuffer dataContext = GetContext();
		int index = 0;
		CadObjectWriter owner = this;
		ExtendedRecord4 record = factory.CreateCmColor(bits, offset, dataContext, index, owner.document);
		record.SetOwner(GetBuffer());
		record.SetExtraIndex(color);
		record.SetName(name);
		record.SetDescription(description);
		record.Flush();
	}

	/// <summary>
	/// Works only for CadStringParameter; any other type throws InvalidCastException. The value is
	/// parsed as hexadecimal, so "1F" becomes 31, and text that is not hexadecimal throws
	/// FormatException.
	/// </summary>
	public virtual void WriteParameter(CadParameter parameter)
	{
		string text = ((CadStringParameter)parameter).Value;
		new PackedIntegerCodec2(GetBuffer()).WriteEntry(0, Convert.ToInt64(text, 16));
	}

	public virtual void WriteParameter(HandleEntry entry)
	{
		new PackedIntegerCodec2(GetBuffer()).WriteEntry(entry, false);
	}

	public void WriteThickness(double thickness)
	{
		CadObjectWriter writer = this;
		BitPackedValue value = DwgObjectReaderFactory.CreateFactory(writer.document).CreateBitThickness(null, 0L);
		value.SetOwner(GetBuffer());
		value.WriteValue(thickness);
	}

	public void WriteExtrusion(Cad3DPoint extrusion)
	{
		// A null extrusion returns before anything is written.
		if (extrusion == null)
		{
			return;
		}
		CadObjectWriter writer = this;
		Point3dCodec codec = DwgObjectReaderFactory.CreateFactory(writer.document).CreateBitExtrusion(null, 0L);
		codec.SetOwner(GetBuffer());
		ScalarValue2 point = new ScalarValue2();
		point.SetX(extrusion.X);
		point.SetY(extrusion.Y);
		// Z is passed through SetValue, not through a Z setter.
		point.SetValue(extrusion.Z);
		codec.WritePoint(point);
	}

	public void WriteXData(CadXdataContainer container)
	{
		CadObjectWriter writer = this;
		// The xdata writer is chosen from the document's label and closed straight after it is
		// created.
		CadEntityFactory.CreateByName(writer.document.GetLabel()).CreateXdata(GetBuffer(), container, document).Close();
	}

	public virtual void WriteParameterRequired(HandleEntry entry)
	{
		new VariableLengthReader(GetBuffer()).WriteEntry(entry, true);
	}

	public void WriteEncodedColor(int colorIndex, int trueColor, bool useTrueColor)
	{
		RecordWriter3 recordWriter = DwgObjectReaderFactory.CreateFactory(document).CreateEncColor(GetBuffer());
		// Writes only one of the two values, as the flag decides; a reader needs the same flag to
		// know which one follows.
		if (useTrueColor)
		{
			recordWriter.WriteTrueColor(trueColor);
		}
		else
		{
			recordWriter.WriteShort(colorIndex);
		}
	}

	public void WriteEncodedColorFull(int colorIndex, int? trueColor, int? transparency, bool flag)
	{
		CadObjectWriter writer = this;
		DwgObjectReaderFactory factory = DwgObjectReaderFactory.CreateFactory(writer.document);
		CadObjectWriter owner = this;
		RecordWriter3 recordWriter = factory.CreateEncColor(owner.GetBuffer());
		recordWriter.WriteRecord(colorIndex, trueColor, transparency, flag);
	}

	public void WriteObjectHandle(long handle)
	{
		new PackedIntegerCodec(GetBuffer(), false, false).WriteValue(handle);
	}

	public void WriteIntValue(int value)
	{
		new BitCodec(GetBuffer()).WriteValue(value);
	}

	protected virtual void OnInitialize()
	{
	}

	/// <summary>
	/// Requires SetContext to have been called, since a null context throws here. The merge is
	/// skipped once the context is finished, so repeated calls append nothing further.
	/// </summary>
	protected void SyncContextState()
	{
		if (!GetContext().IsFinished())
		{
			// Captured before Finish and written after it, so the trailing bit shows whether the
			// context held data before finishing.
			bool val = GetContext().GetBuffer().HasData();
			GetContext().Finish();
			GetContext().GetBuffer().WriteBit(val);
			// All of the context's written bits, including that trailing bit, are appended to the
			// main buffer.
			GetBuffer().AppendBits(GetContext().GetBuffer().GetWrittenBits());
		}
	}

	protected virtual void OnUpdate()
	{
		SyncContextState();
		// The position is taken after the merge, so it covers the context bits.
		SetPosition(GetBuffer().GetPosition() + 1);
	}

	/// <summary>
	/// Does nothing here; subclasses may override it.
	/// </summary>
	public virtual void Close()
	{
	}
}
