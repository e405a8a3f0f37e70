/*
 * Groups helpers used around file reading and writing, which share no state with one another. A
 * codec pushes digits taken from point coordinates into a character target and folds queued
 * characters back into result coordinates. A record writer stores and writes a fill-mode flag. A
 * TIFF header parser decides whether an image layout is one the code handles, and static tables
 * give name strings for PDF enumerations. Also included are a separable kernel resampler for
 * four-plane images, two CAD object writers and a byte buffer that keeps chunks on four-byte
 * boundaries; the resampler's horizontal pass must run before its vertical pass, which reads what
 * the first one fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// For each coordinate, takes a digit character from the source value, hands it to the current
/// target and queues it; the oldest queued character is then folded into the matching result
/// coordinate. Z takes part only while the dirty flag is set.
/// </summary>
internal class DoubleCharCodec : CodecBase
{
	/// <summary>
	/// Starts as a CharacterProcessor bound to this codec and is replaced by a NoOpCharSink once
	/// Accept throws, so the failing target receives no further characters.
	/// </summary>
	private StreamHandlerBase2 target;

	private bool isDirty;

	private ICountable2 output;

	/// <summary>
	/// First-in first-out: DequeueValue consumes characters in the order EncodeDigit queued them,
	/// so a result coordinate may receive a character queued while an earlier coordinate was
	/// processed.
	/// </summary>
	private readonly Queue<char> pendingChars;

	internal DoubleCharCodec()
	{
		SetTarget(new CharacterProcessor(this));
		pendingChars = new Queue<char>();
	}

	[SpecialName]
	public bool HasNoPendingChars()
	{
		if (GetTarget().IsAtEnd())
		{
			return PendingChars().Count == 0;
		}
		return false;
	}

	[SpecialName]
	public StreamHandlerBase2 GetTarget()
	{
		return target;
	}

	[SpecialName]
	public void SetTarget(StreamHandlerBase2 value)
	{
		target = value;
	}

	[SpecialName]
	public bool GetIsDirty()
	{
		return isDirty;
	}

	[SpecialName]
	public void SetIsDirty(bool value)
	{
		isDirty = value;
	}

	[SpecialName]
	public ICountable2 GetOutput()
	{
		return output;
	}

	[SpecialName]
	public void SetOutput(ICountable2 value)
	{
		output = value;
	}

	protected Queue<char> PendingChars()
	{
		return pendingChars;
	}

	/// <summary>
	/// The X, Y, Z order matters because every step queues into and dequeues from the same queue;
	/// result is passed by ref so the setters change the caller's value.
	/// </summary>
	public virtual void ProcessPoint(Vector3D2 source, ref Vector3D2 result)
	{
		ProcessX(source, ref result);
		ProcessY(source, ref result);
		ProcessZ(source, ref result);
	}

	protected virtual void ProcessX(Vector3D2 source, ref Vector3D2 result)
	{
		if (!HasNoPendingChars())
		{
			EncodeDigit(source.GetX());
			result.SetX(DequeueValue(result.GetX()));
		}
	}

	protected virtual void ProcessY(Vector3D2 source, ref Vector3D2 result)
	{
		if (!HasNoPendingChars())
		{
			EncodeDigit(source.GetY());
			result.SetY(DequeueValue(result.GetY()));
		}
	}

	protected virtual void ProcessZ(Vector3D2 source, ref Vector3D2 result)
	{
		// Unlike X and Y, Z is touched only while the dirty flag is set.
		if (GetIsDirty() && !HasNoPendingChars())
		{
			EncodeDigit(source.GetZ());
			result.SetZ(DequeueValue(result.GetZ()));
		}
	}

	protected virtual void EncodeDigit(double value)
	{
		// Nothing is extracted or queued once the target is at its end, but DequeueValue can still
		// drain characters queued earlier.
		if (GetTarget().IsAtEnd())
		{
			return;
		}
		char c = DecimalDigitHelper.ExtractDigit(value);
		try
		{
			GetTarget().Accept(c);
		}
		catch (Exception)
		{
			SetTarget(new NoOpCharSink(this));
		}
		// The character is queued even when Accept threw, so it still reaches a result coordinate.
		PendingChars().Enqueue(c);
	}

	protected double DequeueValue(double value)
	{
		// With an empty queue the coordinate passes through unchanged.
		if (PendingChars().Count == 0)
		{
			return value;
		}
		return DecimalDigitHelper.RoundToFraction(value, PendingChars().Dequeue());
	}
}
/// <summary>
/// Keeps the fill-mode element picked out by WriteValue, applies it as a clip rule in Accept and
/// writes it back out in WriteMarker.
/// </summary>
internal sealed class FillModeWriter : RecordBase4
{
	private ElementHolder2 fillMode;

	public override void Accept(IDocumentState state)
	{
		IRecordBuffer buffer = (IRecordBuffer)state;
		// With no fill-mode element the current clip flag is left as it was; a value of 1 selects
		// even-odd and any other value, including 0, selects non-zero.
		if (fillMode != null)
		{
			if (RecordBase4.GetInt(fillMode) == 1)
			{
				buffer.GetCurrent().SetClipFlag(ClipFlag.EvenOdd);
				return;
			}
			buffer.GetCurrent().SetClipFlag(ClipFlag.NonZero);
		}
	}

	[SpecialName]
	public override string GetName()
	{
		// Built from the same code 110 that WriteMarker writes as its trailing byte.
		return RecordBase4.ToHexString(110);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		// The element is written first and the marker byte after it.
		RecordBase4.WriteObject(fillMode, writer);
		writer.WriteByte(110);
	}

	protected internal override void WriteValue(ElementHolder2 value)
	{
		// Elements carrying any other payload are ignored, so fillMode keeps its earlier value.
		if (value.GetPayload() == PrintCommand.FillMode)
		{
			fillMode = value;
		}
	}

	public ElementHolder2 GetFillMode()
	{
		return fillMode;
	}

	public void SetFillMode(ElementHolder2 value)
	{
		fillMode = value;
	}
}
/// <summary>
/// Reads the first image file directory of a TIFF stream and keeps only the fields that IsSupported
/// needs to decide whether the layout can be decoded.
/// </summary>
internal sealed class TiffImageHeader
{
	/// <summary>
	/// TIFF offsets count from the start of the header, so each jump adds this base; the header may
	/// sit anywhere inside a larger stream.
	/// </summary>
	private readonly long startPosition;

	private uint imageWidth;

	private uint imageLength;

	private double xResolution;

	private double yResolution;

	private PhotometricKind photometric = PhotometricKind.Unknown;

	private ResolutionUnit3 resolutionUnit = ResolutionUnit3.Inch;

	private ImageCompression compression = ImageCompression.None;

	private PlanarConfiguration2 planarConfiguration = PlanarConfiguration2.Contiguous;

	private InkSet2 inkSet = InkSet2.Cmyk;

	/// <summary>
	/// Defaults stand in for tags missing from the directory: one sample, four inks, and a single
	/// zero bit depth that IsSupportedBilevel treats as absent.
	/// </summary>
	private ushort samplesPerPixel = 1;

	private ushort numberOfInks = 4;

	private ushort[] bitsPerSample = new ushort[1];

	public TiffImageHeader(BinaryStreamReader reader)
	{
		startPosition = reader.GetBaseStream().Position;
		ReadHeader(reader);
	}

	private void ReadHeader(BinaryStreamReader reader)
	{
		// 19789 is 0x4D4D, the TIFF big-endian byte-order mark; anything else is read as
		// little-endian. A magic number other than 42 leaves every field at its default.
		bool isBigEndian = reader.ReadBigEndianInt16() == 19789;
		if (ReadUInt16(reader, isBigEndian) != 42)
		{
			return;
		}
		uint firstIfdOffset = ReadUInt32(reader, isBigEndian);
		reader.GetBaseStream().Position = startPosition + firstIfdOffset;
		ushort entryCount = ReadUInt16(reader, isBigEndian);
		// Each directory entry is 12 bytes: tag, type, count and a 4-byte value or offset. The
		// next entry's start is saved beforehand because reading a value may jump elsewhere in the
		// stream.
		long position = reader.GetBaseStream().Position;
		for (int i = 0; i < entryCount; i++)
		{
			reader.GetBaseStream().Position = position;
			position += 12L;
			ushort tag = ReadUInt16(reader, isBigEndian);
			ushort fieldType = ReadUInt16(reader, isBigEndian);
			uint count = ReadUInt32(reader, isBigEndian);
			// Values longer than the 4-byte slot live elsewhere and the slot holds their offset:
			// more than 4 BYTE or ASCII items, more than 2 SHORTs, more than 1 LONG, or any
			// RATIONAL (8 bytes each). Example: BitsPerSample with type 3 and count 3 needs 6
			// bytes, so it is read from the offset.
			if ((fieldType == 1 || fieldType == 2) && count > 4 || (fieldType == 3 && count > 2) || (fieldType == 4 && count > 1) || fieldType == 5)
			{
				reader.GetBaseStream().Position = startPosition + ReadUInt32(reader, isBigEndian);
			}
			switch (tag)
			{
			case 256:
				// Width and length may be stored as SHORT (type 3) or LONG; a SHORT occupies the
				// first two bytes of the slot.
				imageWidth = ((fieldType == 3) ? ReadUInt16(reader, isBigEndian) : ReadUInt32(reader, isBigEndian));
				break;
			case 257:
				imageLength = ((fieldType == 3) ? ReadUInt16(reader, isBigEndian) : ReadUInt32(reader, isBigEndian));
				break;
			case 282:
				xResolution = ReadRational(reader, isBigEndian);
				break;
			case 283:
				yResolution = ReadRational(reader, isBigEndian);
				break;
			case 262:
				photometric = (PhotometricKind)ReadUInt16(reader, isBigEndian);
				break;
			case 296:
				resolutionUnit = (ResolutionUnit3)ReadUInt16(reader, isBigEndian);
				break;
			case 259:
				compression = (ImageCompression)ReadUInt16(reader, isBigEndian);
				break;
			case 258:
				// A zero count keeps the one-element default, so bitsPerSample[0] can be read
				// later.
				if (count != 0)
				{
					bitsPerSample = ReadUInt16Array(reader, isBigEndian, count);
				}
				break;
			case 284:
				planarConfiguration = (PlanarConfiguration2)ReadUInt16(reader, isBigEndian);
				break;
			case 277:
				samplesPerPixel = ReadUInt16(reader, isBigEndian);
				break;
			case 332:
				inkSet = (InkSet2)ReadUInt16(reader, isBigEndian);
				break;
			case 334:
				numberOfInks = ReadUInt16(reader, isBigEndian);
				break;
			}
		}
	}

	public static bool IsTiffSignature(byte[] data)
	{
		using MemoryStream memoryStream = new MemoryStream(data);
		int signature = new BinaryReader(memoryStream).ReadInt16();
		return signature == 18761 || signature == 19789;
	}

	private static ushort ReadUInt16(BinaryStreamReader reader, bool isBigEndian)
	{
		// Reads big-endian and swaps for little-endian files; for example bytes 2A 00 read as
		// 0x2A00 and become 42 after the swap.
		ushort value = reader.ReadBigEndianUInt16();
		if (!isBigEndian)
		{
			value = BitHelpers.SwapUInt16Bytes(value);
		}
		return value;
	}

	private static uint ReadUInt32(BinaryStreamReader reader, bool isBigEndian)
	{
		uint value = reader.ReadBigEndianUInt32();
		if (!isBigEndian)
		{
			value = BitHelpers.SwapUInt32Bytes(value);
		}
		return value;
	}

	private static ushort[] ReadUInt16Array(BinaryStreamReader reader, bool isBigEndian, uint count)
	{
		Stream stream = reader.GetBaseStream();
		// Checks the remaining bytes before allocating, so a corrupt count cannot request an array
		// larger than the stream can fill; multiplying as long keeps count * 2 from overflowing.
		if ((long)count * 2L > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
		ushort[] array = new ushort[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = ReadUInt16(reader, isBigEndian);
		}
		return array;
	}

	private static double ReadRational(BinaryStreamReader reader, bool isBigEndian)
	{
		uint numerator = ReadUInt32(reader, isBigEndian);
		uint denominator = ReadUInt32(reader, isBigEndian);
		// A zero denominator yields 0 rather than infinity or NaN.
		return (denominator != 0) ? ((double)numerator / denominator) : 0.0;
	}

	public int GetImageWidth()
	{
		// A missing or zero width reports 100 so callers get a nonzero size.
		if (imageWidth == 0)
		{
			return 100;
		}
		return (int)imageWidth;
	}

	public int GetImageLength()
	{
		if (imageLength == 0)
		{
			return 100;
		}
		return (int)imageLength;
	}

	public double GetXResolution()
	{
		return xResolution;
	}

	public double GetYResolution()
	{
		return yResolution;
	}

	public bool IsSupported()
	{
		// The resolution unit must be none, inch or centimeter; after that, any one of the five
		// color layouts is enough.
		if (resolutionUnit != ResolutionUnit3.None && resolutionUnit != ResolutionUnit3.Inch && resolutionUnit != ResolutionUnit3.Centimeter)
		{
			return false;
		}
		if (!IsSupportedBilevel() && !IsSupportedGrayscale() && !IsSupportedPalette() && !IsSupportedRgb())
		{
			return IsSupportedCmyk();
		}
		return true;
	}

	private bool IsSupportedBilevel()
	{
		if (photometric == PhotometricKind.WhiteIsZero || photometric == PhotometricKind.BlackIsZero)
		{
			// A first bits-per-sample value of 0 means the tag is absent, which TIFF reads as 1.
			if ((bitsPerSample[0] == 1 || bitsPerSample[0] == 0) && (compression == ImageCompression.None || compression == ImageCompression.Rle || compression == ImageCompression.Ccitt3 || compression == ImageCompression.Ccitt4 || compression == ImageCompression.Lzw || compression == ImageCompression.PackBits))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsSupportedGrayscale()
	{
		if (photometric == PhotometricKind.WhiteIsZero || photometric == PhotometricKind.BlackIsZero)
		{
			if ((bitsPerSample[0] == 4 || bitsPerSample[0] == 8 || bitsPerSample[0] == 16) && (compression == ImageCompression.None || compression == ImageCompression.Rle || compression == ImageCompression.PackBits))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsSupportedPalette()
	{
		if (photometric == PhotometricKind.Palette)
		{
			if ((bitsPerSample[0] == 1 || bitsPerSample[0] == 4 || bitsPerSample[0] == 8) && (compression == ImageCompression.None || compression == ImageCompression.Lzw || compression == ImageCompression.PackBits))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsSupportedRgb()
	{
		// RGB needs contiguous samples, one bit depth per sample and equal depths of 8 or 16;
		// compression must be none, LZW, JPEG or PackBits.
		if (photometric == PhotometricKind.Rgb && planarConfiguration == PlanarConfiguration2.Contiguous && bitsPerSample.Length == samplesPerPixel && HasUniformBitDepth())
		{
			if (compression != ImageCompression.None && compression != ImageCompression.Lzw && compression != ImageCompression.Jpeg)
			{
				return compression == ImageCompression.PackBits;
			}
			return true;
		}
		return false;
	}

	private bool IsSupportedCmyk()
	{
		// CMYK adds to the RGB conditions the CMYK ink set with exactly four inks.
		if (photometric == PhotometricKind.Separated && planarConfiguration == PlanarConfiguration2.Contiguous && inkSet == InkSet2.Cmyk && numberOfInks == 4 && bitsPerSample.Length == samplesPerPixel && HasUniformBitDepth())
		{
			if (compression != ImageCompression.None && compression != ImageCompression.Lzw && compression != ImageCompression.Jpeg)
			{
				return compression == ImageCompression.PackBits;
			}
			return true;
		}
		return false;
	}

	private bool HasUniformBitDepth()
	{
		// The first depth must be 8 or 16 and every other entry must match it. Example: {8, 8, 8}
		// passes, while {8, 8, 16} and {4, 4, 4} fail.
		bool uniform = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
		for (int i = 0; i < bitsPerSample.Length; i++)
		{
			uniform = uniform && bitsPerSample[i] == bitsPerSample[0];
		}
		return uniform;
	}
}
/// <summary>
/// Maps PDF enumeration values to name strings through four static tables filled once in the static
/// constructor and only read afterwards.
/// </summary>
internal sealed class PdfNameLookup
{
	private static Hashtable boxNames;

	private static Hashtable pageModeNames;

	private static Hashtable pageLayoutNames;

	private static Hashtable fieldTypeNames;

	static PdfNameLookup()
	{
		boxNames = new Hashtable();
		pageModeNames = new Hashtable();
		pageLayoutNames = new Hashtable();
		fieldTypeNames = new Hashtable();
		InitBoxNames();
		InitPageModeNames();
		InitPageLayoutNames();
		InitFieldTypeNames();
	}

	internal static string GetBoxName(PdfBoxKind kind)
	{
		// The kind is used as a Hashtable key and the result cast to string; a kind not added in
		// InitBoxNames has no entry.
		return (string)CollectionHelper.GetValueOrNull(boxNames, kind);
	}

	internal static string GetPageModeName(PageMode mode)
	{
		return (string)CollectionHelper.GetValueOrNull(pageModeNames, mode);
	}

	internal static string GetPageLayoutName(PageLayout layout)
	{
		return (string)CollectionHelper.GetValueOrNull(pageLayoutNames, layout);
	}

	internal static string GetFieldTypeName(FormFieldKind kind)
	{
		return (string)CollectionHelper.GetValueOrNull(fieldTypeNames, kind);
	}

	private static void InitBoxNames()
	{
		// The array alternates key and value, so ten items hold five pairs.
		CollectionHelper.AddPairs(new object[10]
		{
			PdfBoxKind.MediaBox,
			ResourceStrings2.GetString(-922787200),
			PdfBoxKind.CropBox,
			ResourceStrings2.GetString(-922787184),
			PdfBoxKind.BleedBox,
			ResourceStrings2.GetString(-922787231),
			PdfBoxKind.ArtBox,
			ResourceStrings2.GetString(-922787215),
			PdfBoxKind.TrimBox,
			ResourceStrings2.GetString(-922787261)
		}, boxNames, null);
	}

	private static void InitPageModeNames()
	{
		CollectionHelper.AddPairs(new object[10]
		{
			PageMode.FullScreen,
			ResourceStrings2.GetString(-922787244),
			PageMode.UseNone,
			ResourceStrings2.GetString(-922787294),
			PageMode.UseOC,
			ResourceStrings2.GetString(-922787277),
			PageMode.UseOutlines,
			ResourceStrings2.GetString(-922784034),
			PageMode.UseThumbs,
			ResourceStrings2.GetString(-922787322)
		}, pageModeNames, null);
	}

	private static void InitPageLayoutNames()
	{
		CollectionHelper.AddPairs(new object[12]
		{
			PageLayout.OneColumn,
			ResourceStrings2.GetString(-922787307),
			PageLayout.SinglePage,
			ResourceStrings2.GetString(-922786844),
			PageLayout.TwoColumnLeft,
			ResourceStrings2.GetString(-922786830),
			PageLayout.TwoColumnRight,
			ResourceStrings2.GetString(-922786867),
			PageLayout.TwoPageLeft,
			ResourceStrings2.GetString(-922786905),
			PageLayout.TwoPageRight,
			ResourceStrings2.GetString(-922786892)
		}, pageLayoutNames, null);
	}

	private static void InitFieldTypeNames()
	{
		CollectionHelper.AddPairs(new object[8]
		{
			FormFieldKind.Btn,
			ResourceStrings2.GetString(-922786944),
			FormFieldKind.Ch,
			ResourceStrings2.GetString(-922786923),
			FormFieldKind.Sig,
			ResourceStrings2.GetString(-922786917),
			FormFieldKind.Tx,
			ResourceStrings2.GetString(-922786976)
		}, fieldTypeNames, null);
	}
}
/// <summary>
/// Resizes a four-plane image with a separable kernel. Rows are padded by mirroring, resampled
/// horizontally into horizontalPlanes, then vertically into resultPlanes, and finally cropped and
/// packed into 32-bit pixels.
/// </summary>
internal sealed class KernelResampler2 : ResamplerBase3
{
	private struct WeightRow
	{
		public WeightEntry[] entries;

		public double weightSum;
	}

	private struct WeightEntry
	{
		public int index;

		public double weight;
	}

	private byte[][,] sourcePlanes;

	private byte[][,] horizontalPlanes;

	private byte[][,] resultPlanes;

	/// <summary>
	/// Supplies the support radius through GetValue and the tap weight for a distance through
	/// SetValue.
	/// </summary>
	private IRealValue kernel;

	public KernelResampler2(IRealValue kernel)
	{
		this.kernel = kernel;
		if (this.kernel == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923317231));
		}
		resultPlanes = new byte[4][,];
	}

	public int[] Filter(int[] bandsType, int sourceWidth, int targetWidth, int targetHeight)
	{
		PlaneSplitter planes = new PlaneSplitter(bandsType, sourceWidth);
		horizontalPlanes = new byte[planes.PlaneCount()][,];
		resultPlanes = new byte[planes.PlaneCount()][,];
		// Five mirrored rows are added at each end so taps near the edge read reflected data.
		// Example: 10 rows give 20 padded rows; at a target height of 20 the scale is 2 and
		// scaledRows is 40.
		int padding = 5;
		int paddedRows = planes.RowCount() + 2 * padding;
		double horizontalScale = (double)targetWidth / (double)planes.ColumnCount();
		double verticalScale = (double)targetHeight / (double)planes.RowCount();
		int scaledRows = (int)Math.Ceiling(verticalScale * (double)paddedRows);
		// Four planes are padded regardless of PlaneCount; the loops below use only the first
		// PlaneCount of them.
		sourcePlanes = new byte[4][,]
		{
			EnlargeBand(planes.Plane0(), padding),
			EnlargeBand(planes.Plane1(), padding),
			EnlargeBand(planes.Plane2(), padding),
			EnlargeBand(planes.Plane3(), padding)
		};
		for (int i = 0; i < planes.PlaneCount(); i++)
		{
			horizontalPlanes[i] = new byte[targetWidth, paddedRows];
			resultPlanes[i] = new byte[targetWidth, scaledRows];
		}
		// The horizontal pass must finish before the vertical pass, which reads horizontalPlanes.
		WeightRow[] weights = ComputeWeights(planes.ColumnCount(), targetWidth, horizontalScale);
		Convolve(targetWidth, paddedRows, planes.PlaneCount(), weights, horizontalProcessing: true);
		weights = ComputeWeights(paddedRows, scaledRows, verticalScale);
		Convolve(targetWidth, scaledRows, planes.PlaneCount(), weights, horizontalProcessing: false);
		return ComposePixels(targetWidth, targetHeight);
	}

	private WeightRow[] ComputeWeights(int sourceSize, int targetSize, double scale)
	{
		WeightRow[] rows = new WeightRow[targetSize];
		double center = 0.0;
		double weight = 0.0;
		// When shrinking, the kernel is stretched by 1/scale so every source sample under a target
		// sample contributes; for example, radius 2 at scale 0.5 gives support 4.
		double support = ((scale < 1.0) ? (kernel.GetValue() / scale) : kernel.GetValue());
		int last = 0;
		for (int i = 0; i < targetSize; i++)
		{
			int count = 0;
			rows[i].entries = new WeightEntry[(int)Math.Floor(2.0 * support + 1.0)];
			rows[i].weightSum = 0.0;
			// Target sample i is centred at (i + 0.5) / scale in source units; for example, scale
			// 2 and i = 0 give 0.25.
			center = ((double)i + 0.5) / scale;
			int j = (int)Math.Floor(center - support);
			for (last = (int)Math.Ceiling(center + support); j <= last; j++)
			{
				weight = ((scale < 1.0) ? (scale * kernel.SetValue((center - (double)j - 0.5) * scale)) : kernel.SetValue(center - (double)j - 0.5));
				// Taps outside the source or with zero weight are dropped, so edge rows hold fewer
				// entries and weightSum counts only the taps kept.
				if (weight != 0.0 && j >= 0 && j < sourceSize)
				{
					rows[i].entries[count].index = j;
					rows[i].entries[count].weight = weight;
					rows[i].weightSum += weight;
					count++;
				}
			}
			// Trims the row to the taps actually kept.
			Array.Resize(ref rows[i].entries, count);
		}
		return rows;
	}

	private void Convolve(int width, int height, int planeCount, WeightRow[] weights, bool horizontalProcessing)
	{
		// position walks the axis being resampled and picks the weight row; line walks the other
		// axis.
		int outerCount = (horizontalProcessing ? width : height);
		int innerCount = (horizontalProcessing ? height : width);
		for (int plane = 0; plane < planeCount; plane++)
		{
			for (int line = 0; line < innerCount; line++)
			{
				for (int position = 0; position < outerCount; position++)
				{
					double sum = 0.0;
					double weight = 0.0;
					for (int e = 0; e < weights[position].entries.Length; e++)
					{
						weight = weights[position].entries[e].weight;
						if (weight != 0.0)
						{
							if (horizontalProcessing)
							{
								sum += (double)(int)sourcePlanes[plane][weights[position].entries[e].index, line] * weight;
							}
							else
							{
								sum += (double)(int)horizontalPlanes[plane][line, weights[position].entries[e].index] * weight;
							}
						}
					}
					if (horizontalProcessing)
					{
						// Dividing by the sum of the kept weights restores full brightness where
						// taps were dropped at the edges; the result is then clamped to 0..255.
						horizontalPlanes[plane][position, line] = (byte)Math.Min(Math.Max(sum / weights[position].weightSum, 0.0), 255.0);
					}
					else
					{
						resultPlanes[plane][line, position] = (byte)Math.Min(Math.Max(sum, 0.0), 255.0);
					}
				}
			}
		}
	}

	private int[] ComposePixels(int width, int height)
	{
		int pixelIndex = 0;
		int[] pixels = new int[width * height];
		// Cropping removes the scaled mirror padding. In the earlier example, 40 scaled rows
		// cropped to 20 start at 10, dropping the 5 padded rows times scale 2 at each end.
		byte[][,] cropped = new byte[4][,]
		{
			ReduceColumns(resultPlanes[0], height),
			ReduceColumns(resultPlanes[1], height),
			ReduceColumns(resultPlanes[2], height),
			ReduceColumns(resultPlanes[3], height)
		};
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				// Plane 0 goes to bits 24-31 and planes 1, 2 and 3 to bits 16-23, 8-15 and 0-7.
				pixels[pixelIndex] = (int)(((uint)((cropped[1][x, y] << 16) | (cropped[2][x, y] << 8) | cropped[3][x, y]) | (uint)(cropped[0][x, y] << 24)) & 0xFFFFFFFFu);
				pixelIndex++;
			}
		}
		return pixels;
	}

	/// <summary>
	/// Pads the second dimension by numberOfColumns on each side with a mirror image that repeats
	/// the edge value.
	/// </summary>
	private byte[,] EnlargeBand(byte[,] bandToEnlarge, int numberOfColumns)
	{
		int rowCount = bandToEnlarge.GetLength(0);
		int columnCount = bandToEnlarge.GetLength(1);
		int enlargedColumns = columnCount + 2 * numberOfColumns;
		byte[,] enlarged = new byte[rowCount, enlargedColumns];
		for (int i = 0; i < columnCount; i++)
		{
			for (int j = 0; j < rowCount; j++)
			{
				enlarged[j, i + numberOfColumns] = bandToEnlarge[j, i];
			}
		}
		int step = 0;
		int mirrorOffset = 1;
		while (step < numberOfColumns)
		{
			for (int k = 0; k < rowCount; k++)
			{
				// Step s copies original entry s to left slot numberOfColumns - 1 - s, and the
				// s-th from last to right slot columnCount + numberOfColumns + s. Example with
				// padding 5: left slots 4, 3, 2, 1, 0 take original entries 0 to 4. The band needs
				// at least numberOfColumns entries.
				enlarged[k, step + numberOfColumns - mirrorOffset] = enlarged[k, step + numberOfColumns];
				enlarged[k, step + columnCount + numberOfColumns] = enlarged[k, step + columnCount + numberOfColumns - mirrorOffset];
			}
			step++;
			mirrorOffset += 2;
		}
		return enlarged;
	}

	private byte[,] ReduceColumns(byte[,] band, int columns)
	{
		int rowCount = band.GetLength(0);
		int columnCount = band.GetLength(1);
		if (columnCount < columns)
		{
			throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923316762), Array.Empty<object>()));
		}
		int surplus = columnCount - columns;
		// The crop is centred, and an odd surplus rounds the start up. Example: 45 entries cropped
		// to 40 leave 5 spare, so the copy starts at 3.
		int offset = ((surplus % 2 != 0) ? (surplus / 2 + 1) : (surplus / 2));
		byte[,] reduced = new byte[rowCount, columns];
		for (int i = 0; i < columns; i++)
		{
			for (int j = 0; j < rowCount; j++)
			{
				reduced[j, i] = band[j, i + offset];
			}
		}
		return reduced;
	}
}
/// <summary>
/// Writes an application-id table object as an owned-object header carrying its name and flag.
/// </summary>
internal sealed class AppIdTableWriter2 : CadOwnedObjectWriter
{
	[SpecialName]
	protected override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923315498);
	}

	protected override void WriteObject(CadOwnedObjectBase obj, CadFileWriter writer)
	{
		CadAppIdTableObject cadAppIdTableObject = (CadAppIdTableObject)obj;
		WriteOwnedHeader(cadAppIdTableObject, cadAppIdTableObject.AppName, ResourceStrings2.GetString(-923315494), cadAppIdTableObject.ApplicationFlag, writer);
	}
}
internal sealed class BlockLinearGripWriter : BlockGripWriter
{
	/// <summary>
	/// Base grip data is written first, then a subclass marker and the three optional values, so
	/// the attributes appear in that sequence.
	/// </summary>
	protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
	{
		base.WriteSubclassData(obj, writer);
		CadBlockLinearGrip cadBlockLinearGrip = (CadBlockLinearGrip)obj;
		writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313636));
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad140, cadBlockLinearGrip.Attribute140);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad141, cadBlockLinearGrip.Attribute141);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad142, cadBlockLinearGrip.Attribute142);
	}
}
/// <summary>
/// Collects byte chunks so each one starts on a four-byte boundary. Padding uses the fixed mask 3,
/// while chunkOffset is only returned by GetAlignment.
/// </summary>
internal sealed class AlignedByteBuffer
{
	private readonly int chunkOffset;

	private readonly List<byte> bytes;

	public AlignedByteBuffer(int chunkOffset, int initialCapacity = 0)
	{
		this.chunkOffset = chunkOffset;
		bytes = new List<byte>(initialCapacity);
	}

	public int GetAlignment()
	{
		return chunkOffset;
	}

	public int GetByteCount()
	{
		return bytes.Count;
	}

	public int AppendAligned(byte[] chunkData)
	{
		// Null or empty chunks are rejected before any padding is added.
		ArgumentGuard.CheckNotNullOrEmpty(chunkData, ResourceStrings2.GetString(-923336028), string.Empty);
		// Zero bytes are added until the count is a multiple of four. Example: with 6 bytes held,
		// two zeros are added and the chunk starts at 8, the returned offset.
		while ((bytes.Count & 3) != 0)
		{
			bytes.Add(0);
		}
		int start = bytes.Count;
		bytes.AddRange(chunkData);
		return start;
	}

	public byte[] ToAlignedArray()
	{
		int length;
		// Rounds the length up to the next multiple of four; the extra tail bytes stay zero in the
		// new array. Example: 9 bytes give a 12-byte array.
		for (length = bytes.Count; (length & 3) != 0; length++)
		{
		}
		byte[] array = new byte[length];
		bytes.CopyTo(array);
		return array;
	}
}
