/*
 * Holds internal helpers for a CAD file library that do not call one another, apart from
 * RetryingSaver using the shown CreateTextItem and ScaleByDpi. They cover packing a 16-bit field,
 * flattening XML child elements through registered handlers, adapting a raster image to a color
 * source, measuring text, and exporting queued items as numbered PNG files. They also include an
 * Adler-32 checksumming stream and several readers and writers for CAD objects, including the
 * drawing summary-info block. The readers keep a shared byte position, so each write method must
 * emit fields in exactly the order its read counterpart consumes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.SummaryInfo;

/// <summary>
/// Packs eight subfields into one 16-bit value: single bits 0, 1, 6, 7 and 8, a 4-bit field in bits
/// 2–5, and a 7-bit field in bits 9–15. Each setter clears its mask (for example -2 is ~1) and ORs
/// in the shifted, masked value, so excess bits are dropped: SetBits2To5(5) stores 0x14, and
/// GetBits2To5 then returns 5.
/// </summary>
internal struct BitFlags162
{
	private ushort bits;

	public ushort GetBit0()
	{
		return (ushort)(bits & 1);
	}

	public void SetBit0(ushort value)
	{
		bits = (ushort)((bits & -2) | (((int)value << 0) & 1));
	}

	public ushort GetBit1()
	{
		return (ushort)((uint)(bits & 2) >> 1);
	}

	public void SetBit1(ushort value)
	{
		bits = (ushort)((bits & -3) | ((value << 1) & 2));
	}

	public ushort GetBits2To5()
	{
		return (ushort)((uint)(bits & 0x3C) >> 2);
	}

	public void SetBits2To5(ushort value)
	{
		bits = (ushort)((bits & -61) | ((value << 2) & 0x3C));
	}

	public ushort GetBit6()
	{
		return (ushort)((uint)(bits & 0x40) >> 6);
	}

	public void SetBit6(ushort value)
	{
		bits = (ushort)((bits & -65) | ((value << 6) & 0x40));
	}

	public ushort GetBit7()
	{
		return (ushort)((uint)(bits & 0x80) >> 7);
	}

	public void SetBit7(ushort value)
	{
		bits = (ushort)((bits & -129) | ((value << 7) & 0x80));
	}

	public ushort GetBit8()
	{
		return (ushort)((uint)(bits & 0x100) >> 8);
	}

	public void SetBit8(ushort value)
	{
		bits = (ushort)((bits & 0xFFFFFEFF) | ((value << 8) & 0x100));
	}

	public ushort GetBits9To15()
	{
		return (ushort)((uint)(bits & 0xFE00) >> 9);
	}

	public void SetBits9To15(ushort value)
	{
		// -65025 is ~0xFE00, so values above 127 lose their high bits.
		bits = (ushort)((bits & -65025) | ((value << 9) & 0xFE00));
	}

	/// <summary>
	/// Fills the field with two bytes from the reader. Because this is a struct, the method returns
	/// a copy, and later changes to the copy do not affect the original.
	/// </summary>
	public BitFlags162 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt16();
		return this;
	}
}

/// <summary>
/// Flattens an element's children. Non-element nodes and children whose local name has no
/// registered handler are skipped, and results keep document order.
/// </summary>
internal sealed class ChildElementReader3 : XmlElementHandler2
{
	[SpecialName]
	internal override string GetName()
	{
		return ResourceStrings2.GetString(-923389974);
	}

	internal override IEnumerable<ChildElementNode> ReadChildElements(XmlElement element)
	{
		List<ChildElementNode> list = new List<ChildElementNode>();
		foreach (XmlNode node in element.ChildNodes)
		{
			XmlElement childNode = node as XmlElement;
			if (childNode == null)
			{
				continue;
			}
			XmlElementHandler2 handler;
			if (!XmlElementHandler2.TryGetHandler(childNode.LocalName, out handler))
			{
				continue;
			}
			foreach (ChildElementNode item in handler.ReadChildElements(childNode))
			{
				list.Add(item);
			}
		}
		return list;
	}
}

/// <summary>
/// Exposes a RasterImage3 through IColorSource: GetCount returns the width and GetIndex returns the
/// height.
/// </summary>
internal sealed class PixelGridAdapter : IColorSource
{
	private readonly RasterImage3 image;

	public PixelGridAdapter(RasterImage3 image)
	{
		this.image = image;
	}

	[SpecialName]
	public int GetCount()
	{
		return image.GetWidth();
	}

	[SpecialName]
	public int GetIndex()
	{
		return image.GetHeight();
	}

	/// <summary>
	/// Fills the whole image with one color, row by row. Color2.FromArgb takes alpha first, so the
	/// parameters are reordered.
	/// </summary>
	public void SetColor(byte red, byte green, byte blue, byte alpha)
	{
		Color2 pixel = Color2.FromArgb(alpha, red, green, blue);
		for (int i = 0; i < image.GetHeight(); i++)
		{
			for (int j = 0; j < image.GetWidth(); j++)
			{
				image.SetPixel(j, i, pixel);
			}
		}
	}

	public void GetPixel(int x, int y, out byte r, out byte g, out byte b, out byte a)
	{
		Color2 pixel = image.GetPixel(x, y);
		r = pixel.GetR();
		g = pixel.GetG();
		b = pixel.GetB();
		a = pixel.GetA();
	}

	public void SetPixel(int x, int y, byte r, byte g, byte b, byte a)
	{
		image.SetPixel(x, y, Color2.FromArgb(a, r, g, b));
	}
}

internal sealed class TextMeasurer2 : TextMeasurer
{
	public TextFont Identity(TextFont font)
	{
		return font;
	}

	/// <summary>
	/// Uses glyph metrics when the style comes from glyphs. Otherwise it measures with the source
	/// font and returns a rectangle at the origin sized to the text.
	/// </summary>
	internal FloatRect MeasureString(string str, FontGlyph properties)
	{
		if (properties.IsFromGlyph())
		{
			return MeasureGlyphs(str, properties);
		}
		FloatPoint size = MeasureText2(str, properties.Source());
		return new FloatRect(0f, 0f, size.GetX(), size.GetY());
	}

	public FloatPoint MeasureTextLine(string str, TextFont2 font)
	{
		return MeasureText2(str, font);
	}

	/// <summary>
	/// Returns enough space characters to cover value, using the width of a resource string
	/// measured in the given style: with a width of 4 and value 10, Math.Ceiling(2.5) gives 3. A
	/// zero or negative count is raised to 1, so the result is never empty.
	/// </summary>
	public string BuildSpaces(float value, FontGlyph textStyle)
	{
		FloatRect spaceBounds = MeasureString(ResourceStrings2.GetString(-923334665), textStyle);
		float spaceWidth = (float)spaceBounds.GetWidth();
		int count = (int)Math.Ceiling(value / spaceWidth);
		if (count == 0)
		{
			count = 1;
		}
		char[] array = new char[count];
		ArrayHelpers3.Fill(array, 0, array.Length, ' ');
		return new string(array);
	}

	public FloatPoint MeasureText2(string str, TextFont2 font)
	{
		return font.MeasureSize(str);
	}

	/// <summary>
	/// Sums per-character advances and uses the style size as the height. For a TrueType glyph
	/// source, the font program is loaded once, and each found character adds its advance width
	/// divided by units per em, times the size. For a cell source, a found cell adds its flags
	/// value divided by 4 and then by a fixed factor, and an unmatched space adds a quarter of the
	/// draw advance. In both cases, other unmatched characters add nothing.
	/// </summary>
	public FloatRect MeasureGlyphs(string str, FontGlyph properties)
	{
		float width = 0f;
		IndexedCollection collection = properties.GlyphSource() as IndexedCollection;
		if (collection != null)
		{
			IShapeDocument document = CadDocument.LoadFromStream(new FontProgram(FontFileType.TTF, new ByteArrayStreamSource(((ImageCodecState)collection.GetSource()).GetScanOrder())));
			foreach (char c in str)
			{
				MetafileRecordState record = (MetafileRecordState)collection.FindItem(c);
				if (record != null)
				{
					width += (float)(document.GetBounds().GetAdvanceWidth(new IntegerKey(record.GetHandle()), new TransformSettings()) / document.GetBounds().GetUnitsPerEm()) * properties.Size();
				}
			}
		}
		else
		{
			IndexedCollection2 cells = properties.GlyphSource() as IndexedCollection2;
			if (cells != null)
			{
				foreach (char c in str)
				{
					LayerCell cell = (LayerCell)cells.FindItem(c);
					if (cell != null)
					{
						width += cell.GetFlags() / 4f / 4.1666665f;
					}
					else if (c == ' ')
					{
						width += properties.DrawAdvance() / 4f;
					}
				}
			}
		}
		return new FloatRect(0f, 0f, width, properties.Size());
	}
}

/// <summary>
/// Renders items taken from a queue into numbered PNG files, counting how many have been written.
/// </summary>
internal class RetryingSaver : IResettable
{
	private SyncQueue<ToleranceValue> queue;

	private string fileName;

	private int attempt;

	public RetryingSaver(SyncQueue<ToleranceValue> queue, string fileName)
	{
		this.queue = queue;
		this.fileName = fileName;
	}

	/// <summary>
	/// Takes items until one reports GetIsEnabled, which ends the loop without being saved. Each
	/// earlier item is saved with attempt numbers starting at 1, and Thread.Sleep(0) yields between
	/// saves. The listed exception types are rewrapped as SystemException with the same message and
	/// the original as inner exception.
	/// </summary>
	public virtual void Reset2()
	{
		try
		{
			attempt = 1;
			for (ToleranceValue value = queue.TakeNext(); !value.GetIsEnabled(); value = queue.TakeNext())
			{
				SaveAttempt(value, attempt);
				attempt++;
				Thread.Sleep(0);
			}
		}
		catch (ThreadInterruptedException value)
		{
			throw new SystemException(ResourceStrings2.GetString(-922806781), value);
		}
		catch (FileNotFoundException value2)
		{
			throw new SystemException(ResourceStrings2.GetString(-922806781), value2);
		}
		catch (IOException value3)
		{
			throw new SystemException(ResourceStrings2.GetString(-922806781), value3);
		}
		catch (InvalidOperationException value4)
		{
			throw new SystemException(ResourceStrings2.GetString(-922806781), value4);
		}
		catch (SEHException value5)
		{
			throw new SystemException(ResourceStrings2.GetString(-922806781), value5);
		}
	}

	/// <summary>
	/// Builds the output name from the file name up to its last dot, then the number, then a
	/// resource suffix: "out.png" with number 2 becomes "out2" plus the suffix. A name with no dot
	/// makes Substring throw. The buffer size comes from the item's rounded scale and offset, and
	/// the visitor, scope and buffer are disposed in reverse order of creation.
	/// </summary>
	public virtual void SaveAttempt(ToleranceValue value, int number)
	{
		string text = fileName.Substring(0, fileName.LastIndexOf('.')) + number + ResourceStrings2.GetString(-923292618);
		int width = value.GetRoundedScale();
		int height = value.GetRoundedOffset();
		ImageBuffer buffer = new ImageBuffer(width, height);
		try
		{
			CanvasScope scope = new CanvasScope(buffer);
			try
			{
				scope.ResetState();
				BitmapRenderVisitor visitor = new BitmapRenderVisitor();
				try
				{
					// The clip is opened to the whole canvas before rendering.
					scope.GetCanvas().SetClip(Clip.All);
					RenderContext2 context = new RenderContext2(buffer.GetBitmap(), scope.GetCanvas());
					visitor.RenderWith(value, context);
					buffer.Save(text, ImageFormat.Png);
					return;
				}
				finally
				{
					((IDisposable)visitor)?.Dispose();
				}
			}
			finally
			{
				((IDisposable)scope)?.Dispose();
			}
		}
		finally
		{
			((IDisposable)buffer)?.Dispose();
		}
	}

	public int GetAttempt()
	{
		return attempt;
	}

	/// <summary>
	/// Linear search over the standard profiles, returning the first whose model matches exactly,
	/// or null if none does.
	/// </summary>
	private static ProfileInfo FindProfile(string model)
	{
		ProfileInfo[] array = ProfileInfo.GetStandardProfiles();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].GetModel() == model)
			{
				return array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Multiplies by the converter's factor for one unit at 96 DPI and rounds to the nearest
	/// integer.
	/// </summary>
	internal static int ScaleByDpi(int value)
	{
		return (int)Math.Round((float)value * (float)UnitConverter3.PointsToPixelsAtDpi(1.0, 96.0));
	}

	/// <summary>
	/// Adds a black 72-point italic caption with no background, offset 100 by 100 after DPI
	/// scaling.
	/// </summary>
	internal virtual void AddCaption(ToleranceValue target)
	{
		TextShape item = CreateTextItem(FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-923316577), 72f, FontStyle3.Italic), new ArgbColor3(0, 0, 0), null, new Offset2D(ScaleByDpi(100), ScaleByDpi(100)), ResourceStrings2.GetString(-922794407));
		target.AddChild(item);
	}

	/// <summary>
	/// Measures the text with a fresh measurer so the shape carries its size. The third coordinate
	/// is taken as zero.
	/// </summary>
	public static TextShape CreateTextItem(TextFont2 font, ArgbColor3 color, ArgbColor3 background, Offset2D position, string text)
	{
		TextMeasurer measurer = new TextMeasurer();
		FloatPoint size = measurer.MeasureText(text, font);
		return new TextShape(font, color, background, new Vector3D2(position.GetX(), position.GetY()), text, size, 0f);
	}
}

/// <summary>
/// Computes Adler-32 over every byte that passes through the wrapped stream, in either direction.
/// sumA starts at 1 and sumB at 0.
/// </summary>
internal sealed class AdlerChecksumStream : WrappedStream
{
	private uint sumA;

	private uint sumB;

	public AdlerChecksumStream(Stream stream, CompressionMode4 mode, bool leaveOpen)
		: base(stream, mode, leaveOpen)
	{
		ResetChecksum();
	}

	/// <summary>
	/// Reduces both sums modulo 65521 and packs sumB in the high 16 bits: after the single byte 97,
	/// both sums are 98, giving 0x00620062.
	/// </summary>
	public int GetChecksum()
	{
		sumA %= 65521u;
		sumB %= 65521u;
		return (int)((sumB << 16) | sumA);
	}

	/// <summary>
	/// Both sums are reduced every 4002 bytes so that sumB, which grows by up to sumA per byte,
	/// cannot overflow 32 bits between reductions.
	/// </summary>
	private void Update(byte[] buffer, int offset, int count)
	{
		sumA %= 65521u;
		sumB %= 65521u;
		int index = offset;
		int pending = 0;
		while (index < offset + count)
		{
			sumA += buffer[index];
			sumB += sumA;
			if (pending > 4000)
			{
				sumA %= 65521u;
				sumB %= 65521u;
				pending = 0;
			}
			index++;
			pending++;
		}
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		base.Write(buffer, offset, count);
		Update(buffer, offset, count);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int read = base.Read(buffer, offset, count);
		// Only the bytes actually read are added, so a short or zero-length read affects the
		// checksum accordingly.
		Update(buffer, offset, read);
		return read;
	}

	public void ResetChecksum()
	{
		sumA = 1u;
		sumB = 0u;
	}
}

internal sealed class CadObjectFactory8 : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new AcmDataDictionary();
	}
}

/// <summary>
/// Reads and writes a viewport entity's center, width, height and id, linking it to the viewport
/// table through a handle reference with code 5.
/// </summary>
internal sealed class ViewportEntityWriter : ViewportReader
{
	public override void ReadBody()
	{
		ReadEntityHeader();
	}

	public override void Process(BitWriter5 writer)
	{
		WriteEntityHeader(writer);
	}

	protected override bool OnReadHeader(byte flags, short code, double first, double second)
	{
		// Sets Status to 0 and records the resolved table handle as a code-5 reference, which
		// WriteHeader later looks up.
		ReadPoint3DInto(GetViewport().CenterPoint);
		GetViewport().Width = ReadDouble();
		GetViewport().Height = ReadDouble();
		GetViewport().ViewPortId = ReadShortFromHandle();
		GetViewport().Status = 0;
		HandleEntry entry = new HandleEntry();
		entry.SetCode(5);
		entry.SetHandle(reader2.ResolveHandle(GetViewport().ViewPortId, SymbolTableKind.VPORT_ENTITY_TABLE));
		References.Add(entry);
		return true;
	}

	/// <summary>
	/// Leaves every argument as passed in.
	/// </summary>
	protected override void ComputeHeaderFlags(ref byte flags, ref short code, ref double? first, ref double? second)
	{
	}

	/// <summary>
	/// Writes fields in the order OnReadHeader reads them. A code-5 reference must be present,
	/// otherwise entry is null and GetHandle throws.
	/// </summary>
	protected override bool WriteHeader(BitWriter5 writer, byte flags, short code, double first, double second)
	{
		reader.WritePoint3DCoords(GetViewport().CenterPoint);
		reader.WriteReal(GetViewport().Width);
		reader.WriteReal(GetViewport().Height);
		reader.WriteShortFlagged(GetViewport().ViewPortId);
		HandleEntry entry = References.Find((HandleEntry item) => item.GetCode() == 5);
		reader2.RegisterHandle(entry.GetHandle(), SymbolTableKind.VPORT_ENTITY_TABLE);
		return true;
	}
}

internal sealed class FieldStateWrapper : ReadPolyPoints
{
	public override void ReadBody()
	{
		// Clears the buffer before the base read so no earlier content remains.
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		// Moves to the owner handle before the base tail reads from there.
		SeekToOwnerHandle();
		base.ReadTail();
	}
}

/// <summary>
/// Reads and writes the drawing summary-info block from a byte array, using a position it advances
/// itself.
/// </summary>
internal class SummaryInfoHandler : BitStreamReader
{
	protected CadHeader header;

	protected byte[] data;

	protected SummaryInfoData summaryInfo;

	private CodePages codePage;

	public SummaryInfoHandler(byte[] data, CadDocument2 document, CodePages codePage = CodePages.Default)
		: base(new DimensionData())
	{
		this.data = data;
		header = document.GetHeader();
		SetCodePage(codePage);
		summaryInfo = new SummaryInfoData();
		// The data object is attached at construction, so the header sees values as ReadBody fills
		// them in.
		document.GetHeader().AttachSummaryInfo(summaryInfo);
	}

	public CodePages GetCodePage()
	{
		return codePage;
	}

	public void SetCodePage(CodePages value)
	{
		codePage = value;
	}

	/// <summary>
	/// Field order matches Process. The custom-property loop stops at a null key, and any exception
	/// from reading or adding one pair is swallowed before the loop continues.
	/// </summary>
	public override void ReadBody()
	{
		summaryInfo.Title = ReadText();
		summaryInfo.Subject = ReadText();
		summaryInfo.Author = ReadText();
		summaryInfo.Keywords = ReadText();
		summaryInfo.Comments = ReadText();
		summaryInfo.LastSavedBy = ReadText();
		// LastSavedBy is also copied into the header properties.
		SetHeaderProperty(CadHeaderAttribute.LASTSAVEDBY, summaryInfo.LastSavedBy);
		summaryInfo.RevisionNumber = ReadText();
		summaryInfo.HyperlinkBase = ReadText();
		summaryInfo.EditingTime = ReadTimeSpan();
		summaryInfo.CreateDateTime = ReadDateTime();
		summaryInfo.ModifiedDateTime = ReadDateTime();
		int count = ReadShort3();
		for (int i = 0; i < count; i++)
		{
			try
			{
				string key = ReadText();
				string value = ReadText();
				if (key == null)
				{
					break;
				}
				header.GetCustomProperties().Add(key, value);
			}
			catch
			{
			}
		}
	}

	public override void Process(BitWriter5 writer)
	{
		WriteStringField(summaryInfo.Title);
		WriteStringField(summaryInfo.Subject);
		WriteStringField(summaryInfo.Author);
		WriteStringField(summaryInfo.Keywords);
		WriteStringField(summaryInfo.Comments);
		WriteStringField(summaryInfo.LastSavedBy);
		WriteStringField(summaryInfo.RevisionNumber);
		WriteStringField(summaryInfo.HyperlinkBase);
		WriteTimeSpan(summaryInfo.EditingTime);
		WriteDateTime(summaryInfo.CreateDateTime);
		WriteDateTime(summaryInfo.ModifiedDateTime);
		// The count is cast to short. Custom properties are written with the default code page and
		// a false flag, while the main fields use this instance's code page and true.
		reader.WriteShortFlagged((short)header.GetCustomProperties().Count);
		foreach (KeyValuePair<string, string> item in header.GetCustomProperties())
		{
			reader.WriteTextRaw(CodePages.Default, item.Key, false);
			reader.WriteTextRaw(CodePages.Default, item.Value, false);
		}
	}

	/// <summary>
	/// Reads a 16-bit byte length, decodes that many bytes with the current code page, and advances
	/// past both the length and the bytes.
	/// </summary>
	internal override string ReadText()
	{
		int length = ByteConverter.ReadInt16At(data, (int)position);
		position += 2L;
		string result = ByteConverter.DecodeString(ByteConverter.ReadTerminatedBytes(data, (int)position, length, 1), 0, GetCodePage());
		position += length;
		return result;
	}

	protected short ReadShort3()
	{
		short result = ByteConverter.ReadInt16At(data, (int)position);
		position += 2L;
		return result;
	}

	/// <summary>
	/// Reads a 16-bit day count from the start of a 4-byte slot, skips the whole slot, then reads a
	/// 32-bit millisecond count.
	/// </summary>
	protected TimeSpan ReadTimeSpan()
	{
		short days = ByteConverter.ReadInt16At(data, (int)position);
		position += 4L;
		int milliseconds = ByteConverter.ReadInt32At(data, (int)position);
		position += 4L;
		return ToTimeSpan(days, milliseconds);
	}

	/// <summary>
	/// Splits the span into whole days and leftover milliseconds: one day and two hours writes 1
	/// and 7200000.
	/// </summary>
	protected void WriteTimeSpan(TimeSpan value)
	{
		int days = value.Days;
		TimeSpan timeSpan = value - TimeSpan.FromDays(days);
		int milliseconds = (int)timeSpan.TotalMilliseconds;
		reader.WriteInt32(days);
		reader.WriteInt32(milliseconds);
	}

	/// <summary>
	/// On any failure, the position is set 8 bytes past the start and DateTime.MinValue is
	/// returned, so later fields stay aligned.
	/// </summary>
	protected DateTime ReadDateTime()
	{
		int milliseconds = 0;
		long start = position;
		try
		{
			int julianDay = ByteConverter.ReadInt32At(data, (int)position);
			position += 4L;
			milliseconds = ByteConverter.ReadInt32At(data, (int)position);
			position += 4L;
			return ToDateTime(julianDay, milliseconds);
		}
		catch
		{
			position = start + 8;
		}
		return DateTime.MinValue;
	}

	protected void WriteDateTime(DateTime value)
	{
		TimeSpan timeOfDay = value.TimeOfDay;
		int milliseconds = (int)timeOfDay.TotalMilliseconds;
		DateTime dateTime = value.AddMilliseconds(-milliseconds);
		// 2415019 is the offset between the stored day number and the OLE Automation day count:
		// OADate 45000 is stored as 2460019.
		int julianDay = (int)dateTime.ToOADate() + 2415019;
		reader.WriteInt32(julianDay);
		reader.WriteInt32(milliseconds);
	}

	protected virtual void WriteStringField(string value)
	{
		reader.WriteTextRaw(GetCodePage(), value, true);
	}

	protected virtual void SetHeaderProperty(CadHeaderAttribute attribute, string value)
	{
		List<CadParameter> list = new List<CadParameter>();
		header.HeaderProperties.Add(attribute, list);
		CadParameter item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad001, (object)value);
		list.Add(item);
	}

	/// <summary>
	/// Reverses WriteDateTime: subtracts the offset, converts from the OLE Automation date, then
	/// adds the milliseconds.
	/// </summary>
	private static DateTime ToDateTime(long julianDay, long milliseconds)
	{
		return DateTime.FromOADate(julianDay - 2415019).AddMilliseconds(milliseconds);
	}

	private static TimeSpan ToTimeSpan(long days, long milliseconds)
	{
		return TimeSpan.FromDays(days).Add(TimeSpan.FromMilliseconds(milliseconds));
	}

	/// <summary>
	/// Copies ten read fields onto the header's summary wrapper.
	/// </summary>
	private void CopyToSummaryWrapper()
	{
		header.PropertiesSummaryInfoWrapper.Title = summaryInfo.Title;
		header.PropertiesSummaryInfoWrapper.Subject = summaryInfo.Subject;
		header.PropertiesSummaryInfoWrapper.Author = summaryInfo.Author;
		header.PropertiesSummaryInfoWrapper.Keywords = summaryInfo.Keywords;
		header.PropertiesSummaryInfoWrapper.Comments = summaryInfo.Comments;
		header.PropertiesSummaryInfoWrapper.LastSavedBy = summaryInfo.LastSavedBy;
		header.PropertiesSummaryInfoWrapper.RevisionNumber = summaryInfo.RevisionNumber;
		header.PropertiesSummaryInfoWrapper.EditingTime = summaryInfo.EditingTime;
		header.PropertiesSummaryInfoWrapper.CreateDateTime = summaryInfo.CreateDateTime;
		header.PropertiesSummaryInfoWrapper.ModifiedDateTime = summaryInfo.ModifiedDateTime;
	}
}

internal sealed class FileProcessor : MaterialPropertiesWriter
{
	/// <summary>
	/// Fills the data list before the base close, then syncs the context state.
	/// </summary>
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	/// <summary>
	/// Strings go to the value list instead of the base writer.
	/// </summary>
	public override void WriteString(string value)
	{
		AddStringValue(value);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}

internal sealed class VersionInfoSerializer : EntityWriter4
{
	/// <summary>
	/// Casts the record to ShortPair3, so any other type throws, and writes both values
	/// little-endian through BinaryWriter. The writer is not disposed, which leaves the caller's
	/// stream open.
	/// </summary>
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		ShortPair3 pair = (ShortPair3)record;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(pair.GetFirst());
		binaryWriter.Write(pair.GetSecond());
		return true;
	}
}

internal sealed class IntPair4 : ArrayBase
{
	private int primary;

	private int secondary;

	internal int GetPrimary()
	{
		return primary;
	}

	internal void SetPrimary(int value)
	{
		primary = value;
	}

	internal int GetSecondary()
	{
		return secondary;
	}

	internal void SetSecondary(int value)
	{
		secondary = value;
	}

	protected bool EqualsCore(IntPair4 other)
	{
		if (GetPrimary() != other.GetPrimary())
		{
			return false;
		}
		return GetSecondary() == other.GetSecondary();
	}

	/// <summary>
	/// Requires exactly the same runtime type, so a subclass instance with equal values is unequal.
	/// </summary>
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
		return EqualsCore((IntPair4)obj);
	}

	/// <summary>
	/// Combines both values with multiplier 397: primary 2 and secondary 5 give 794 ^ 5 = 799.
	/// </summary>
	public override int GetHashCode()
	{
		return (GetPrimary() * 397) ^ GetSecondary();
	}

	internal override int GetFormatId()
	{
		return 8;
	}
}
