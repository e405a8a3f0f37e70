/*
 * Most of this code reads binary data, applies font glyph substitution, describes CSS properties,
 * and turns vector pages into raster or DXF output. BigEndianReader5 opens one stream from its
 * source and decodes big-endian integers, fixed-point numbers, strings and timestamps, all from
 * that shared stream position. In VectorRasterizationHelper, control runs from RasterizeInTiles to
 * RenderTile, then RenderPixels, then RenderBitmap, and each tile's ARGB pixels are saved into a
 * target image. PsdRasterExporter holds the image from CaptureImage so that a later ExportPage
 * call can use it. PixelBlender composites ARGB pixels with a difference blend, and
 * MetaImageContainer can swap in a temporary stream while a metafile is processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>
/// All multi-byte reads take the most significant byte first. The source is kept after construction
/// only so that Dispose can ask it whether to close the stream.
/// </summary>
internal sealed class BigEndianReader5 : global::System.IDisposable
{
	private global::System.IO.Stream stream;

	private StreamSource2 source;

	public BigEndianReader5(StreamSource2 source)
	{
		// The stream is opened once here, and every read and Seek moves the same position, so
		// callers must order their reads to match the data layout.
		stream = source.OpenStream();
		this.source = source;
	}

	public long GetPosition()
	{
		return stream.Position;
	}

	public long GetLength()
	{
		return stream.Length;
	}

	/// <summary>
	/// Position greater than Length - 1 is the same as Position at or past Length. For an empty
	/// stream, 0 &gt; -1 holds, so the method reports the end at once.
	/// </summary>
	public bool IsAtEnd()
	{
		return GetPosition() > GetLength() - 1L;
	}

	/// <summary>
	/// Seeks to an absolute offset from the start of the stream, with no range check in this
	/// method.
	/// </summary>
	public void Seek(long position)
	{
		stream.Seek(position, global::System.IO.SeekOrigin.Begin);
	}

	public byte ReadByte()
	{
		int value = stream.ReadByte();
		if (value == -1)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		return (byte)value;
	}

	public sbyte ReadSByte()
	{
		int value = stream.ReadByte();
		if (value == -1)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		return (sbyte)value;
	}

	public byte[] ReadBytes(int count)
	{
		byte[] buffer = new byte[count];
		ReadBytes(count, buffer, 0);
		return buffer;
	}

	/// <summary>
	/// Reads up to count bytes into buffer at offset, using a single Stream.Read call.
	/// </summary>
	public void ReadBytes(int count, byte[] buffer, int offset)
	{
		int read = stream.Read(buffer, offset, count);
		if (read == -1)
		{
			throw new global::System.IO.EndOfStreamException();
		}
	}

	public string ReadAsciiString(int length)
	{
		byte[] buffer = new byte[length];
		int read = stream.Read(buffer, 0, length);
		// A single Read must deliver all length bytes, or the method throws. For example, if
		// length is 4 and only 3 bytes remain, it throws after the stream has already advanced by
		// 3.
		if (read == 0 || read < length)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		return global::System.Text.Encoding.ASCII.GetString(buffer);
	}

	public string ReadString(int length, string encodingName)
	{
		return ReadString(length, encodingName, false);
	}

	/// <summary>
	/// When allowPartial is true, a short read is accepted, and any buffer bytes the read did not
	/// fill stay zero and go to the decoder.
	/// </summary>
	public string ReadString(int length, string encodingName, bool allowPartial)
	{
		byte[] bytes = new byte[length];
		int count;
		// A length of zero skips the read entirely, and an empty byte array is decoded, giving an
		// empty string.
		if (length != 0)
		{
			int read = stream.Read(bytes, 0, length);
			if (!allowPartial && (read == 0 || read < length))
			{
				throw new global::System.IO.EndOfStreamException();
			}
		}
		// For one encoding name taken from the string table, zero bytes are dropped before
		// decoding. For example, bytes 00 41 00 42 become 41 42 with count 2, and only those two
		// bytes are decoded.
		if (encodingName == StringTable.GetString(1522883748))
		{
			byte[] filtered = new byte[length];
			count = 0;
			byte[] items = bytes;
			foreach (byte item in items)
			{
				if (item != 0)
				{
					filtered[count++] = item;
				}
			}
			return global::System.Text.Encoding.GetEncoding(encodingName).GetString(filtered, 0, count);
		}
		// Every other encoding decodes the whole buffer, zero bytes included.
		return global::System.Text.Encoding.GetEncoding(encodingName).GetString(bytes);
	}

	public global::System.DateTime ReadMacTimestamp()
	{
		return ReadMacTimestamp(false);
	}

	/// <summary>
	/// Reads a signed 64-bit count of seconds and adds it to the epoch built just below, so a
	/// negative count gives an earlier time.
	/// </summary>
	public global::System.DateTime ReadMacTimestamp(bool ignoreOverflow)
	{
		long seconds = ReadInt64();
		global::System.DateTime result = new global::System.DateTime(1904, 1, 1);
		try
		{
			result = result.AddSeconds(seconds);
		}
		catch (global::System.ArgumentOutOfRangeException)
		{
			// With ignoreOverflow set, a count that DateTime cannot represent returns the bare
			// epoch instead of throwing.
			if (!ignoreOverflow)
			{
				throw;
			}
		}
		return result;
	}

	/// <summary>
	/// Reads a 16.16 value: a signed high half plus an unsigned low half divided by 65536. For
	/// example, 0001 8000 gives 1.5, and FFFF 8000 gives -1 + 0.5 = -0.5.
	/// </summary>
	public float ReadFixed32()
	{
		float integerPart = (float)(int)ReadInt16();
		return integerPart + (float)ReadUInt16() / 65536f;
	}

	public ushort ReadUShortValue()
	{
		return ReadUInt16();
	}

	public short ReadShortValue()
	{
		return ReadInt16();
	}

	/// <summary>
	/// Maps an unsigned byte to a signed value. Bytes below 127 are kept, and other bytes have 256
	/// subtracted, so 200 becomes -56 and 255 becomes -1.
	/// </summary>
	public sbyte ReadSByteChecked()
	{
		byte value = ReadByteChecked();
		return (sbyte)((value < 127) ? value : (value - 256));
	}

	/// <summary>
	/// Reads a 2.14 value. The arithmetic shift by 14 gives a signed integer part from -2 to 1, and
	/// the low 14 bits form the fraction. For example, 0x7000 gives 1 + 0x3000/16384 = 1.75, and
	/// 0xC000 gives -1.0.
	/// </summary>
	public double ReadF2Dot14()
	{
		short raw = ReadInt16();
		double scale = 1.0 / 16384.0;
		double integerPart = raw >> 14;
		double fraction = (double)(raw & 0x3FFF) * scale;
		return integerPart + fraction;
	}

	/// <summary>
	/// Reads a 26.6 value by dividing the signed 32-bit integer by 64. For example, 96 gives 1.5
	/// and -32 gives -0.5.
	/// </summary>
	public double ReadFixed26Dot6()
	{
		int raw = ReadInt32();
		return (double)raw / 64.0;
	}

	/// <summary>
	/// The cast reinterprets the bits unchanged, so 0xFFFE becomes -2.
	/// </summary>
	public short ReadInt16()
	{
		ushort value = ReadUInt16();
		return (short)value;
	}

	public int ReadInt32()
	{
		uint value = ReadUInt32();
		return (int)value;
	}

	/// <summary>
	/// A single Read must return all eight bytes, or EndOfStreamException is thrown.
	/// </summary>
	public long ReadInt64()
	{
		byte[] buffer = new byte[8];
		int read = stream.Read(buffer, 0, 8);
		if (read == 0 || read < 8)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		// Each byte is shifted into its own position. The bytes are non-negative and the positions
		// do not overlap, so adding them gives the same result as OR-ing them.
		return ((long)buffer[0] << 56) + ((long)buffer[1] << 48) + ((long)buffer[2] << 40) + ((long)buffer[3] << 32) + ((long)buffer[4] << 24) + ((long)buffer[5] << 16) + ((long)buffer[6] << 8) + buffer[7];
	}

	public byte ReadByteChecked()
	{
		int value = stream.ReadByte();
		if (value < 0)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		return (byte)value;
	}

	public ushort ReadUInt16()
	{
		byte[] buffer = new byte[2];
		int read = stream.Read(buffer, 0, 2);
		if (read == 0 || read < 2)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		// For example, the bytes 12 34 give 0x1234, which is 4660.
		return (ushort)((buffer[0] << 8) + buffer[1]);
	}

	public uint ReadUInt32()
	{
		byte[] buffer = new byte[4];
		int read = stream.Read(buffer, 0, 4);
		if (read == 0 || read < 4)
		{
			throw new global::System.IO.EndOfStreamException();
		}
		return ((uint)buffer[0] << 24) + ((uint)buffer[1] << 16) + ((uint)buffer[2] << 8) + buffer[3];
	}

	/// <summary>
	/// Because this is an explicit interface implementation, it runs only through IDisposable, as
	/// in a using block. When the source does not ask for closing, the stream is left open for
	/// whoever owns it.
	/// </summary>
	void global::System.IDisposable.Dispose()
	{
		if (source.ShouldCloseStream())
		{
			stream.Close();
		}
	}

	/// <summary>
	/// Consumes 12 bytes: a 4-byte tag followed by four 16-bit fields, passed to PackedHeader in
	/// the order they were read.
	/// </summary>
	public PackedHeader ReadTableHeader()
	{
		uint tag = ReadUInt32();
		ushort first = ReadUInt16();
		ushort second = ReadUInt16();
		ushort third = ReadUInt16();
		ushort fourth = ReadUInt16();
		return new PackedHeader(tag, first, second, third, fourth);
	}
}

/// <summary>
/// Passes offset and length straight to the base class, and reports a fixed name from the string
/// table.
/// </summary>
internal sealed class SizedValueBase : SizedValueBase2
{
	internal SizedValueBase(long offset, int length)
		: base(offset, length)
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	internal override string GetName()
	{
		return StringTable.GetString(1522869433);
	}
}

/// <summary>
/// Replaces the single item at the current position with the glyph sequence that the table assigns
/// to that item's coverage index.
/// </summary>
internal sealed class GlyphSubstitutionStep : GlyphStep
{
	private readonly SubstitutionTable table;

	private readonly RecordBase2 record;

	internal GlyphSubstitutionStep(SubstitutionTable table, RecordBase2 record)
	{
		this.table = table;
		this.record = record;
	}

	/// <summary>
	/// The index is passed by ref. On success it moves past the inserted items; on failure it is
	/// left unchanged.
	/// </summary>
	public bool TryApplyLookup(ScanSource source, ref int index)
	{
		// The current item's entry is looked up in the table's coverage, and -1 means the item is
		// not covered, so nothing is substituted.
		int coverageIndex = table.GetCoverage().IndexOf(source.GetItem(index).GetEntry());
		if (coverageIndex == -1)
		{
			return false;
		}
		return ApplySubstitution(source, ref index, coverageIndex);
	}

	private bool ApplySubstitution(ScanSource source, ref int index, int coverageIndex)
	{
		// The coverage index must address an existing sequence, or a PipelineException naming the
		// table is thrown.
		if (coverageIndex > table.GetSequenceCount() - 1)
		{
			throw new PipelineException(string.Format(StringTable.GetString(1522870604), table.GetName()));
		}
		global::System.Collections.Generic.List<IndexedEntry3> elements = source.GetItems();
		ShapeDataBlock sequence = table.GetSequences()[coverageIndex];
		// An empty sequence returns false, and the original item stays in place.
		if (sequence.GetLength() == 0)
		{
			return false;
		}
		IndexedEntry3[] replacements = new IndexedEntry3[sequence.GetLength()];
		for (int i = 0; i < sequence.GetLength(); i++)
		{
			// Each glyph value is wrapped in a new UIntValue and IndexedEntry3, so nothing from
			// the replaced item carries over.
			replacements[i] = new IndexedEntry3((ValueObjectBase)new UIntValue(sequence.GetData()[i]));
		}
		// The new items are inserted first, which pushes the original to index + n, where it is
		// then removed. For example, with [A,B,C] at index 1 and sequence [X,Y], the list becomes
		// [A,X,Y,B,C] and then [A,X,Y,C].
		elements.InsertRange(index, replacements);
		elements.RemoveAt(index + replacements.Length);
		// Moving the index past the replacements means the caller does not reconsider them. In the
		// example above, index becomes 3, which points at C.
		index += replacements.Length;
		return true;
	}
}

/// <summary>
/// Describes an inherited property whose initial value is Normal, with seven keywords mapped to
/// value codes through one static dictionary.
/// </summary>
internal sealed class FontVariantCapsProperty : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> valueMap;

	/// <summary>
	/// The static constructor fills the map once, and every instance returns this same dictionary,
	/// so changing it affects all of them.
	/// </summary>
	static FontVariantCapsProperty()
	{
		valueMap = new NamedDictionary<ValueCodeBase>();
		valueMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.Normal);
		valueMap.Set(StringTable.GetString(1522940946), CssValues.CssValueSet.SmallCaps);
		valueMap.Set(StringTable.GetString(1522940941), CssValues.CssValueSet.AllSmallCaps);
		valueMap.Set(StringTable.GetString(1522941176), CssValues.CssValueSet.PetiteCaps);
		valueMap.Set(StringTable.GetString(1522941162), CssValues.CssValueSet.AllPetiteCaps);
		valueMap.Set(StringTable.GetString(1522941117), CssValues.CssValueSet.Unicase);
		valueMap.Set(StringTable.GetString(1522941120), CssValues.CssValueSet.TitlingCaps);
	}

	public FontVariantCapsProperty()
		: base()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string PropertyName()
	{
		return StringTable.GetString(1522946455);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 ValueCategory()
	{
		return CssProperty2.FontVariantCaps;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsInheritable()
	{
		return true;
	}

	public override ValueCodeBase InitialValue()
	{
		return CssValues.CssValueSet.Normal;
	}

	public override NamedDictionary<ValueCodeBase> ValueMap()
	{
		return valueMap;
	}

}

/// <summary>
/// Converts between the four LineBreak members and keyword strings, using the same table strings in
/// both directions so that values round-trip.
/// </summary>
internal sealed class LineBreakConverter : EnumConverterBase<global::Aspose.Css.Model.Type.LineBreak>
{
	public LineBreakConverter()
		: base()
	{
	}

	/// <summary>
	/// Any value other than these four members, including an undefined cast value, throws
	/// ArgumentException.
	/// </summary>
	public override string ToString(global::Aspose.Css.Model.Type.LineBreak value)
	{
		switch (value)
		{
		case global::Aspose.Css.Model.Type.LineBreak.Auto:
			return StringTable.GetString(1522926965);
		case global::Aspose.Css.Model.Type.LineBreak.Loose:
			return StringTable.GetString(1522940377);
		case global::Aspose.Css.Model.Type.LineBreak.Normal:
			return StringTable.GetString(1522927038);
		case global::Aspose.Css.Model.Type.LineBreak.Strict:
			return StringTable.GetString(1522940365);
		default:
			throw new global::System.ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string value, out global::Aspose.Css.Model.Type.LineBreak result)
	{
		// The input is lowercased before comparison, so matching ignores case against the table
		// keywords. A null value throws NullReferenceException here.
		string text = value.ToLower();
		if (text == StringTable.GetString(1522926965))
		{
			result = global::Aspose.Css.Model.Type.LineBreak.Auto;
			return true;
		}
		if (text == StringTable.GetString(1522940377))
		{
			result = global::Aspose.Css.Model.Type.LineBreak.Loose;
			return true;
		}
		if (text == StringTable.GetString(1522927038))
		{
			result = global::Aspose.Css.Model.Type.LineBreak.Normal;
			return true;
		}
		if (text == StringTable.GetString(1522940365))
		{
			result = global::Aspose.Css.Model.Type.LineBreak.Strict;
			return true;
		}
		// Unrecognised text throws instead of returning false, so every return from this method is
		// true.
		throw new global::System.ArgumentException(StringTable.GetString(1522930929));
	}

}

/// <summary>
/// Bundles a font source, the font file options and the parsed font, with an optional link to a
/// parent context.
/// </summary>
internal class LayoutContext
{
	private FontSource source;

	private FontFile options;

	/// <summary>
	/// The constructor does not set the parent, so it stays null until SetParent is called, and a
	/// chain of parents ends at null.
	/// </summary>
	private LayoutContext parent;

	private TrueTypeFont layout;

	public LayoutContext(FontSource source, TrueTypeFont layout, FontFile options)
	{
		this.source = source;
		this.options = options;
		this.layout = layout;
	}

	public virtual StreamSource2 GetOutput()
	{
		return source.GetSource();
	}

	/// <summary>
	/// The base version ignores the index and returns the same source as GetOutput. It is virtual,
	/// so derived contexts can choose a source per index.
	/// </summary>
	public virtual StreamSource2 GetOutputAt(int index)
	{
		return source.GetSource();
	}

	public FontFile GetOptions()
	{
		return options;
	}

	public TrueTypeFont GetLayout()
	{
		return layout;
	}

	internal LayoutContext GetParent()
	{
		return parent;
	}

	internal void SetParent(LayoutContext parent)
	{
		this.parent = parent;
	}

	internal FontSource GetSource()
	{
		return source;
	}

	/// <summary>
	/// Returns the zero value of OrderKind unless a derived class overrides it.
	/// </summary>
	public virtual OrderKind GetFlags()
	{
		return default(OrderKind);
	}
}

internal sealed class PsdExporterDescriptor : global::SelneNo.IImageExporterDescriptor, global::SelneNo.IImageDescriptor
{
	internal PsdExporterDescriptor()
	{
		// Each construction registers PSD options under an extension key in the registry.
		ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905285), new global::SelneNo.ImageOptions.PsdOptions(), global::SelneNo.FileFormat.Psd);
	}

	public global::SelneNo.FileFormat SupportedFormat => global::SelneNo.FileFormat.Psd;

	public bool CanExport(global::SelneNo.Image image, global::SelneNo.ImageOptionsBase options)
	{
		// Both conditions are required: the options must be PsdOptions and the image must not be
		// null.
		return options is global::SelneNo.ImageOptions.PsdOptions && image != null;
	}

	public global::SelneNo.IImageExporter CreateInstance()
	{
		// Each call returns a new exporter, so no exporter state is shared between exports.
		return new PsdExporter();
	}
}

/// <summary>
/// Takes a captured image and writes a page through the vector page renderer and the DXF writer.
/// Direct image export is refused.
/// </summary>
[Label]
internal sealed class PsdRasterExporter : ImageExporterBase
{
	/// <summary>
	/// CaptureImage sets this field and ExportPage reads it, so CaptureImage must run first for the
	/// same export. The instance holds only one image at a time.
	/// </summary>
	private global::SelneNo.Image capturedImage;

	public PsdRasterExporter()
		: base()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	protected override string GetDescriptorName()
	{
		return StringTable.GetString(1522906974);
	}

	protected override ExportMode GetFormatKind()
	{
		return ExportMode.Dxf;
	}

	protected override bool CanExportImage(global::SelneNo.Image image, global::SelneNo.ImageOptionsBase options)
	{
		// This exporter always reports that it cannot export an image directly.
		return false;
	}

	protected override bool IsRasterFormat()
	{
		return true;
	}

	protected override void ExportVectorImage(global::SelneNo.Image image, global::System.IO.Stream stream, global::SelneNo.ImageOptionsBase options, global::SelneNo.Rectangle bounds)
	{
		throw new global::System.NotSupportedException();
	}

	protected override void CaptureImage(global::SelneNo.Image image, global::System.IO.Stream stream, global::SelneNo.ImageOptionsBase options, RenderHost.ExportContext specifiedFonts, global::SelneNo.Rectangle bounds, bool vectorWithRaster)
	{
		capturedImage = image;
	}

	protected override void ExportPage(RenderHost.ExportContext context, global::Aspose.Rendering.GarmenixPage garmenixPage, global::System.IO.Stream stream, global::SelneNo.ImageOptionsBase options, global::SelneNo.Rectangle bounds)
	{
		// The background stays ArgbColor.Default when there are no rasterization options;
		// otherwise it is taken from their colour through ToArgb.
		ArgbColor backgroundColor = ArgbColor.Default;
		if (options.VectorRasterizationOptions != null)
		{
			backgroundColor = new ArgbColor(options.VectorRasterizationOptions.BackgroundColor.ToArgb());
		}
		// The captured image is rendered into the page first, because the converter reads that
		// filled page.
		new VectorPageRenderer(capturedImage, garmenixPage, backgroundColor).CreatePage(options.VectorRasterizationOptions, default(global::SelneNo.Rectangle), null);
		DxfPageConverter converter = new DxfPageConverter(new global::Aspose.Rendering.GarmenixPage[1] { garmenixPage });
		// The cast needs the options to be DxfOptions at run time, and any other options type
		// throws InvalidCastException.
		EldeTix value = converter.Convert((global::SelneNo.ImageOptions.DxfOptions)options);
		CadDxfWriter writer = new CadDxfWriter(stream, value, CodePage2.Default);
		writer.Finish();
	}
}

/// <summary>
/// Turns vector render pages into raster images in tiles sized to fit memory, with fallbacks for
/// image creation and for tiles that are too large.
/// </summary>
internal static class VectorRasterizationHelper
{
	/// <summary>
	/// The raster is marked as modified before saving, and it is disposed when the method returns,
	/// so the caller gets only its width and height.
	/// </summary>
	public static global::SelneNo.Size RenderToStream(object callbackState, NeverEqualComparer argbColors, global::Aspose.Rendering.GarmenixPage garmenixPage, global::System.IO.Stream stream, global::SelneNo.ImageOptionsBase imageOptions, bool periodicUpdate, MemoryTracker loadOptions)
	{
		using (global::SelneNo.RasterImage rasterImage = RasterizeInTiles(callbackState, argbColors, garmenixPage, imageOptions, periodicUpdate, loadOptions))
		{
			rasterImage.SetModified(true);
			rasterImage.Save(stream, imageOptions);
			return new global::SelneNo.Size(rasterImage.Width, rasterImage.Height);
		}
	}

	public static global::SelneNo.RasterImage RasterizeVectorImage(global::SelneNo.VectorImage vectorImage, global::SelneNo.ImageOptionsBase imageOptions, global::SelneNo.Rectangle boundsRectangle)
	{
		// The render page exists only for the rasterization and is disposed afterwards.
		using (global::Aspose.Rendering.GarmenixPage garmenixPage = vectorImage.CreateRenderPage(imageOptions, ExportMode.Raster, boundsRectangle))
		{
			// An empty background colour switches on filling: the flag travels down to
			// RenderPixels, which turns fully zero pixels white.
			bool periodicUpdate = imageOptions.VectorRasterizationOptions.BackgroundColor.IsEmpty;
			if (vectorImage.GetMemoryTracker().IsLimited())
			{
				global::SelneNo.ImageOptionsBase imageOptionsBase = imageOptions.Clone();
				if (imageOptionsBase.BufferSizeHint > vectorImage.BufferSizeHint || imageOptionsBase.BufferSizeHint <= 0)
				{
					imageOptionsBase.BufferSizeHint = vectorImage.BufferSizeHint;
				}
			}
			return RasterizeInTiles(vectorImage.GetProgressState(), vectorImage.ValueComparer, garmenixPage, imageOptions, periodicUpdate, vectorImage.GetMemoryTracker());
		}
	}

	public static void SaveAsBitmap(global::SelneNo.VectorImage vectorImage, global::SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions, global::System.IO.Stream stream)
	{
		// The whole page is rendered as one tile starting at the origin at its full pixel size, so
		// this path does not tile.
		global::Aspose.Rendering.GarmenixPage garmenixPage = vectorImage.CreateRenderPage(vectorRasterizationOptions, ExportMode.Raster, global::SelneNo.Rectangle.Empty);
		using (Bitmap bitmap = RenderBitmap(garmenixPage, vectorRasterizationOptions, vectorImage.GetProgressState(), new global::SelneNo.Rectangle(0, 0, garmenixPage.GetPixelWidth(), garmenixPage.GetPixelHeight()), vectorImage.GetMemoryTracker()))
		{
			// The output is always BMP, whatever the options say.
			bitmap.Save(stream, global::System.Drawing.Imaging.ImageFormat.Bmp);
		}
	}

	/// <summary>
	/// Maps page content onto a canvas: it scales the source bounds or viewBox to a target size,
	/// renders the vector image, and then applies the offset and an optional clip.
	/// </summary>
	public static void ApplyPageTransform(global::Aspose.Rendering.GarmenixCanvas canvas, float width, float height, float offsetX, float offsetY, float dpi, global::SelneNo.RectangleF bounds, global::SelneNo.RectangleF viewBox, global::SelneNo.VectorImage vectorImage)
	{
		// From here on, the target size and both offsets are in the units returned by the
		// pixel-to-points conversion at the given dpi.
		float scaledWidth = (float)UnitConverter2.PixelsToPointsAtDpi(width, dpi);
		float scaledHeight = (float)UnitConverter2.PixelsToPointsAtDpi(height, dpi);
		offsetX = (float)UnitConverter2.PixelsToPointsAtDpi(offsetX, dpi);
		offsetY = (float)UnitConverter2.PixelsToPointsAtDpi(offsetY, dpi);
		// The viewBox is used only when both its width and its height are non-zero; otherwise the
		// bounds give the source size.
		bool hasViewBox = viewBox.Width != 0f && viewBox.Height != 0f;
		float sourceWidth = ((!hasViewBox) ? bounds.Width : viewBox.Width);
		float sourceHeight = ((!hasViewBox) ? bounds.Height : viewBox.Height);
		// For example, a target width of 150 and a source width of 300 give scaleX = 0.5.
		float scaleX = scaledWidth / sourceWidth;
		float scaleY = scaledHeight / sourceHeight;
		Transform2D transform = new Transform2D();
		// Both steps use Prepend, so the translation by minus the bounds origin is placed ahead of
		// the scale.
		transform.Scale(scaleX, scaleY, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
		transform.Translate(0f - bounds.X, 0f - bounds.Y, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
		// With no transform on the canvas, this one is set directly; otherwise it is multiplied
		// into the existing one in Append order.
		if (canvas.GetTransform() == null)
		{
			canvas.SetTransform(transform);
		}
		else
		{
			canvas.GetTransform().Multiply(transform, global::System.Drawing.Drawing2D.MatrixOrder.Append);
		}
		// The image scale compares the target pixel size with the vector image size. For example,
		// a width of 200 against an image width of 100 gives 2.
		float imageScaleX = width / vectorImage.Width;
		float imageScaleY = height / vectorImage.Height;
		transform = new Transform2D(imageScaleX, 0f, 0f, imageScaleY, 0f, 0f);
		vectorImage.RenderToCanvas(canvas, new global::SelneNo.RectangleF(0f, 0f, scaledWidth, scaledHeight), transform);
		// The viewBox shift uses the same scale factors, and it is appended after the render call
		// together with the offset translation.
		if (hasViewBox)
		{
			canvas.GetTransform().Translate(0f - viewBox.X * scaleX, 0f - viewBox.Y * scaleY, global::System.Drawing.Drawing2D.MatrixOrder.Append);
		}
		canvas.GetTransform().Translate(offsetX, offsetY, global::System.Drawing.Drawing2D.MatrixOrder.Append);
		// A clip is applied only when an offset is positive. It covers the target rectangle at
		// that offset, and any existing clip is first fitted to that rectangle.
		if (offsetX > 0f || offsetY > 0f)
		{
			if (canvas.GetClip() == null)
			{
				canvas.SetClip(global::Aspose.Rendering.GarmenixPath.FromRectangle(new global::System.Drawing.RectangleF(offsetX, offsetY, scaledWidth, scaledHeight)));
			}
			else
			{
				canvas.SetClip(PathBoundsHelper.FitPathToRect(canvas.GetClip(), new global::System.Drawing.RectangleF(offsetX, offsetY, scaledWidth, scaledHeight)));
			}
			// The clip is given the inverse of the final canvas transform.
			canvas.GetClip().SetTransform(canvas.GetTransform().Inverse());
		}
	}

	/// <summary>
	/// First tries an external renderer. Otherwise it creates a target image and fills it strip by
	/// strip, tile by tile, halving the strip height whenever a tile fails.
	/// </summary>
	public static global::SelneNo.RasterImage RasterizeInTiles(object callbackState, NeverEqualComparer argbColors, global::Aspose.Rendering.GarmenixPage garmenixPage, global::SelneNo.ImageOptionsBase imageOptions, bool periodicUpdate, MemoryTracker loadOptions)
	{
		// When the external renderer succeeds, its image is attached and returned, and tiling is
		// skipped.
		if (TryRenderExternal(garmenixPage, out var renderedImage))
		{
			AttachImage(renderedImage, loadOptions, callbackState, argbColors);
			return renderedImage;
		}
		global::SelneNo.RasterImage rasterImage = CreateTargetImage(callbackState, argbColors, imageOptions, garmenixPage.GetPixelWidth(), garmenixPage.GetPixelHeight(), loadOptions);
		// Tiles are at most 25000 pixels wide at 4 bytes per pixel. A strip uses at most 268435456
		// bytes, which is 256 MiB. For example, a width of 25000 gives 100000 bytes per row and
		// 2684 rows.
		int tileWidth = global::System.Math.Min(garmenixPage.GetPixelWidth(), 25000);
		int bytesPerRow = tileWidth * 4;
		long maxRows = 268435456L / bytesPerRow;
		// A memory limit, in MiB since it is multiplied by 1048576, caps the rows further, and the
		// long arithmetic avoids int overflow. For example, a limit of 100 at 100000 bytes per row
		// gives 1048 rows.
		if (loadOptions != null && loadOptions.GetMemoryLimit() > 0)
		{
			maxRows = global::System.Math.Min(maxRows, (long)loadOptions.GetMemoryLimit() * 1048576L / bytesPerRow);
		}
		int heightStep = (int)global::System.Math.Min(garmenixPage.GetPixelHeight(), maxRows);
		global::SelneNo.Rectangle rectangle = new global::SelneNo.Rectangle(0, 0, tileWidth, heightStep);
		int top = 0;
		// top moves forward only after a whole strip has finished, so a failed strip is retried at
		// the same top.
		while (top < garmenixPage.GetPixelHeight())
		{
			int left = 0;
			// Each strip starts again at the left edge with the full tile width, while the height
			// keeps any earlier halving.
			rectangle.X = left;
			rectangle.Width = tileWidth;
			try
			{
				// The last strip is clamped to the rows that remain. For example, a page 3000 rows
				// high with a step of 2684 gets a second strip of 316 rows.
				rectangle.Height = global::System.Math.Min(rectangle.Height, garmenixPage.GetPixelHeight() - top);
				while (left < garmenixPage.GetPixelWidth())
				{
					// The last column is clamped to the pixels that remain in the row.
					rectangle.Width = global::System.Math.Min(rectangle.Width, garmenixPage.GetPixelWidth() - left);
					int[] argbPixels = RenderTile(callbackState, rectangle, garmenixPage, imageOptions.VectorRasterizationOptions, periodicUpdate, rasterImage.GetMemoryTracker());
					rasterImage.SaveArgb32Pixels(rectangle, argbPixels);
					left += rectangle.Width;
					rectangle.X = left;
				}
				top += rectangle.Height;
				rectangle.Y = top;
			}
			catch (global::System.Exception ex)
			{
				// An ArgumentException, including the one RenderBitmap rethrows, or an
				// OutOfMemoryException halves the strip height, and the whole strip is rendered
				// again from the left, even tiles that were already saved. A height below 2 cannot
				// be halved, so the exception is rethrown. Any other exception propagates.
				if (ex is global::System.ArgumentException || ex is global::System.OutOfMemoryException)
				{
					if (rectangle.Height < 2)
					{
						throw;
					}
					rectangle.Height /= 2;
					continue;
				}
				throw;
			}
		}
		return rasterImage;
	}

	/// <summary>
	/// The bitmap width and height reported by RenderPixels are not needed here and are dropped.
	/// </summary>
	private static int[] RenderTile(object callbackState, global::SelneNo.Rectangle tile, global::Aspose.Rendering.GarmenixPage garmenixPage, global::SelneNo.ImageOptions.VectorRasterizationOptions options, bool fillTransparent, MemoryTracker memoryTracker)
	{
		int width;
		int height;
		return RenderPixels(garmenixPage, options, fillTransparent, callbackState, tile, memoryTracker, out width, out height);
	}

	private static Bitmap RenderBitmap(global::Aspose.Rendering.GarmenixPage garmenixPage, global::SelneNo.ImageOptions.VectorRasterizationOptions options, object callbackState, global::SelneNo.Rectangle tile, MemoryTracker memoryTracker)
	{
		Bitmap result;
		try
		{
			// The bitmap is 32-bit ARGB at 96 dpi. With PageUnit set to Point, which is 1/72 inch,
			// one pixel is 0.75 points.
			Bitmap bitmap = new Bitmap(tile.Width, tile.Height, global::System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			bitmap.SetResolution(96f, 96f);
			Graphics graphics = Graphics.FromImage(bitmap);
			try
			{
				// The bitmap is cleared only when a background is set; otherwise it starts with
				// all pixels zero.
				if (options != null && options.BackgroundColor != global::SelneNo.Color.Empty)
				{
					global::System.Drawing.Color color = global::System.Drawing.Color.FromArgb(options.BackgroundColor.ToArgb());
					graphics.Clear(color);
				}
				graphics.PageUnit = GraphicsUnit.Point;
				if (options != null)
				{
					// The option values are cast directly to the GDI+ enums, so their numbers must
					// match the GDI+ values.
					graphics.TextRenderingHint = (global::System.Drawing.Text.TextRenderingHint)options.TextRenderingHint;
					graphics.SmoothingMode = (global::System.Drawing.Drawing2D.SmoothingMode)options.SmoothingMode;
				}
				GdiRenderer renderer = new GdiRenderer();
				renderer.outputBitmap = bitmap;
				renderer.imageRasterizer = new RasterImageWrapper(callbackState, memoryTracker);
				// The tile origin is negated and scaled by 0.75 into points, which shifts the page
				// so the tile's top-left corner lands at the bitmap origin. For example, tile.X =
				// 1000 gives -750.
				renderer.ComputeFitScale(garmenixPage, garmenixPage.GetPageSize(), graphics, (float)(-tile.X) * 0.75f, (float)(-tile.Y) * 0.75f, garmenixPage.GetPageSize().Width, garmenixPage.GetPageSize().Height);
			}
			finally
			{
				// The Graphics object is released here, and the caller takes ownership of the
				// returned bitmap.
				graphics?.Dispose();
			}
			result = bitmap;
		}
		catch (global::System.ArgumentException ex)
		{
			// The exception is rethrown with the page pixel size and the original message, keeping
			// the original as its inner exception. It is still an ArgumentException, so the
			// halving in RasterizeInTiles still applies.
			throw new global::System.ArgumentException(string.Format(StringTable.GetString(1523032768), garmenixPage.GetPixelWidth(), garmenixPage.GetPixelHeight(), ex.Message), ex);
		}
		return result;
	}

	private static int[] RenderPixels(global::Aspose.Rendering.GarmenixPage garmenixPage, global::SelneNo.ImageOptions.VectorRasterizationOptions options, bool fillTransparent, object callbackState, global::SelneNo.Rectangle tile, MemoryTracker memoryTracker, out int width, out int height)
	{
		int[] pixels;
		using (Bitmap bitmap = RenderBitmap(garmenixPage, options, callbackState, tile, memoryTracker))
		{
			width = bitmap.Width;
			height = bitmap.Height;
			pixels = new int[width * height];
			BitmapPixelCopier.ReadArgbPixels(bitmap, pixels);
		}
		// Filling runs on the copied array after the bitmap has been released.
		if (fillTransparent)
		{
			FillTransparentWithWhite(pixels);
		}
		return pixels;
	}

	private static global::SelneNo.RasterImage CreateTargetImage(object callbackState, NeverEqualComparer comparer, global::SelneNo.ImageOptionsBase options, int width, int height, MemoryTracker memoryTracker)
	{
		global::SelneNo.RasterImage rasterImage;
		try
		{
			// The options are cloned so that the caller's options are not changed, and the clone
			// is disposed once the image has been created.
			using (global::SelneNo.ImageOptionsBase imageOptionsBase = options.Clone())
			{
				// The target image is backed by a temporary file stream and marked as an internal
				// target.
				imageOptionsBase.Source = new global::SelneNo.Sources.StreamSource(new TempFileStream(), true);
				imageOptionsBase.IsInternalTarget = true;
				rasterImage = (global::SelneNo.RasterImage)global::SelneNo.Image.Create(imageOptionsBase, width, height);
			}
		}
		catch (global::SelneNo.CoreExceptions.ImageCreateException)
		{
			// If image creation fails, a cached raster of the same size is used instead.
			rasterImage = new CachedRasterImage(null, width, height);
		}
		AttachImage(rasterImage, memoryTracker, callbackState, comparer);
		return rasterImage;
	}

	private static void AttachImage(global::SelneNo.RasterImage image, MemoryTracker memoryTracker, object callbackState, NeverEqualComparer comparer)
	{
		// The memory tracker must not be null here, because a child tracker is created from it.
		image.SetMemoryTracker(memoryTracker.CreateChild(0));
		image.NotifyValueChanged(callbackState);
		image.CanReuseFor(comparer);
		image.SetModified(true);
	}

	/// <summary>
	/// Only the value 0, with every channel and alpha at zero, is replaced. Semi-transparent pixels
	/// and transparent pixels with colour are left as they are.
	/// </summary>
	private static void FillTransparentWithWhite(int[] pixels)
	{
		int white = ColorUtils.GetWhiteArgb();
		for (int i = 0; i < pixels.Length; i++)
		{
			if (pixels[i] == 0)
			{
				pixels[i] = white;
			}
		}
	}

	private static bool TryRenderExternal(global::Aspose.Rendering.GarmenixPage garmenixPage, out global::SelneNo.RasterImage image)
	{
		// Slot 1 is the output slot, which the invoked function fills with the rendered image.
		object[] arguments = new object[2] { garmenixPage, null };
		ResourceInvoker engine = ScriptResourceLoader.GetSharedEngine();
		global::System.IO.Stream resource = ScriptResourceLoader.GetResourceStream();
		try
		{
			return (bool)engine.InvokeFunction(resource, "\\&-#\"`5TaZ", arguments);
		}
		finally
		{
			// The image is read in the finally block, so the out parameter is assigned on every
			// path, including when the call throws.
			image = (global::SelneNo.RasterImage)arguments[1];
		}
	}

	/// <summary>
	/// Loads the pixels of an area, turns fully zero pixels white, and stores them back.
	/// </summary>
	private sealed class BackgroundFillTileProcessor : PixelStrideBase
	{
		private readonly global::SelneNo.RasterImage image;

		public BackgroundFillTileProcessor(global::SelneNo.RasterImage image)
			: base(image.GetMemoryTracker())
		{
			this.image = image;
		}

		public override void Process(global::SelneNo.Rectangle area)
		{
			int[] pixels = image.LoadArgb32Pixels(area);
			FillTransparentWithWhite(pixels);
			image.SaveArgb32Pixels(area, pixels);
		}

		public override ulong GetTotalSize()
		{
			return 4uL;
		}
	}
}

/// <summary>
/// Holds four edge transfer functions that are set separately, and each stays null until it is set.
/// </summary>
internal sealed class BorderSet2 : SizedFilter
{
	private ComponentTransferFunction topEdge;

	private ComponentTransferFunction rightEdge;

	private ComponentTransferFunction bottomEdge;

	private ComponentTransferFunction leftEdge;

	public BorderSet2()
		: base()
	{
	}

	public ComponentTransferFunction GetTopEdge()
	{
		return topEdge;
	}

	public void SetTopEdge(ComponentTransferFunction value)
	{
		topEdge = value;
	}

	public ComponentTransferFunction GetRightEdge()
	{
		return rightEdge;
	}

	public void SetRightEdge(ComponentTransferFunction value)
	{
		rightEdge = value;
	}

	public ComponentTransferFunction GetBottomEdge()
	{
		return bottomEdge;
	}

	public void SetBottomEdge(ComponentTransferFunction value)
	{
		bottomEdge = value;
	}

	public ComponentTransferFunction GetLeftEdge()
	{
		return leftEdge;
	}

	public void SetLeftEdge(ComponentTransferFunction value)
	{
		leftEdge = value;
	}
}

/// <summary>
/// Instances come only from Create. Each getter reads a property from the style and wraps it in a
/// CssTypeValue.
/// </summary>
internal sealed class RestSpacingValue : StyleResolverBase
{
	private RestSpacingValue(ComputedStyle style)
		: base(style)
	{
	}

	internal static RestSpacingValue Create(ComputedStyle style)
	{
		return new RestSpacingValue(style);
	}

	public CssTypeValue GetRestAfter()
	{
		return CssTypeValue.Create(GetPropertyValue(CssProperty2.RestAfter));
	}

	public CssTypeValue GetRestBefore()
	{
		return CssTypeValue.Create(GetPropertyValue(CssProperty2.RestBefore));
	}

}

internal sealed class ImageNodeElement : ElementBase
{
	private MemoryStream dataStream;

	private Transform2D transform;

	/// <summary>
	/// The bounds stay Empty until SetBounds is called, and that value is still written as an
	/// attribute.
	/// </summary>
	private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

	public ImageNodeElement(RenderContext3 context)
		: base(context)
	{
	}

	/// <summary>
	/// Entries are written in this order: the base attributes, two fixed entries, the value 1, the
	/// bounds, an optional transform, and then the resources.
	/// </summary>
	internal override void WriteAttributes(IndexTableWriter writer)
	{
		base.WriteAttributes(writer);
		writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522555805));
		writer.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522555778));
		writer.WriteEntry(StringTable.GetString(1522555510), 1);
		writer.WriteEntry(StringTable.GetString(1522555494), bounds);
		if (transform != null)
		{
			writer.WriteEntry(StringTable.GetString(1522555498), transform);
		}
		EnvironmentInfo.GetCurrent().WriteResources(writer, StringTable.GetString(1522555480));
	}

	public override void WriteContent(IndexTableWriter writer)
	{
		// GetBuffer can be longer than the data, so only the first Length bytes are used. The data
		// stream must be set before this call. GetBuffer throws UnauthorizedAccessException when
		// the MemoryStream's buffer is not exposable.
		SetContent(dataStream.GetBuffer(), 0, (int)dataStream.Length);
		base.WriteContent(writer);
	}

	internal System.Drawing.RectangleF GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(System.Drawing.RectangleF value)
	{
		bounds = value;
	}

	internal Transform2D GetTransform()
	{
		return transform;
	}

	internal void SetTransform(Transform2D value)
	{
		transform = value;
	}

	internal MemoryStream GetDataStream()
	{
		return dataStream;
	}

	internal void SetDataStream(MemoryStream value)
	{
		dataStream = value;
	}

}

[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
internal static class StringBuilderExtensions
{
	/// <summary>
	/// Appends the tail of value starting at startIndex. For example, "abcdef" with 2 appends
	/// "cdef". A startIndex equal to the length appends nothing, and a larger one throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	internal static global::System.Text.StringBuilder AppendFrom(global::System.Text.StringBuilder builder, string value, int startIndex)
	{
		return builder.Append(value, startIndex, value.Length - startIndex);
	}

}

/// <summary>
/// Composites ARGB source pixels onto destination pixels with a difference blend, scaled by a
/// global opacity.
/// </summary>
internal sealed class PixelBlender
{
	public PixelBlender()
		: base()
	{
	}

	public static int BlendPixels(int[] destination, int destinationIndex, int[] source, int sourceIndex, int count, byte opacity)
	{
		// Throws when either run would go past the end of its array.
		if (destinationIndex + count > destination.Length || sourceIndex + count > source.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522900602));
		}
		// Opacity from 0 to 255 becomes a factor, so 255 gives 1.0 and 128 gives about 0.502.
		float opacityFactor = (float)(int)opacity / 255f;
		int sourcePosition = sourceIndex;
		int destinationPosition = destinationIndex;
		int processed = 0;
		while (processed < count)
		{
			int sourcePixel = source[sourcePosition];
			// The shift leaves a non-zero value exactly when the alpha byte is non-zero, so a
			// fully transparent source pixel leaves the destination unchanged.
			if ((sourcePixel >> 24) != 0)
			{
				int destinationPixel = destination[destinationPosition];
				float sourceAlpha = (float)((sourcePixel >> 24) & 0xFF) / 255f;
				float sourceRed = (float)((sourcePixel >> 16) & 0xFF) / 255f;
				float sourceGreen = (float)((sourcePixel >> 8) & 0xFF) / 255f;
				float sourceBlue = (float)(sourcePixel & 0xFF) / 255f;
				float destinationAlpha = (float)((destinationPixel >> 24) & 0xFF) / 255f;
				float destinationRed = (float)((destinationPixel >> 16) & 0xFF) / 255f;
				float destinationGreen = (float)((destinationPixel >> 8) & 0xFF) / 255f;
				float destinationBlue = (float)(destinationPixel & 0xFF) / 255f;
				// The result alpha is the union of the effective source alpha and the destination
				// alpha.
				float effectiveAlpha = opacityFactor * sourceAlpha;
				float redDifference = Difference(destinationRed, sourceRed);
				float greenDifference = Difference(destinationGreen, sourceGreen);
				float blueDifference = Difference(destinationBlue, sourceBlue);
				float resultAlpha = effectiveAlpha + destinationAlpha - effectiveAlpha * destinationAlpha;
				// The cast to byte truncates, so 0.999 × 255 gives 254.
				byte alpha = (byte)(resultAlpha * 255f);
				// For example, an opaque red source over opaque white with opacity 255 gives
				// differences of 0, 1 and 1, and therefore opaque cyan.
				byte red = (byte)(BlendChannel(destinationAlpha, sourceAlpha, resultAlpha, destinationRed, sourceRed, redDifference) * 255f);
				byte green = (byte)(BlendChannel(destinationAlpha, sourceAlpha, resultAlpha, destinationGreen, sourceGreen, greenDifference) * 255f);
				byte blue = (byte)(BlendChannel(destinationAlpha, sourceAlpha, resultAlpha, destinationBlue, sourceBlue, blueDifference) * 255f);
				destination[destinationPosition] = ((int)alpha << 24) | ((int)red << 16) | ((int)green << 8) | blue;
			}
			processed++;
			sourcePosition++;
			destinationPosition++;
		}
		// The method always returns count, including pixels it skipped.
		return count;
	}

	public static int BlendPixels(global::System.Collections.Generic.IList<int> destination, int destinationIndex, int[] source, int sourceIndex, int count, byte opacity)
	{
		if (destination is int[] destinationArray)
		{
			return BlendPixels(destinationArray, destinationIndex, source, sourceIndex, count, opacity);
		}
		int destinationPosition = destinationIndex;
		int sourcePosition = sourceIndex;
		// Destination values are read in chunks of up to 1024, blended, and written back, with
		// both positions moving forward by each chunk's length.
		foreach (int[] chunk in ArrayCopier.ReadChunks(destination, destinationIndex, count, 1024))
		{
			BlendPixels(chunk, 0, source, sourcePosition, chunk.Length, opacity);
			ArrayCopier.WriteChunk(chunk, 0L, destination, (long)destinationPosition, (long)chunk.Length);
			destinationPosition += chunk.Length;
			sourcePosition += chunk.Length;
		}
		return count;
	}

	/// <summary>
	/// Adds the source-only, overlap (blended) and destination-only contributions, divides by the
	/// result alpha, and clamps the result to the range 0 to 1.
	/// </summary>
	private static float BlendChannel(float destinationAlpha, float sourceAlpha, float resultAlpha, float destinationValue, float sourceValue, float blendedValue)
	{
		float value = (sourceAlpha * (1f - destinationAlpha) * sourceValue + sourceAlpha * destinationAlpha * blendedValue + (1f - sourceAlpha) * destinationAlpha * destinationValue) / resultAlpha;
		if (value < 0f)
		{
			value = 0f;
		}
		else if (value > 1f)
		{
			value = 1f;
		}
		return value;
	}

	/// <summary>
	/// Returns the absolute difference between the two values.
	/// </summary>
	private static float Difference(float first, float second)
	{
		if (first > second)
		{
			return first - second;
		}
		return second - first;
	}
}

/// <summary>
/// Describes a property that is not inherited, with one keyword mapped to None, which is also its
/// initial value.
/// </summary>
internal sealed class CueBeforeProperty : BlendModeBase
{
	private static NamedDictionary<ValueCodeBase> valueMap;

	static CueBeforeProperty()
	{
		valueMap = new NamedDictionary<ValueCodeBase>();
		valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
	}

	public CueBeforeProperty()
		: base()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string PropertyName()
	{
		return StringTable.GetString(1522936119);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 ValueCategory()
	{
		return CssProperty2.CueBefore;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsInheritable()
	{
		return false;
	}

	public override ValueCodeBase InitialValue()
	{
		return CssValues.CssValueSet.None;
	}

	public override NamedDictionary<ValueCodeBase> ValueMap()
	{
		return valueMap;
	}

}

internal abstract class MetaImageContainer : MetaImageHandler<global::SelneNo.FileFormats.Emf.MetaImage>, global::System.IDisposable
{
	private global::SelneNo.StreamContainer originalContainer;

	private global::SelneNo.FileFormats.Emf.MetaImage metaImage;

	private global::SelneNo.StreamContainer streamContainer;

	/// <summary>
	/// This flag decides whether SaveConverted swaps in a temporary container and whether Dispose
	/// disposes the current container.
	/// </summary>
	private bool owningStream;

	public MetaImageContainer(global::SelneNo.FileFormats.Emf.MetaImage metaImage, global::SelneNo.StreamContainer streamContainer, bool owningStream)
	{
		SetMetaImage(metaImage);
		SetStreamContainer(streamContainer);
		SetOwningStream(owningStream);
	}

	public global::SelneNo.FileFormats.Emf.MetaImage GetMetaImage()
	{
		return metaImage;
	}

	public void SetMetaImage(global::SelneNo.FileFormats.Emf.MetaImage value)
	{
		metaImage = value;
	}

	public global::SelneNo.StreamContainer GetStreamContainer()
	{
		return streamContainer;
	}

	public void SetStreamContainer(global::SelneNo.StreamContainer value)
	{
		streamContainer = value;
	}

	public bool IsOwningStream()
	{
		return owningStream;
	}

	public void SetOwningStream(bool value)
	{
		owningStream = value;
	}

	/// <summary>
	/// Passes the image and the container together to a method in the shared engine's resource, and
	/// returns nothing.
	/// </summary>
	public static void NotifyHost(global::SelneNo.FileFormats.Emf.MetaImage metaImage, MetaImageContainer container)
	{
		object[] arguments = new object[2] { metaImage, container };
		ScriptResourceLoader.GetSharedEngine().InvokeMethod(ScriptResourceLoader.GetResourceStream(), "", arguments);
	}

	/// <summary>
	/// Acts only when owning the stream: it disposes the current container, puts the saved one back
	/// and clears the saved field. Outside SaveConverted the saved field is null, so the container
	/// becomes null.
	/// </summary>
	public void Dispose()
	{
		if (IsOwningStream())
		{
			GetStreamContainer()?.Dispose();
			SetStreamContainer(originalContainer);
			originalContainer = null;
		}
	}

	public void SaveConverted()
	{
		try
		{
			if (IsOwningStream())
			{
				// The caller's container is kept so it can be restored afterwards and can receive
				// the compressed result.
				originalContainer = GetStreamContainer();
				SetStreamContainer(new global::SelneNo.StreamContainer(new TempFileStream(null, true, global::System.IO.FileMode.OpenOrCreate, global::System.IO.FileAccess.ReadWrite, global::System.IO.FileShare.None), true));
			}
			// When owning the stream, processing writes into the temporary container; otherwise it
			// runs directly against the caller's container.
			ProcessRecord(GetMetaImage());
			if (IsOwningStream())
			{
				// The temporary stream is rewound so that compression reads it from the beginning.
				GetStreamContainer().Position = 0L;
				string prefix = StringTable.GetString(1522705630);
				global::SelneNo.FileFormat fileFormat = GetMetaImage().FileFormat;
				// The entry name is a fixed prefix followed by the lowercased format name.
				string text = prefix + fileFormat.ToString().ToLower();
				CompressedStreamUtil.WriteCompressed(GetStreamContainer().Stream, originalContainer.Stream, text);
			}
		}
		finally
		{
			// The finally block disposes the temporary container and restores the original even
			// when an exception is thrown; when the stream is not owned, Dispose does nothing.
			Dispose();
		}
	}
}
