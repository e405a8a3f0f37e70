/*
 * Provides helpers for the signing pipeline: handlers that add a text-effect watermark to
 * worksheets, place stamp images on slides and export presentation pages as an image, along with
 * option mappers, option holders and small codecs. The handlers take a context object and read the
 * document, the load and save options and the sign options from it, and the signing handlers raise
 * progress once per page. SignOptionsMapper turns digital-signing options into image-signing
 * options and picks the save password from the load and save options. ResourceBundle keeps one
 * static culture cache shared by all its instances, and VCardSerializer converts VCard objects to
 * and from line-based text using regular expressions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

/// <summary>
/// Writes selected presentation pages as a single image. The pages are chosen from the slide count,
/// rendered to a byte buffer, loaded back as an image and saved with options built from the
/// context's load and save options. An operation that is not a SignedDocumentContext, or whose save
/// options are not ExportImageSaveOptions, passes through without anything being written.
/// </summary>
internal sealed class ImageExporter3 : SingletonBase<ImageExporter3>, ISaveHandler
{
	private int pageIndex;
	public ImageExporter3()
	{
	}
	public int PageIndex
	{
		get
		{
			return pageIndex;
		}
		set
		{
			pageIndex = value;
		}
	}
	/// <summary>
	/// Saves into a stream that the context's output provider creates for the resolved extension,
	/// and returns null on every path.
	/// </summary>
	public object ExportImage(SignatureOperation operation)
	{
		if (operation is SignedDocumentContext)
		{
			SignedDocumentContext context = operation as SignedDocumentContext;
			ExportImageSaveOptions exportImageSaveOptions = context.GetSaveOptions() as ExportImageSaveOptions;
			if (exportImageSaveOptions != null)
			{
				List<int> pages = exportImageSaveOptions.SelectExportPages(((ICollection)context.GetPresentation().Slides).Count);
				byte[] buffer = DocumentLoader.ExportPresentationImages(context.GetPresentation(), exportImageSaveOptions, pages);
				// The rendered bytes are loaded back so that the image options can be built from
				// the actual image before saving.
				SelneNo.Image image = SelneNo.Image.Load(new MemoryStream(buffer));
				SelneNo.ImageOptionsBase imageOptions = ImagesSaveOptions.CreateImageOptions(context.GetLoadOptions(), context.GetSaveOptions(), image);
				string ext = ImagesSaveOptions.ResolveFormatName(exportImageSaveOptions.FileFormat, StringDecryptor.GetString(-2029206384));
				Stream stream = context.GetOutputProvider().CreateOutputStream(ext);
				image.Save(stream, imageOptions);
				image.Dispose();
				// The size is recorded after saving, so it includes the bytes just written.
				context.GetSaveOptions().TrackStreamSize(stream);
			}
		}
		return null;
	}
	/// <summary>
	/// Forwards to the three-argument overload with false as the state.
	/// </summary>
	public object ExportTo(Stream stream, SignatureOperation operation)
	{
		return ExportTo(stream, operation, false);
	}
	/// <summary>
	/// Runs the same steps as ExportImage but saves into the caller's stream. It returns
	/// operation.GetDocument(), which is read before the export runs, whether or not anything was
	/// written.
	/// </summary>
	public object ExportTo(Stream stream, SignatureOperation operation, object state)
	{
		object result = operation.GetDocument();
		if (operation is SignedDocumentContext)
		{
			SignedDocumentContext context = operation as SignedDocumentContext;
			ExportImageSaveOptions exportImageSaveOptions = context.GetSaveOptions() as ExportImageSaveOptions;
			if (exportImageSaveOptions != null)
			{
				List<int> pages = exportImageSaveOptions.SelectExportPages(((ICollection)context.GetPresentation().Slides).Count);
				byte[] buffer = DocumentLoader.ExportPresentationImages(context.GetPresentation(), exportImageSaveOptions, pages);
				SelneNo.Image image = SelneNo.Image.Load(new MemoryStream(buffer));
				SelneNo.ImageOptionsBase imageOptions = ImagesSaveOptions.CreateImageOptions(context.GetLoadOptions(), context.GetSaveOptions(), image);
				ImagesSaveOptions.ResolveFormatName(exportImageSaveOptions.FileFormat, StringDecryptor.GetString(-2029206384));
				image.Save(stream, imageOptions);
				image.Dispose();
				context.GetSaveOptions().TrackStreamSize(stream);
			}
		}
		return result;
	}
}
/// <summary>
/// Wraps a stream and XORs every byte read or written with a mask built from the key and the byte's
/// absolute position. Positioning and length are left to the base stream. Because XOR undoes
/// itself, bytes written at a position read back unchanged from that same position.
/// </summary>
internal sealed class XorStream : StreamBase
{
	private readonly int key;
	private readonly Stream baseStream;
	public XorStream(Stream stream, int streamKey)
	{
		baseStream = stream;
		key = streamKey;
	}
	public Stream GetBaseStream()
	{
		return baseStream;
	}
	public override bool CanRead
	{
		get
		{
			return GetBaseStream().CanRead;
		}
	}
	public override bool CanSeek
	{
		get
		{
			return GetBaseStream().CanSeek;
		}
	}
	public override bool CanWrite
	{
		get
		{
			return GetBaseStream().CanWrite;
		}
	}
	public override void Flush()
	{
		GetBaseStream().Flush();
	}
	public override long Length
	{
		get
		{
			return GetBaseStream().Length;
		}
	}
	public override long Position
	{
		get
		{
			return GetBaseStream().Position;
		}
		set
		{
			GetBaseStream().Position = value;
		}
	}
	/// <summary>
	/// The byte cast keeps only the low 8 bits of key XOR constant XOR position, so the mask
	/// repeats every 256 positions. For example, positions 5 and 261 get the same mask.
	/// </summary>
	private byte Transform(byte value, long position)
	{
		byte mask = (byte)(key ^ -559030707 ^ (int)(uint)position);
		return (byte)(value ^ mask);
	}
	public override void Write(byte[] buffer, int offset, int count)
	{
		// Position is read before writing so that each byte's mask matches the offset where it
		// lands in the base stream. The caller's buffer is not modified because the output goes
		// through a copy.
		long position = Position;
		byte[] array = new byte[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = Transform(buffer[i + offset], position + i);
		}
		GetBaseStream().Write(array, 0, count);
	}
	public override int Read(byte[] buffer, int offset, int count)
	{
		// Only the bytes actually read are transformed; after a short read, the rest of the
		// caller's buffer is left as it was.
		long position = Position;
		byte[] array = new byte[count];
		int read = GetBaseStream().Read(array, 0, count);
		for (int i = 0; i < read; i++)
		{
			buffer[i + offset] = Transform(array[i], position + i);
		}
		return read;
	}
	/// <summary>
	/// Maps 0, 1 and 2 to Begin, Current and End; any other origin throws ArgumentException.
	/// </summary>
	public override long Seek2(long offset, int origin)
	{
		SeekOrigin value;
		switch (origin)
		{
		case 0:
			value = SeekOrigin.Begin;
			break;
		case 1:
			value = SeekOrigin.Current;
			break;
		case 2:
			value = SeekOrigin.End;
			break;
		default:
			throw new ArgumentException();
		}
		return GetBaseStream().Seek(offset, value);
	}
	public override void SetLength2(long value)
	{
		GetBaseStream().SetLength(value);
	}
}
/// <summary>
/// Builds two per-index byte buffers from an ASCII key and a two-row lookup table, then produces
/// characters from those buffers by index. The key must have at least as many bytes as each buffer,
/// or indexing the key bytes throws. Encoding.ASCII turns characters outside ASCII into '?'.
/// </summary>
internal sealed class CharTable : SignatureCipher
{
	internal CharTable(string key) : base(key)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(key);
		for (int i = 0; i < BufferA().Length; i++)
		{
			// Each entry is the row 0 table value XOR (key byte minus 15).
			BufferA()[i] = (byte)((byte)(LookupTables.Table[0, i] ^ (int)(bytes[i] - 15)));
		}
		for (int j = 0; j < BufferB().Length; j++)
		{
			// Addition binds tighter than &, so this is (row 1 value + key byte) masked with 204,
			// which keeps only bits 2, 3, 6 and 7.
			BufferB()[j] = (byte)((byte)(LookupTables.Table[1, j] + bytes[j] & 204));
		}
	}
	/// <summary>
	/// XORs the text character at index with the BufferA byte, so text must be longer than index.
	/// </summary>
	internal override char ComputeFirstChar(string text, int index)
	{
		return (char)(BufferA()[index] ^ text[index]);
	}
	/// <summary>
	/// Ignores the text and ORs the BufferB byte with the row 1 table value at index.
	/// </summary>
	internal override char ComputeSecondChar(string text, int index)
	{
		return (char)(BufferB()[index] | LookupTables.Table[1, index]);
	}
	/// <summary>
	/// Indexes divisible by 3 (0, 3, 6, ...) take the XOR branch, where subtraction binds tighter
	/// than ^, giving BufferB ^ (table − 50). All other indexes use BufferB − table + 61.
	/// </summary>
	internal override char ComputeThirdChar(string text, int index)
	{
		char c = '0';
		if (index % 3 == 0)
		{
			c = (char)(BufferB()[index] ^ LookupTables.Table[1, index] - 50);
		}
		else
		{
			c = (char)(BufferB()[index] - LookupTables.Table[1, index] + 61);
		}
		return c;
	}
	internal override SignatureCipher CreateCipher(string key)
	{
		return new CharTable(key);
	}
}
internal static class SignOptionsMapper
{
	/// <summary>
	/// Builds image-signing options from digital-signing options. Cells options get a new
	/// CellsSignImageOptions in place of whatever CreateImageOptions returned. Other options keep
	/// that result, and a null result is returned as it is without copying anything.
	/// </summary>
	internal static SignImageOptions ToImageOptions(SignDigitalOptions signDigitalOptions)
	{
		SignImageOptions signImageOptions = signDigitalOptions.CreateImageOptions();
		CellsSignDigitalOptions cellsSignDigitalOptions = signDigitalOptions as CellsSignDigitalOptions;
		if (cellsSignDigitalOptions != null)
		{
			CellsSignImageOptions cellsSignImageOptions = new CellsSignImageOptions();
			cellsSignImageOptions.DocumentPageNumber = cellsSignDigitalOptions.DocumentPageNumber;
			// Zero means unset here: column, row, left and top are copied only when non-zero, so
			// the target keeps its own defaults otherwise.
			if (cellsSignDigitalOptions.ColumnNumber != 0)
			{
				cellsSignImageOptions.ColumnNumber = cellsSignDigitalOptions.ColumnNumber;
			}
			if (cellsSignDigitalOptions.RowNumber != 0)
			{
				cellsSignImageOptions.RowNumber = cellsSignDigitalOptions.RowNumber;
			}
			if (cellsSignDigitalOptions.Left != 0)
			{
				cellsSignImageOptions.Left = cellsSignDigitalOptions.Left;
			}
			if (cellsSignDigitalOptions.Top != 0)
			{
				cellsSignImageOptions.Top = cellsSignDigitalOptions.Top;
			}
			signImageOptions = cellsSignImageOptions;
		}
		if (signImageOptions != null)
		{
			signImageOptions.DocumentPageNumber = signDigitalOptions.DocumentPageNumber;
			signImageOptions.Appearance = signDigitalOptions.Appearance;
			signImageOptions.PagesSetup = signDigitalOptions.PagesSetup;
			signImageOptions.SetSignatureConfig(signDigitalOptions.GetSignatureConfig());
			signImageOptions.Width = signDigitalOptions.Width;
			signImageOptions.Height = signDigitalOptions.Height;
			// Left and Top are skipped for cells options because the block above already copied
			// them only when non-zero. Copying them again here would overwrite those defaults with
			// zero.
			if (cellsSignDigitalOptions == null)
			{
				signImageOptions.Left = signDigitalOptions.Left;
				signImageOptions.Top = signDigitalOptions.Top;
			}
			signImageOptions.LocationMeasureType = signDigitalOptions.LocationMeasureType;
			signImageOptions.SizeMeasureType = signDigitalOptions.SizeMeasureType;
			signImageOptions.MarginMeasureType = signDigitalOptions.MarginMeasureType;
			signImageOptions.RotationAngle = signDigitalOptions.RotationAngle;
			signImageOptions.ImageGuid = signDigitalOptions.ImageGuid;
			signImageOptions.ImageStream = signDigitalOptions.ImageStream;
			signImageOptions.HorizontalAlignment = signDigitalOptions.HorizontalAlignment;
			signImageOptions.VerticalAlignment = signDigitalOptions.VerticalAlignment;
			// The margin is set from Clone() rather than to the source's Margin object.
			signImageOptions.Margin = (Padding)signDigitalOptions.Margin.Clone();
			signImageOptions.Opacity = signDigitalOptions.Opacity;
			signImageOptions.SignAllPages = signDigitalOptions.SignAllPages;
		}
		return signImageOptions;
	}
	/// <summary>
	/// An explicit save password takes priority. Otherwise UseOriginalPassword reuses the load
	/// password, and failing both the result is empty. For example, an empty save password with
	/// UseOriginalPassword true returns the load password.
	/// </summary>
	internal static string ResolvePassword(LoadOptions loadOptions, SaveOptions saveOptions)
	{
		string result = string.Empty;
		if (!string.IsNullOrEmpty(saveOptions.Password))
		{
			result = saveOptions.Password;
		}
		else if (saveOptions.UseOriginalPassword)
		{
			result = loadOptions.Password;
		}
		return result;
	}
	internal static string ResolvePassword(SigningContext context)
	{
		return ResolvePassword(context.GetLoadOptions(), context.GetSaveOptions());
	}
}
/// <summary>
/// Adds a text-effect watermark shape to each selected worksheet of a workbook. The static fields
/// are the renderer's own defaults, which are passed to the options' value pickers.
/// </summary>
internal sealed class SignTextRenderer : SingletonBase<SignTextRenderer>, ISignHandler2
{
	public SignTextRenderer()
	{
	}
	internal static readonly double RightAngle = 90.0;
	internal static readonly double FullPercent = 100.0;
	internal static readonly double DefaultTransparency = 0.5;
	internal static readonly double DefaultRotation = 45.0;
	internal static readonly string DefaultFontFamily = StringDecryptor.GetString(-2029200249);
	internal static readonly int DefaultFontSize = 14;
	internal static readonly bool DefaultBold = false;
	internal static readonly bool DefaultItalic = false;
	internal static readonly bool DefaultUnderline = false;
	internal static readonly bool DefaultStrikeout = false;
	internal static readonly Color DefaultForeColor = Color.LightGray;
	internal static readonly Color DefaultBackColor = Color.FromArgb(0, 0, 0, 0);
	public void AddCellsText(SigningContext context, SignOptions signOptions)
	{
		CellsSignTextOptions cellsSignTextOptions = signOptions as CellsSignTextOptions;
		Aspose.Cells.Workbook workbook = context.GetDocument() as Aspose.Cells.Workbook;
		if (workbook != null)
		{
			// Page numbers are 1-based, hence the minus one, and progress is raised once per
			// worksheet.
			foreach (int pageNumber in signOptions.GetPageNumbers(workbook.Worksheets.Count))
			{
				Aspose.Cells.Worksheet worksheet = workbook.Worksheets[pageNumber - 1];
				RenderText(worksheet, cellsSignTextOptions);
				context.RaiseProgress();
			}
		}
	}
	/// <summary>
	/// Resolves colours, font, rotation and transparency from the options, and places a text-effect
	/// shape near the vertical middle of the first printed page. It then styles the shape's shadow,
	/// fill and outline.
	/// </summary>
	private void RenderText(Aspose.Cells.Worksheet worksheet, CellsSignTextOptions options)
	{
		Color foreColor = options.PickValue<Color>(DefaultForeColor, options.ForeColor, SignTextOptions.DefaultForeColor);
		Color backColor = options.PickValue<Color>(DefaultBackColor, options.BackgroundColor, SignTextOptions.DefaultBackgroundColor);
		Aspose.Cells.Drawing.Shape shape = null;
		int upperLeftRow = 0;
		// When there are no page breaks, the shape stays anchored at row 0.
		Aspose.Cells.CellArea[] printingPageBreaks = worksheet.GetPrintingPageBreaks(new Aspose.Cells.Rendering.ImageOrPrintOptions());
		if (printingPageBreaks != null && printingPageBreaks.Length > 0)
		{
			Aspose.Cells.CellArea cellArea = printingPageBreaks[0];
			double totalHeight = 0.0;
			for (int i = 0; i <= cellArea.EndRow; i++)
			{
				Aspose.Cells.Row row = worksheet.Cells.Rows[i];
				totalHeight += (double)row.Height;
			}
			// The anchor row is the first row whose running height exceeds half of the page total.
			// Example: four rows of height 15 give a total of 60 and a half of 30; the running
			// sums 15, 30 and 45 pick row 2, because 30 is not greater than 30.
			double halfHeight = totalHeight / 2.0;
			double currentHeight = 0.0;
			for (int i = 0; i <= cellArea.EndRow; i++)
			{
				Aspose.Cells.Row row = worksheet.Cells.Rows[i];
				currentHeight += (double)row.Height;
				if (currentHeight > halfHeight)
				{
					upperLeftRow = i;
					break;
				}
			}
		}
		int upperLeftColumn = 0;
		// Printable width is the paper width minus both margins, times 72 points per inch. For
		// example, 8.5 − 0.75 − 0.75 = 7 gives 504.
		double width = (worksheet.PageSetup.PaperWidth - worksheet.PageSetup.LeftMarginInch - worksheet.PageSetup.RightMarginInch) * 72.0;
		string fontFamily = options.PickValue<string>(DefaultFontFamily, options.Font.FontFamily, SignatureFont.DefaultFontFamily);
		int fontSize = options.PickValue<int>(DefaultFontSize, (int)options.Font.FontSize, (int)SignatureFont.DefaultFontSize);
		bool strikeout = options.SelectByFlag<bool>(DefaultStrikeout, options.Font.Strikeout, false);
		bool bold = options.SelectByFlag<bool>(DefaultBold, options.Font.Bold, false);
		bool italic = options.SelectByFlag<bool>(DefaultItalic, options.Font.Italic, false);
		// NeedsRefresh() is the flag that chooses between DefaultRotation and RotationAngle, and
		// the result is truncated to whole degrees.
		int rotation = (int)options.SelectByFlag<double>(options.NeedsRefresh(), DefaultRotation, options.RotationAngle);
		double transparency = options.PickValue<double>(DefaultTransparency, options.BackgroundTransparency, CellsSignTextOptions.DefaultBackgroundTransparency);
		// The shape is anchored at the computed row and at column 0, with offsets of 8 and 1, a
		// height of 130 and the printable width.
		shape = worksheet.Shapes.AddTextEffect(Aspose.Cells.Drawing.MsoPresetTextEffect.TextEffect1, options.Text, fontFamily, fontSize, bold, italic, upperLeftRow, 8, upperLeftColumn, 1, 130, (int)width);
		shape.TextOptions.IsStrikeout = strikeout;
		// Every TextShadow extension writes to the same ShadowEffect, so when there are several,
		// the last one's values remain.
		foreach (SignatureExtension extension in options.Extensions)
		{
			TextShadow textShadow = extension as TextShadow;
			if (textShadow != null)
			{
				Aspose.Cells.Drawing.ShadowEffect shadowEffect = shape.ShadowEffect;
				shadowEffect.Distance = textShadow.Distance;
				shadowEffect.Angle = textShadow.Angle;
				shadowEffect.Color.Color = textShadow.Color;
				shadowEffect.Transparency = (double)textShadow.Transparency;
			}
		}
		Aspose.Cells.Drawing.FillFormat fill = shape.Fill;
		fill.FillType = Aspose.Cells.Drawing.FillType.Solid;
		if (fill.SolidFill != null)
		{
			fill.SolidFill.Color = backColor;
		}
		Aspose.Cells.Drawing.LineFormat line = shape.Line;
		// The outline uses the fore colour, while the fill carries the background colour and the
		// transparency.
		line.FillType = Aspose.Cells.Drawing.FillType.Solid;
		line.SolidFill.Color = foreColor;
		fill.Transparency = transparency;
		// Rotations that are multiples of 360, such as 0 or 720, are skipped because they leave
		// the shape unturned; values such as 45 or -90 are applied.
		if (rotation != 0 && rotation % 360 != 0)
		{
			shape.RotationAngle = (double)rotation;
		}
		shape.ZOrderPosition = 0;
	}
}
/// <summary>
/// Applies every stamp option found in the context's sign options to a presentation. Other option
/// types, and documents that are not presentations, are skipped.
/// </summary>
internal sealed class SlidesStampSigner : SingletonBase<SlidesStampSigner>, ISignHandler
{
	public SlidesStampSigner()
	{
	}
	public void ApplyStamps(SigningContext context)
	{
		Aspose.Slides.Presentation presentation = context.GetDocument() as Aspose.Slides.Presentation;
		if (presentation != null)
		{
			foreach (SignOptions signOptions in context.GetSignOptions().GetItems())
			{
				SlidesStampSignOptions stampOptions = signOptions as SlidesStampSignOptions;
				if (stampOptions != null)
				{
					try
					{
						List<int> pages = stampOptions.GetPageNumbers(((ICollection)presentation.Slides).Count);
						PlacementLayout layout = new PlacementLayout(stampOptions, stampOptions.Width, stampOptions.Height);
						SizeF sizeF = presentation.SlideSize.Size;
						SizeF slideSize = new SizeF(sizeF.Width, sizeF.Height);
						// A single rectangle, computed from the slide size shared by all slides,
						// serves as both the crop area and the placement on every selected page.
						Rectangle value = layout.ComputeRectangle(slideSize);
						stampOptions.SetCropArea(new Rectangle?(value));
						// The stamp image is decoded once per options item and disposed after all
						// its pages have been stamped.
						using (System.Drawing.Image image = System.Drawing.Image.FromStream(stampOptions.EnsureImageStream()))
						{
							foreach (int index in pages)
							{
								SlidesImageHelper.AddStampImage(presentation, index, image, stampOptions, (RectangleF)value);
								context.RaiseProgress();
							}
						}
					}
					finally
					{
						// Runs even when stamping throws, so each option's resources are cleared
						// before the next option is handled or the exception propagates.
						stampOptions.ClearResources();
					}
				}
			}
		}
	}
}
/// <summary>
/// Decodes Ascii85 text. Each group of five characters from '!' to 'u' becomes four big-endian
/// bytes, 'z' stands for four zero bytes, and a shorter final group is padded.
/// </summary>
internal static class Ascii85Decoder
{
	/// <summary>
	/// Powers of 85 from 85^4 down to 85^0, one for each position in a five-character group.
	/// </summary>
	private static readonly uint[] Powers = new uint[]
	{
		52200625U,
		614125U,
		7225U,
		85U,
		1U
	};
	public static byte[] Decode(string s)
	{
		// Null input, and any character outside the alphabet, throws a plain Exception; whitespace
		// is not skipped.
		if (s == null)
		{
			throw new Exception();
		}
		byte[] result;
		// The initial capacity assumes four bytes for every five characters.
		using (MemoryStream memoryStream = new MemoryStream(s.Length * 4 / 5))
		{
			int count = 0;
			uint value = 0U;
			foreach (char c in s)
			{
				// 'z' is accepted only at a group boundary; inside a group it fails the range
				// check below. At a boundary the value is 0, so four zero bytes are written.
				if (c == 'z' && count == 0)
				{
					WriteValue(memoryStream, value, 0);
				}
				else
				{
					if (c < '!' || c > 'u')
					{
						throw new Exception();
					}
					// The arithmetic is checked, so a group above 2^32 − 1, such as "uuuuu",
					// throws OverflowException.
					value = checked(value + (uint)(Powers[count] * (long)(c - '!')));
					count++;
					if (count == 5)
					{
						WriteValue(memoryStream, value, 0);
						count = 0;
						value = 0U;
					}
				}
			}
			// A single leftover character cannot carry a full byte, so it is rejected.
			if (count == 1)
			{
				throw new Exception();
			}
			// The missing positions are filled with 'u' (84) and the extra bytes are dropped: 2
			// leftover characters yield 1 byte, 3 yield 2, and 4 yield 3.
			if (count > 1)
			{
				for (int j = count; j < 5; j++)
				{
					value = checked(value + 84U * Powers[j]);
				}
				WriteValue(memoryStream, value, 5 - count);
			}
			result = memoryStream.ToArray();
		}
		return result;
	}
	/// <summary>
	/// Writes the high byte first and stops early, so padding of 3, 2 or 1 leaves 1, 2 or 3 bytes,
	/// while padding of 0 writes all four.
	/// </summary>
	private static void WriteValue(Stream stream, uint value, int padding)
	{
		stream.WriteByte((byte)(value >> 24));
		if (padding == 3)
		{
			return;
		}
		stream.WriteByte((byte)(value >> 16 & 255U));
		if (padding == 2)
		{
			return;
		}
		stream.WriteByte((byte)(value >> 8 & 255U));
		if (padding == 1)
		{
			return;
		}
		stream.WriteByte((byte)(value & 255U));
	}
}
internal sealed class HeaderBuilder
{
	private int version;
	private bool hasHighBytes;
	private byte[] buffer;
	/// <summary>
	/// Reset replaces this with a rotated copy whose last entry is the buffer's length byte.
	/// </summary>
	private int[] table = new int[]
	{
		13,
		44,
		21,
		76,
		54,
		92,
		34,
		23,
		34,
		15,
		87,
		129,
		13,
		58,
		45
	};
	/// <summary>
	/// With autoexpose, the caller's array itself becomes the buffer, after a scan for any byte
	/// strictly between 128 and 192, and Reset is not called. Without autoexpose, an array of at
	/// least 15 bytes triggers Reset with its length, while a shorter or null array leaves the
	/// buffer null.
	/// </summary>
	internal HeaderBuilder(byte[] bitmap, bool autoexpose)
	{
		if (autoexpose && bitmap != null)
		{
			for (int i = 0; i < bitmap.Length; i++)
			{
				if (bitmap[i] > 128 && bitmap[i] < 192)
				{
					hasHighBytes = true;
					break;
				}
			}
			buffer = bitmap;
		}
		else if (bitmap != null && bitmap.Length >= 15)
		{
			hasHighBytes = false;
			Reset(bitmap.Length, hasHighBytes);
		}
	}
	public int Version()
	{
		return version;
	}
	public void Version(int value)
	{
		version = value;
	}
	/// <summary>
	/// Returns early only when an existing buffer is shorter than 15 and bitmapLength is exactly
	/// 15. In every other case the buffer ends up replaced by a new 15-byte array.
	/// </summary>
	internal void Reset(int bitmapLength, bool autoexpose)
	{
		if (buffer != null && buffer.Length < 15 && bitmapLength == 15)
		{
			return;
		}
		if (autoexpose && buffer != null && buffer.Length >= 3)
		{
			// This writes into the current buffer, which after the autoexpose constructor is the
			// caller's array. The length byte wraps: a 250-byte buffer gives 260, which is stored
			// as 4.
			buffer[2] = (byte)ComputeLength(buffer);
			this.table = new int[]
			{
				34,
				23,
				34,
				15,
				87,
				129,
				13,
				58,
				45,
				13,
				44,
				21,
				76,
				54,
				(int)buffer[2]
			};
		}
		buffer = new byte[15];
		for (int i = 0; i < 10; i++)
		{
			// Only the first ten bytes are set, and the last five stay 0. The table field starts
			// non-null and is only ever replaced by an array, so the value written is 3.
			buffer[i] = ((this.table != null) ? (byte)3 : (byte)54);
		}
	}
	/// <summary>
	/// Null counts as 15; otherwise the result is the length plus 10, so 20 bytes give 30.
	/// </summary>
	internal int ComputeLength(byte[] bitmap)
	{
		if (bitmap == null)
		{
			return 15;
		}
		return bitmap.Length + 10;
	}
}
/// <summary>
/// Plain holder for a timestamp, a size and a content stream, using paired methods as getter and
/// setter.
/// </summary>
internal sealed class FileEntry
{
	private DateTime timestamp;
	private long size;
	private Stream content;
	public FileEntry()
	{
	}
	public DateTime Timestamp()
	{
		return timestamp;
	}
	public void Timestamp(DateTime value)
	{
		timestamp = value;
	}
	public long Size()
	{
		return size;
	}
	public void Size(long value)
	{
		size = value;
	}
	public Stream Content()
	{
		return content;
	}
	public void Content(Stream value)
	{
		content = value;
	}
}
internal class SearchOptionsHolder : SignatureOperation
{
	private SearchOptionsCollection searchOptions;
	public SearchOptionsHolder()
	{
	}
	public SearchOptionsCollection SearchOptions()
	{
		return searchOptions;
	}
	public void SearchOptions(SearchOptionsCollection value)
	{
		searchOptions = value;
	}
	/// <summary>
	/// SearchOptions must be set before this is called, since it delegates to the collection.
	/// </summary>
	internal override int GetMaxPageNumber()
	{
		return SearchOptions().GetMaxPageNumber();
	}
}
internal sealed class VerifyValidator : SingletonBase<VerifyValidator>, IVerifier
{
	public VerifyValidator()
	{
	}
	/// <summary>
	/// Reports validity straight from the holder's verify-options collection, which must already be
	/// set.
	/// </summary>
	public bool IsValid(VerifyOptionsHolder holder)
	{
		return holder.VerifyOptions().IsValid;
	}
}
internal static class TypeMatcher
{
	/// <summary>
	/// Two types are equivalent when they are identical, or when both are by-ref, pointer or array
	/// types of the same kind (arrays also of equal rank) with equivalent element types, or when
	/// their generic type definitions match. Two nulls give true, and a single null gives false.
	/// </summary>
	public static bool AreTypesEquivalent(Type first, Type second)
	{
		if (first == second)
		{
			return true;
		}
		if (first != null && second != null)
		{
			if (first.IsByRef)
			{
				// Each wrapper kind is checked on both sides so that a pair such as int& and int
				// returns false instead of falling through.
				return second.IsByRef && TypeMatcher.AreTypesEquivalent(first.GetElementType(), second.GetElementType());
			}
			if (second.IsByRef)
			{
				return false;
			}
			if (first.IsPointer)
			{
				return second.IsPointer && TypeMatcher.AreTypesEquivalent(first.GetElementType(), second.GetElementType());
			}
			if (second.IsPointer)
			{
				return false;
			}
			if (first.IsArray)
			{
				return second.IsArray && first.GetArrayRank() == second.GetArrayRank() && TypeMatcher.AreTypesEquivalent(first.GetElementType(), second.GetElementType());
			}
			if (second.IsArray)
			{
				return false;
			}
			// Constructed generics are reduced to their definitions, so List<int> and List<string>
			// count as equivalent, while non-generic types must still be identical.
			if (first.IsGenericType && !first.IsGenericTypeDefinition)
			{
				first = first.GetGenericTypeDefinition();
			}
			if (second.IsGenericType && !second.IsGenericTypeDefinition)
			{
				second = second.GetGenericTypeDefinition();
			}
			return first == second;
		}
		return false;
	}
}
/// <summary>
/// Looks up localized strings from XML resources, trying a file in the resource directory before an
/// assembly manifest resource, and caches what it loads per culture.
/// </summary>
internal class ResourceBundle : ResourceProvider
{
	private readonly CultureInfo defaultCulture = CultureInfo.GetCultureInfo(StringDecryptor.GetString(-2029192733));
	private readonly string baseName;
	private readonly Assembly assembly;
	private readonly string resourceDirectory;
	private readonly CultureInfo fallbackCulture;
	/// <summary>
	/// The cache is static and keyed only by culture name, so a culture loaded by any
	/// ResourceBundle instance is served to all instances, whatever their base name or directory.
	/// </summary>
	private static volatile Dictionary<string, XmlStringResources> cache;
	private static readonly object cacheLock = new object();
	private static readonly object bundleLock = new object();
	public ResourceBundle(string baseName, Assembly assembly)
	{
		this.baseName = baseName;
		this.assembly = assembly;
	}
	public ResourceBundle(string baseName, Assembly assembly, string resourceDir, CultureInfo fallbackCulture) : this(baseName, assembly)
	{
		resourceDirectory = resourceDir;
		this.fallbackCulture = fallbackCulture;
	}
	/// <summary>
	/// Creation is double-checked, and volatile makes the assigned dictionary visible to the second
	/// null check and to later readers.
	/// </summary>
	private static Dictionary<string, XmlStringResources> GetCache()
	{
		if (ResourceBundle.cache == null)
		{
			lock (ResourceBundle.cacheLock)
			{
				if (ResourceBundle.cache == null)
				{
					ResourceBundle.cache = new Dictionary<string, XmlStringResources>();
				}
			}
		}
		return ResourceBundle.cache;
	}
	/// <summary>
	/// Tries the fallback culture first when one was given, then the default culture if that lookup
	/// returns null.
	/// </summary>
	public string GetString(string name)
	{
		string str = null;
		if (fallbackCulture != null)
		{
			str = GetString(name, fallbackCulture);
		}
		if (str == null)
		{
			return GetString(name, defaultCulture);
		}
		return str;
	}
	public string GetString(string name, CultureInfo culture)
	{
		XmlStringResources resources = GetBundle(culture);
		if (resources == null)
		{
			return null;
		}
		return resources.GetString(name);
	}
	/// <summary>
	/// The cache check and the read use separate lock acquisitions, and loading runs outside the
	/// lock, so two threads can each load the same culture; the later store replaces the earlier
	/// one. Failed loads are not cached, so they are retried on the next call.
	/// </summary>
	internal XmlStringResources GetBundle(CultureInfo culture)
	{
		XmlStringResources resources = null;
		string name = culture.Name;
		bool cached;
		lock (ResourceBundle.bundleLock)
		{
			cached = ResourceBundle.GetCache().ContainsKey(name);
		}
		if (cached)
		{
			lock (ResourceBundle.bundleLock)
			{
				resources = ResourceBundle.GetCache()[name];
			}
		}
		else
		{
			// The file lookup runs only when a resource directory was supplied, and a null result
			// falls back to the manifest.
			if (resourceDirectory != null)
			{
				resources = LoadFromFile(culture);
			}
			if (resources == null)
			{
				resources = LoadFromManifest(culture);
			}
			if (resources != null)
			{
				lock (ResourceBundle.bundleLock)
				{
					ResourceBundle.GetCache()[name] = resources;
				}
			}
		}
		return resources;
	}
	protected string GetResourceFilePath(CultureInfo culture)
	{
		string str = string.Format(StringDecryptor.GetString(-2029192937), culture.Name);
		return Path.Combine(resourceDirectory, str);
	}
	protected string GetManifestName(CultureInfo culture)
	{
		return string.Format(StringDecryptor.GetString(-2029192908), baseName, culture.Name);
	}
	/// <summary>
	/// The file stream is disposed when the using block ends, so XmlStringResources must read
	/// everything it needs in its constructor.
	/// </summary>
	private XmlStringResources LoadFromFile(CultureInfo culture)
	{
		string fileName = GetResourceFilePath(culture);
		if (!File.Exists(fileName))
		{
			return null;
		}
		using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
		{
			return new XmlStringResources(fileStream);
		}
	}
	private XmlStringResources LoadFromManifest(CultureInfo culture)
	{
		string name = GetManifestName(culture);
		using (Stream manifestResourceStream = assembly.GetManifestResourceStream(name))
		{
			if (manifestResourceStream == null)
			{
				return null;
			}
			return new XmlStringResources(manifestResourceStream);
		}
	}
}
/// <summary>
/// Turns a VCard into separator-joined lines built from format strings, and parses such text back
/// using regex named groups. For other types, Serialize returns an empty string and Deserialize
/// returns a new, unfilled instance.
/// </summary>
internal sealed class VCardSerializer : IDataSerializer
{
	private string separator;
	public VCardSerializer()
	{
		Separator(StringDecryptor.GetString(-2029204558));
	}
	internal string Separator()
	{
		return this.separator;
	}
	internal void Separator(string value)
	{
		this.separator = value;
	}
	/// <summary>
	/// A field line is emitted only when its first argument is non-empty, so a card with no last
	/// name loses the whole name line even when the other name parts are set.
	/// </summary>
	public string Serialize(object item)
	{
		string result = string.Empty;
		if (item is VCard)
		{
			VCard vcard = item as VCard;
			// The upper-cased runtime type name opens and closes the text.
			string text = vcard.GetType().Name.ToUpper();
			string text2 = string.Empty;
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204566), new object[]
			{
				text
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204518), new object[]
			{
				vcard.GetRawData()
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204540), new object[]
			{
				vcard.LastName,
				vcard.FirstName,
				vcard.MidddleName,
				vcard.Initials
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204497), new object[]
			{
				vcard.FirstName,
				vcard.LastName
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204706), new object[]
			{
				vcard.Company
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204724), new object[]
			{
				vcard.JobTitle
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204676), new object[]
			{
				vcard.WorkPhone
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204702), new object[]
			{
				vcard.HomePhone
			});
			text2 += this.FormatAddress(vcard.WorkAddress, StringDecryptor.GetString(-2029204672));
			text2 += this.FormatAddress(vcard.HomeAddress, StringDecryptor.GetString(-2029204619));
			text2 += this.FormatLine(StringDecryptor.GetString(-2029204626), new object[]
			{
				vcard.Email
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029202274), new object[]
			{
				vcard.Url
			});
			if (vcard.BirthDay != null)
			{
				text2 += this.FormatLine(StringDecryptor.GetString(-2029202292), new object[]
				{
					vcard.BirthDay.Value.ToString(StringDecryptor.GetString(-2029202243))
				});
			}
			// The current local time is always written, so two serializations of the same card can
			// differ.
			text2 += this.FormatLine(StringDecryptor.GetString(-2029202260), new object[]
			{
				DateTime.Now.ToString(StringDecryptor.GetString(-2029202270))
			});
			text2 += this.FormatLine(StringDecryptor.GetString(-2029202233), new object[]
			{
				text
			});
			// Drops the trailing separator; the opening and closing type-name lines make the text
			// at least one separator long.
			result = text2.Remove(text2.Length - this.Separator().Length, this.Separator().Length);
		}
		return result;
	}
	/// <summary>
	/// T needs a public parameterless constructor. Fields whose patterns do not match become empty
	/// strings, while BirthDay and the addresses keep their constructed values unless parsing
	/// succeeds.
	/// </summary>
	public T Deserialize<T>(string input) where T : class
	{
		T t = (T)((object)Activator.CreateInstance(typeof(T)));
		if (t is VCard)
		{
			VCard vcard = t as VCard;
			Regex regex = new Regex(StringDecryptor.GetString(-2029202187));
			Match match = regex.Match(input);
			if (match.Success)
			{
				vcard.FirstName = match.Groups[StringDecryptor.GetString(-2029202399)].Value;
				vcard.MidddleName = match.Groups[StringDecryptor.GetString(-2029202347)].Value;
				vcard.LastName = match.Groups[StringDecryptor.GetString(-2029202359)].Value;
				vcard.Initials = match.Groups[StringDecryptor.GetString(-2029202307)].Value;
			}
			vcard.Company = this.MatchValue(input, StringDecryptor.GetString(-2029202319));
			vcard.JobTitle = this.MatchValue(input, StringDecryptor.GetString(-2029202027));
			vcard.WorkPhone = this.MatchValue(input, StringDecryptor.GetString(-2029201989));
			vcard.HomePhone = this.MatchValue(input, StringDecryptor.GetString(-2029201969));
			vcard.Email = this.MatchValue(input, StringDecryptor.GetString(-2029201949));
			vcard.Url = this.MatchValue(input, StringDecryptor.GetString(-2029202175));
			string input2 = this.MatchValue(input, StringDecryptor.GetString(-2029202139));
			DateTime value;
			// DateTime.TryParse uses the current culture, and a value that cannot be parsed leaves
			// BirthDay unset.
			if (!string.IsNullOrEmpty(input2) && DateTime.TryParse(input2, out value))
			{
				vcard.BirthDay = new DateTime?(value);
			}
			vcard.WorkAddress = this.MatchAddress(input, StringDecryptor.GetString(-2029202104));
			vcard.HomeAddress = this.MatchAddress(input, StringDecryptor.GetString(-2029201713));
		}
		return t;
	}
	/// <summary>
	/// Returns an empty string unless args[0] is non-null with non-empty text; otherwise returns
	/// the formatted line followed by the separator.
	/// </summary>
	private string FormatLine(string format, object[] args)
	{
		string text = string.Empty;
		if (args.Length > 0 && args[0] != null && !string.IsNullOrEmpty(args[0].ToString()))
		{
			text = string.Format(format, args) + this.Separator();
		}
		return text;
	}
	/// <summary>
	/// Both address lines depend on the type argument, not on the address fields. A non-null
	/// address with empty fields therefore still produces lines whenever type is non-empty.
	/// </summary>
	private string FormatAddress(Address address, string type)
	{
		string text = string.Empty;
		if (address != null)
		{
			text += this.FormatLine(StringDecryptor.GetString(-2029201838), new object[]
			{
				type,
				address.Street,
				address.City,
				address.State,
				address.ZIP,
				address.Country
			});
			text += this.FormatLine(StringDecryptor.GetString(-2029201819), new object[]
			{
				type,
				address.Street,
				address.City,
				address.State,
				address.ZIP,
				address.Country
			});
		}
		return text;
	}
	/// <summary>
	/// Returns one fixed named group from the first match, or an empty string when the pattern does
	/// not match.
	/// </summary>
	private string MatchValue(string input, string pattern)
	{
		string result = string.Empty;
		Regex regex = new Regex(pattern);
		Match match = regex.Match(input);
		if (match.Success)
		{
			result = match.Groups[StringDecryptor.GetString(-2029204874)].Value;
		}
		return result;
	}
	/// <summary>
	/// Returns null when the pattern does not match; otherwise returns an Address filled from five
	/// named groups.
	/// </summary>
	private Address MatchAddress(string input, string pattern)
	{
		Address result = null;
		Regex regex = new Regex(pattern);
		Match match = regex.Match(input);
		if (match.Success)
		{
			result = new Address();
			result.Street = match.Groups[StringDecryptor.GetString(-2029201473)].Value;
			result.City = match.Groups[StringDecryptor.GetString(-2029201486)].Value;
			result.State = match.Groups[StringDecryptor.GetString(-2029201497)].Value;
			result.ZIP = match.Groups[StringDecryptor.GetString(-2029201445)].Value;
			result.Country = match.Groups[StringDecryptor.GetString(-2029201459)].Value;
		}
		return result;
	}
}
/// <summary>
/// Holds the verify options. IsValid and GetMaxPageNumber both delegate to the collection, which
/// must be set first.
/// </summary>
internal class VerifyOptionsHolder : SignatureOperation
{
	private VerifyOptionsCollection verifyOptions;
	public VerifyOptionsHolder()
	{
	}
	public VerifyOptionsCollection VerifyOptions()
	{
		return verifyOptions;
	}
	public void VerifyOptions(VerifyOptionsCollection value)
	{
		verifyOptions = value;
	}
	public bool IsValid()
	{
		return VerifyOptions().IsValid;
	}
	internal override int GetMaxPageNumber()
	{
		return VerifyOptions().GetMaxPageNumber();
	}
}
