/*
 * Mixes several image-processing pieces that share only the surrounding library. MultipageImage
 * holds pages that are passed in directly, produced on request by BeforePageExport and released by
 * AfterPageExport, or loaded from file paths through such callbacks. RotateFlipHelper combines two
 * rotate/flip values, TextRun measures its text lazily and caches the size, and BoxBlurKernel
 * supplies a 3x3 kernel of ones. Halftoner writes a bitstream into the parity of quantized block
 * values and reads it back by majority vote and running sums. TiffLoader walks the TIFF IFD chain,
 * estimates missing strip byte counts, and falls back to System.Drawing decoding, then sub-IFDs,
 * for compressions it does not decode itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Exif;
using SelneNo.Exif.Enums;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.ImageOptions;
using SelneNo.Xmp;
using Aspose.Rendering;

/// <summary>
/// Once the pages array is set, GetImage reads from it before it consults the callbacks, so a
/// materialized page is never requested twice.
/// </summary>
internal sealed class MultipageImage : Image, IMultipageImage, IImageSlots
{
	/// <summary>
	/// Both this container and each page are given the comparer through bvfg, and each page is
	/// given this instance through docf. ownsPages is used only when there are no create options.
	/// </summary>
	public MultipageImage(Image[] pages, bool ownsPages, NeverEqualComparer comparer)
	{
		this.pages = pages;
		this.bvfg(comparer);
		this.ownsPages = ownsPages;
		foreach (Image image in pages)
		{
			image.docf(this);
			image.bvfg(comparer);
		}
	}

	/// <summary>
	/// Lazy mode: pages stays null, so PageCount comes from options.PageCount until Pages is first
	/// read.
	/// </summary>
	public MultipageImage(MultipageCreateOptions options)
	{
		if (options == null)
		{
			throw new NullReferenceException(StringTable.GetString(1522788933));
		}
		this.createOptions = options;
	}

	/// <summary>
	/// File mode: page i is the file at strings[i]. The include flag decides whether a failed load
	/// throws or leaves that page null.
	/// </summary>
	public MultipageImage(string[] strings, bool include)
	{
		MultipageImage.PageCallbacks callbacks = new MultipageImage.PageCallbacks();
		callbacks.throwOnError = include;
		callbacks.owner = this;
		if (strings == null)
		{
			throw new NullReferenceException(StringTable.GetString(1522788885));
		}
		this.filePaths = strings;
		this.createOptions = new MultipageCreateOptions();
		this.createOptions.PageCount = strings.Length;
		this.createOptions.BeforePageExport = new BeforePageExportAction(callbacks.LoadPage);
		this.createOptions.AfterPageExport = new AfterPageExportAction(callbacks.ReleasePage);
	}

	public override bool IsCached
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	public override int BitsPerPixel
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// The container reports no size of its own. Width and Height are both 0 whatever its pages
	/// contain.
	/// </summary>
	public override int Width
	{
		get
		{
			return 0;
		}
	}

	public override int Height
	{
		get
		{
			return 0;
		}
	}

	public Image GetFirstPage()
	{
		if (this.pages != null && this.pages.Length != 0)
		{
			return this.pages[0];
		}
		return null;
	}

	/// <summary>
	/// This gives the count from the options until the pages array exists, and the array length
	/// after that.
	/// </summary>
	public int PageCount
	{
		get
		{
			if (this.pages == null)
			{
				return this.createOptions.PageCount;
			}
			return this.pages.Length;
		}
	}

	/// <summary>
	/// The first read calls GetImage for every index, which in file mode loads every file. The
	/// array is kept, so later reads return the same instances.
	/// </summary>
	public Image[] Pages
	{
		get
		{
			if (this.pages == null)
			{
				int pageCount = this.PageCount;
				this.pages = new Image[pageCount];
				for (int i = 0; i < pageCount; i++)
				{
					this.pages[i] = this.GetImage(i);
				}
			}
			return this.pages;
		}
	}

	public PageExportingAction PageExportingAction
	{
		get
		{
			return this.pageExportingAction;
		}
		set
		{
			this.pageExportingAction = value;
		}
	}

	public override void CacheData()
	{
		throw new NotSupportedException();
	}

	public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
	{
		throw new NotSupportedException();
	}

	public override void Resize(int width, int height, ImageResizeSettings resizeSettings)
	{
		throw new NotSupportedException();
	}

	public override void RotateFlip(RotateFlipType rotateFlipType)
	{
		throw new NotSupportedException();
	}

	public override void SetPalette(IColorPalette palette, bool updateColors)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Reading Pages forces every page to exist. Each page's node is added to one group, which is
	/// serialized into a new MemoryStream, and the width is reported as -1.
	/// </summary>
	public override Stream GetSerializedStream(ImageOptionsBase options, Rectangle rect, out int streamContainerWidth)
	{
		GarmenixGroup garmenixGroup = new GarmenixGroup();
		foreach (Image image in this.Pages)
		{
			GarmenixPage node = image.docd(options, ExportMode.Page, rect);
			garmenixGroup.AddChild(node);
		}
		GarmenixNodeSerializer serializer = new GarmenixNodeSerializer();
		MemoryStream memoryStream = new MemoryStream();
		serializer.Save(memoryStream, garmenixGroup);
		streamContainerWidth = -1;
		return memoryStream;
	}

	/// <summary>
	/// When pages is non-null, an out-of-range index throws here instead of returning null. Without
	/// a BeforePageExport callback the result is null.
	/// </summary>
	public Image GetImage(int pageIndex)
	{
		if (this.pages != null && this.pages[pageIndex] != null)
		{
			return this.pages[pageIndex];
		}
		if (this.createOptions != null)
		{
			Image result = null;
			if (this.createOptions.BeforePageExport != null)
			{
				this.createOptions.BeforePageExport(pageIndex, ref result);
			}
			return result;
		}
		return null;
	}

	/// <summary>
	/// This only forwards to AfterPageExport. A container built from a page array ignores the call.
	/// </summary>
	public void SetImage(Image pageImage, int pageIndex)
	{
		if (this.createOptions != null && this.createOptions.AfterPageExport != null)
		{
			this.createOptions.AfterPageExport(pageIndex, pageImage);
		}
	}

	internal override GarmenixPage zpg(ImageOptionsBase options, ExportMode mode, Rectangle rectangle)
	{
		throw new NotSupportedException();
	}

	protected override void SaveData(Stream stream)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Per page: with create options, AfterPageExport takes the page if it is set, otherwise the
	/// page is disposed; without options, an owned page is disposed and an unowned one gets
	/// docf(null).
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		base.ReleaseManagedResources();
		if (this.pages != null)
		{
			Image[] array = this.pages;
			// PageCount is read while pages is still set, so it equals the array length.
			int pageCount = this.PageCount;
			// Clearing the field before the loop matters: ReleasePage disposes only while
			// owner.pages is null.
			this.pages = null;
			for (int num = 0; num != pageCount; num++)
			{
				Image image = array[num];
				if (image != null && !image.Disposed)
				{
					if (this.createOptions != null)
					{
						if (this.createOptions.AfterPageExport != null)
						{
							this.createOptions.AfterPageExport(num, image);
						}
						else
						{
							image.Dispose();
						}
					}
					else if (this.ownsPages)
					{
						image.Dispose();
					}
					else
					{
						image.docf(null);
					}
				}
			}
		}
	}

	private readonly bool ownsPages;

	private readonly MultipageCreateOptions createOptions;

	private readonly string[] filePaths;

	private Image[] pages;

	private PageExportingAction pageExportingAction;

	/// <summary>
	/// Connects file paths to the create-options callbacks. owner gives access to the container's
	/// pages cache and filePaths.
	/// </summary>
	private sealed class PageCallbacks
	{
		/// <summary>
		/// A page already in the owner's array is reused rather than loaded again. If a load fails
		/// and throwOnError is false, image stays null because it was cleared first.
		/// </summary>
		internal void LoadPage(int index, ref Image image)
		{
			try
			{
				image = null;
				if (this.owner.pages != null)
				{
					image = this.owner.pages[index];
				}
				if (image == null)
				{
					image = Image.Load(this.owner.filePaths[index]);
				}
			}
			catch (Exception)
			{
				if (this.throwOnError)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// While the owner keeps a pages array, pages handed back here are left alive. They are
		/// disposed later, when ReleaseManagedResources has cleared the array.
		/// </summary>
		internal void ReleasePage(int page, Image pageImage)
		{
			if (this.owner.pages == null && pageImage != null)
			{
				pageImage.Dispose();
			}
		}

		public MultipageImage owner;

		public bool throwOnError;
	}
}

[Label]
internal sealed class Constants4
{
	private Constants4()
	{
	}

	public static readonly string DefaultText = StringTable.GetString(1523015396);

	public static readonly string AlternateText = StringTable.GetString(1523015396);

	public static readonly string FallbackText = StringTable.GetString(1523015174);

	public static readonly int MajorVersion = 26;

	public static readonly int MinorVersion = 10;
}

[SingleUse]
internal static class RotateFlipHelper
{
	[SingleUse]
	public static RotateFlipType CombineRotations(RotateFlipType rfa, RotateFlipType rfb)
	{
		// Both of these values are treated as the identity, so the other argument is returned
		// unchanged.
		if (rfa == RotateFlipType.RotateNoneFlipNone || rfa == RotateFlipType.Rotate180FlipXY)
		{
			return rfb;
		}
		if (rfb == RotateFlipType.RotateNoneFlipNone || rfb == RotateFlipType.Rotate180FlipXY)
		{
			return rfa;
		}
		// Otherwise angles add modulo 360 and each flip combines by XOR. For example, angles 90
		// and 270 give 0, and two horizontal flips cancel.
		RotateFlipState state = new RotateFlipState(rfa);
		RotateFlipState state2 = new RotateFlipState(rfb);
		RotateFlipState state3 = new RotateFlipState(RotateFlipType.RotateNoneFlipNone);
		state3.SetAngle((state.GetAngle() + state2.GetAngle()) % 360);
		state3.SetFlipHorizontal(state.GetFlipHorizontal() ^ state2.GetFlipHorizontal());
		state3.SetFlipVertical(state.GetFlipVertical() ^ state2.GetFlipVertical());
		return state3.ComputeRotateFlipType();
	}
}

/// <summary>
/// The size is measured on demand and cached. An Empty value means it has not been measured yet.
/// </summary>
internal sealed class TextRun : LayoutBox
{
	public TextRun(ArgbColor color, TextFont font, string text, TextMeasurer textMeasurer)
	{
		this.paint = color;
		this.font = font;
		this.text = text;
		this.measurer = textMeasurer;
	}

	public ArgbColor GetPaint()
	{
		return this.paint;
	}

	public void SetPaint(ArgbColor color)
	{
		this.paint = color;
	}

	public TextFont GetFont()
	{
		return this.font;
	}

	public string GetText()
	{
		return this.text;
	}

	/// <summary>
	/// The text is replaced with the measurer's line for the given width. The cache is reset so the
	/// next GetSize measures the new text.
	/// </summary>
	public void Reflow(float width)
	{
		this.text = this.measurer.GetLineText(this, width);
		this.size = System.Drawing.SizeF.Empty;
	}

	/// <summary>
	/// A text that measures as exactly Empty is measured again on every call.
	/// </summary>
	public override System.Drawing.SizeF GetSize()
	{
		if (this.size == System.Drawing.SizeF.Empty)
		{
			this.size = this.measurer.MeasureText(this.text, this.font);
		}
		return this.size;
	}

	public override GarmenixNode[] BuildNodes()
	{
		return new GarmenixNode[]
		{
			this.CreateGlyphs()
		};
	}

	public GarmenixGlyphs CreateGlyphs()
	{
		// A null paint falls back to ColorFF000000 for both colour arguments. GetSize is called
		// here, so building glyphs triggers measurement.
		return new GarmenixGlyphs(FontFactory2.bajj().qky(this.font.akeh(), this.font.akei(), this.font.akec()), (this.paint == null) ? ArgbColor.ColorFF000000 : this.paint, (this.paint == null) ? ArgbColor.ColorFF000000 : this.paint, this.GetLocation(), this.text, this.GetSize(), 0f);
	}

	private readonly TextFont font;

	private ArgbColor paint;

	private string text;

	private readonly TextMeasurer measurer;

	private System.Drawing.SizeF size = System.Drawing.SizeF.Empty;
}

internal sealed class NumberedNode : NumberedEntry
{
	public NumberedNode()
	{
	}

	public NumberedNode(int width, IIndexProvider paletteEntry) : base(width, paletteEntry)
	{
	}

	public IRegion GetContainer()
	{
		return this.awfj;
	}

	/// <summary>
	/// An index of 0 drops the index suffix, and a null awfj drops the name part.
	/// </summary>
	public override string ToString()
	{
		string text = StringTable.GetString(1522927879);
		int num = this.GetIndex();
		string text2 = text + num.ToString();
		if (this.GetIndex() == 0)
		{
			text2 = string.Empty;
		}
		if (this.awfj == null)
		{
			return StringTable.GetString(1522928113) + text2 + StringTable.GetString(1522931795);
		}
		return StringTable.GetString(1522928113) + this.awfj.GetName() + text2 + StringTable.GetString(1522931795);
	}
}

/// <summary>
/// ProcessPlanes writes a bitstream into the blocks that ImageBlockProcessor supplies, and
/// EncodeRows reads it back. A bit is stored as the parity of each value's quantization bin.
/// </summary>
internal sealed class Halftoner
{
	private readonly ImageBlockProcessor blockProcessor;

	private int[] bitSums;

	internal Halftoner(ImageBlockProcessor processor)
	{
		this.blockProcessor = processor;
	}

	private static readonly float scaleFactor = ImageBlockProcessor.ScaleFactor;

	/// <summary>
	/// This is a quarter of scaleFactor, truncated to an int, and is added to odd bins in
	/// QuantizeBit.
	/// </summary>
	private static readonly int offsetStep = (int)(0.25 * scaleFactor);

	private static int levelBits = 2;

	/// <summary>
	/// This is 2 raised to levelBits + 1, which is 8 with the current levelBits of 2.
	/// </summary>
	internal static int GetLevelCount()
	{
		int lsb = Halftoner.levelBits + 1;
		return (int)Math.Pow(2.0, (double)lsb);
	}

	/// <summary>
	/// The same bits go into both sub-blocks of each chain. Resolve runs after EmbedBits has
	/// changed those arrays in place, and its result is stored through SaveLumaValues.
	/// </summary>
	internal void ProcessPlanes(byte[] bitstream)
	{
		foreach (int[,] red in this.blockProcessor.GetBlocks())
		{
			HashChain chain = new HashChain(red, Halftoner.levelBits, string.Empty);
			this.EmbedBits(chain.GetFirstBlock(), chain.GetSecondBlock(), bitstream);
			int[,] green = chain.Resolve();
			this.blockProcessor.SaveLumaValues(green);
		}
	}

	/// <summary>
	/// bitSums is reset when enumeration starts and then accumulates across blocks, while the
	/// threshold rises by one per block. A bit seen in both sub-blocks of every block reaches 2k by
	/// block k and stays set.
	/// </summary>
	internal IEnumerable<byte[]> EncodeRows()
	{
		this.bitSums = new int[HashUtility.DefaultHashBits];
		int threshold = 1;
		foreach (int[,] block in this.blockProcessor.GetBlocks())
		{
			HashChain chain = new HashChain(block, Halftoner.levelBits, string.Empty);
			yield return this.ExtractBits(chain.GetFirstBlock(), chain.GetSecondBlock(), threshold++);
		}
	}

	/// <summary>
	/// Cells are visited row by row, and each takes the next message bit, most significant first.
	/// The index wraps to byte 0 when the stream runs out, so larger blocks repeat the message. An
	/// empty bitstream throws on the first read.
	/// </summary>
	private void EmbedBits(int[,] red, int[,] green, byte[] bitstream)
	{
		int width = red.GetLength(1);
		int height = red.GetLength(0);
		int byteIndex = 0;
		int byteBitIndex = 0;
		for (int row = 0; row < height; row++)
		{
			for (int col = 0; col < width; col++)
			{
				if (byteIndex >= bitstream.Length)
				{
					byteIndex = 0;
				}
				red[row, col] = this.QuantizeBit(red[row, col], bitstream[byteIndex], byteBitIndex);
				green[row, col] = this.QuantizeBit(green[row, col], bitstream[byteIndex], byteBitIndex);
				byteBitIndex++;
				if (byteBitIndex >= 8)
				{
					byteIndex++;
					byteBitIndex = 0;
				}
			}
		}
	}

	/// <summary>
	/// Bit position byte*8+bit indexes bitSums, so DefaultMinLength*8 positions must fit in its
	/// DefaultHashBits entries. Reading stops as soon as the output array is full.
	/// </summary>
	private byte[] ExtractBits(int[,] red, int[,] green, int threshold)
	{
		int height = red.GetLength(0);
		int width = red.GetLength(1);
		byte[] array = new byte[HashUtility.DefaultMinLength];
		byte b = 0;
		int num = 0;
		int num2 = 0;
		// A single-row block votes over every DefaultHashBits-th column. If the width is below
		// DefaultHashBits this is 0, and GetMajorityBit then returns 0.
		int num3 = (height == 1) ? (width / HashUtility.DefaultHashBits) : 1;
		for (int row = 0; row < height; row++)
		{
			for (int col = 0; col < width; col++)
			{
				int num4 = Halftoner.GetMajorityBit(red, row, col, num3);
				int num5 = Halftoner.GetMajorityBit(green, row, col, num3);
				int sumIndex = num2 * 8 + num;
				this.bitSums[sumIndex] = this.bitSums[sumIndex] + num4 + num5;
				if (this.bitSums[sumIndex] >= threshold)
				{
					b |= (byte)(1 << 7 - num);
				}
				num++;
				if (num == 8)
				{
					array[num2++] = b;
					if (num2 == array.Length)
					{
						return array;
					}
					num = 0;
					b = 0;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// bitIndex counts from the most significant bit: index 0 reads bit 7 of message. For example,
	/// value 6 with a wanted bit of 1 becomes 7. On negative values the two's-complement low bit is
	/// replaced, so -2 becomes -1.
	/// </summary>
	private int SetLowBit(int value, byte message, int bitIndex)
	{
		int mask = 1;
		int modifcationBit = (int)(message >> 7 - bitIndex) & mask;
		if ((value & mask) == modifcationBit)
		{
			return value;
		}
		return (value & ~mask) | modifcationBit;
	}

	/// <summary>
	/// The bin is value/scaleFactor rounded away from zero, and a matching parity keeps the value
	/// unchanged. With scale s, 2.4s gives bin 2, which becomes 3 and yields 3s+s/4, while -2.4s
	/// gives bin -2, which becomes -1 and yields -1.25s. Bin 0 becomes 1 with no nudge, because its
	/// sign is 0.
	/// </summary>
	private int QuantizeBit(int value, byte message, int bitIndex)
	{
		int srcBin = (int)Math.Round((double)((float)value / Halftoner.scaleFactor), MidpointRounding.AwayFromZero);
		int dstBin = this.SetLowBit(srcBin, message, bitIndex);
		if (dstBin == srcBin)
		{
			return value;
		}
		int result = (int)((float)dstBin * Halftoner.scaleFactor);
		if ((dstBin & 1) != 0)
		{
			result += Math.Sign(srcBin) * Halftoner.offsetStep;
		}
		return result;
	}

	/// <summary>
	/// This uses the same rounding as QuantizeBit, so it reads back the parity that was written. On
	/// negative bins &amp; 1 is still 1 for odd values.
	/// </summary>
	internal static int GetParity(int value)
	{
		int bin = (int)Math.Round((double)((float)value / Halftoner.scaleFactor), MidpointRounding.AwayFromZero);
		return bin & 1;
	}

	/// <summary>
	/// Columns col, col+DefaultHashBits and so on are sampled, and 1 is returned once more than
	/// half are odd. With 3 samples, 2 odd ones are enough and the loop stops early.
	/// </summary>
	internal static int GetMajorityBit(int[,] values, int row, int col, int samples)
	{
		if (samples == 1)
		{
			return Halftoner.GetParity(values[row, col]);
		}
		int half = samples / 2;
		int sum = 0;
		for (int i = 0; i < samples; i++)
		{
			int curCol = col + i * HashUtility.DefaultHashBits;
			if (Halftoner.GetParity(values[row, curCol]) == 1)
			{
				sum++;
			}
			if (sum > half)
			{
				break;
			}
		}
		return (sum > half) ? 1 : 0;
	}
}

internal sealed class BoxBlurKernel : ConvolutionFilterBase
{
	public BoxBlurKernel() : base(3, 3, 57, 9)
	{
	}

	/// <summary>
	/// The nine weights sum to 9. A fresh array is returned on every read, so callers cannot change
	/// a shared kernel.
	/// </summary>
	public override int[,] Kernel
	{
		get
		{
			return new int[,]
			{
				{
					1,
					1,
					1
				},
				{
					1,
					1,
					1
				},
				{
					1,
					1,
					1
				}
			};
		}
	}
}

internal class TiffLoader : IImageLoader
{
	/// <summary>
	/// The reader is chosen by the stream's byte order, every frame in the IFD chain is read, and
	/// the frames are wrapped in a TiffImage. Subclasses can replace the three factory methods.
	/// </summary>
	public Image Load(StreamContainer stream, LoadOptions loadOptions)
	{
		TiffStreamReader tiffStreamReader = this.CreateStreamReader(stream);
		TiffFrame[] tiffFrames = this.ReadFrames(stream, tiffStreamReader, loadOptions);
		return this.CreateImage(tiffFrames);
	}

	protected virtual Image CreateImage(TiffFrame[] tiffFrames)
	{
		return new TiffImage(tiffFrames);
	}

	protected virtual TiffStreamReader CreateStreamReader(StreamContainer streamContainer)
	{
		TiffByteOrder order = TiffStreamReader.dnkr(streamContainer);
		return TiffStreamFactory.GetTiffReader(streamContainer, order, false);
	}

	protected virtual TiffOptions CreateOptions(TiffDataType[] tiffDataTypeArray)
	{
		return new TiffOptions(tiffDataTypeArray);
	}

	/// <summary>
	/// A missing StripOffsets falls back to the JPEG interchange tag and throws if that is missing
	/// too; a zero first offset leaves the counts alone. A missing count tag falls back to the JPEG
	/// length tag, otherwise to an unsaved zero array. A zero first count triggers an estimate.
	/// </summary>
	private static void UpdateStripByteCounts(TiffOptions tiffOptions, TiffStreamReader tiffStreamReader, long ifdOffsetPos, long ifdDataOffset)
	{
		if (tiffOptions.IsTiled)
		{
			return;
		}
		ulong[] stripOffsets = tiffOptions.donl(TiffTags.StripOffsets);
		if (stripOffsets == null)
		{
			stripOffsets = tiffOptions.donl(TiffTags.JpegInerchangeFormat);
			if (stripOffsets == null)
			{
				throw new TiffImageException(StringTable.GetString(1522793996));
			}
			tiffOptions.StripOffsets = stripOffsets;
		}
		if (stripOffsets[0] == 0UL)
		{
			return;
		}
		ulong[] stripBytesCount = tiffOptions.donl(TiffTags.StripByteCounts);
		if (stripBytesCount == null)
		{
			stripBytesCount = tiffOptions.donl(TiffTags.JpegInterchangeFormatLength);
			if (stripBytesCount == null)
			{
				stripBytesCount = new ulong[stripOffsets.Length];
			}
			else
			{
				tiffOptions.StripByteCounts = stripBytesCount;
			}
		}
		if (stripBytesCount[0] == 0UL)
		{
			// The value read through dnkf at ifdDataOffset is taken as the end of the data. Zero
			// or anything past the stream length is replaced by the stream length.
			long actualFileLength = tiffStreamReader.dnkf(ifdDataOffset);
			if (actualFileLength == 0L || actualFileLength > tiffStreamReader.Length)
			{
				actualFileLength = tiffStreamReader.Length;
			}
			if (tiffOptions.Compression != TiffCompressions.None)
			{
				// Data is assumed to start after the count field, the tag entries, the next-IFD
				// field and each tag's aligned out-of-line value.
				long offset = ifdOffsetPos + tiffStreamReader.SizeOfIfdTagLength + tiffOptions.TagCount * tiffStreamReader.TagSize + tiffStreamReader.SizeOfTagValue;
				TiffDataType[] array = tiffOptions.donm();
				foreach (TiffDataType item in array)
				{
					offset += (long)item.GetAlignedDataSize(tiffStreamReader.SizeOfTagValue);
				}
				long size = actualFileLength - offset;
				if (tiffOptions.PlanarConfiguration == TiffPlanarConfigs.Separate)
				{
					size /= (long)((ulong)tiffOptions.SamplesPerPixel);
				}
				// Every strip gets the whole remaining size, and the last strip is then clipped to
				// the end. For example, with an end of 1000, a start of 200 and a last offset of
				// 900, the size is 800 and the last strip is cut to 100.
				int j = 0;
				while (j < stripBytesCount.Length)
				{
					stripBytesCount[j] = (ulong)((uint)size);
					j++;
				}
				j--;
				if ((long)(stripOffsets[j] + stripBytesCount[j]) > actualFileLength)
				{
					stripBytesCount[j] = stripOffsets[j] < (ulong)actualFileLength ? (ulong)actualFileLength - stripOffsets[j] : 0UL;
				}
			}
			else
			{
				// Uncompressed strips are sized as scanline bytes times rows per strip.
				int i = 0;
				uint size2 = TiffLoader.GetScanlineSize(tiffOptions);
				uint rowsInStrip = (uint)TiffFrameCodec.GetBlockHeight(tiffOptions);
				while (i < stripBytesCount.Length)
				{
					stripBytesCount[i] = size2 * rowsInStrip;
					i++;
				}
			}
			tiffOptions.StripByteCounts = stripBytesCount;
		}
	}

	/// <summary>
	/// Gives bytes per row, rounded up from bits. For example, width 10 with 3 contiguous 8-bit
	/// samples gives 30, and a 1-bit width of 10 gives (10+7)/8 = 2. Separate planes count one
	/// sample per pixel.
	/// </summary>
	private static uint GetScanlineSize(TiffOptions tiffOptions)
	{
		ushort[] bitsPerSampleArray = tiffOptions.BitsPerSample;
		if (bitsPerSampleArray == null || bitsPerSampleArray.Length == 0)
		{
			throw new TiffImageException(StringTable.GetString(1522794206));
		}
		uint scanLineSize;
		if (tiffOptions.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
		{
			if (tiffOptions.Photometric == TiffPhotometrics.Ycbcr)
			{
				// A missing subsampling tag defaults to a horizontal factor of 2. Only the first,
				// horizontal factor is used.
				TiffDataType tiffDataType = tiffOptions.GetTagByType(TiffTags.YcbcrSubSampling);
				if (tiffDataType == null)
				{
					tiffDataType = new TiffShortType(TiffTags.YcbcrSubSampling);
					((TiffShortType)tiffDataType).Value = new ushort[]
					{
						2
					};
				}
				if (!(tiffDataType.Value is ushort[]))
				{
					throw new TiffImageException(StringTable.GetString(1522792823));
				}
				ushort[] subSamples = (ushort[])tiffDataType.Value;
				if (subSamples.Length == 0)
				{
					throw new TiffImageException(StringTable.GetString(1522792746));
				}
				ushort horizontalSubSampling = subSamples[0];
				if (horizontalSubSampling == 0)
				{
					throw new TiffImageException(StringTable.GetString(1522792906));
				}
				// The width is rounded up to whole subsampling blocks. With width 101, factor 2
				// and 8 bits, this gives 102 luma bytes plus 2*51 chroma bytes, 204 in all. Block
				// counts above int.MaxValue become 0.
				long size = (long)(tiffOptions.ImageWidth + (horizontalSubSampling - 1UL)) / (long)((ulong)horizontalSubSampling);
				if (size > 2147483647L)
				{
					size = 0L;
				}
				scanLineSize = (uint)size * (uint)horizontalSubSampling;
				scanLineSize = (scanLineSize * (uint)bitsPerSampleArray[0] + 7U) / 8U;
				return scanLineSize + 2U * (scanLineSize / (uint)horizontalSubSampling);
			}
			else
			{
				scanLineSize = tiffOptions.ImageWidth * tiffOptions.SamplesPerPixel;
			}
		}
		else
		{
			scanLineSize = tiffOptions.ImageWidth;
		}
		return (scanLineSize * (uint)bitsPerSampleArray[0] + 7U) / 8U;
	}

	private TiffFrame[] ReadFrames(StreamContainer streamContainer, TiffStreamReader tiffStreamReader, LoadOptions loadOptions)
	{
		List<TiffFrame> frames = new List<TiffFrame>();
		try
		{
			// Each IFD yields the offset of the next one. The loop stops when ReadFrame returns
			// zero or less, which happens on an out-of-range offset or an empty tag block, or when
			// the next offset names an IFD already read.
			long offset = tiffStreamReader.InitialOffset;
			HashSet<long> visited = new HashSet<long>();
			do
			{
				offset = tiffStreamReader.dnkf(offset);
				if (!visited.Add(offset))
				{
					break;
				}
				offset = this.ReadFrame(streamContainer, tiffStreamReader, loadOptions, offset, true, frames, frames.Count);
			}
			while (offset > 0L);
		}
		catch (Exception exc)
		{
			// InvalidDataException passes through unchanged. Any other failure is rethrown as
			// ImageLoadException with the original message appended.
			if (exc is InvalidDataException)
			{
				throw;
			}
			throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522792532) + exc.Message);
		}
		return frames.ToArray();
	}

	/// <summary>
	/// Offsets outside (0, Length) and empty tag blocks return -1. Otherwise this returns the
	/// position just past the IFD's tag entries, which ReadFrames passes to dnkf to reach the next
	/// IFD.
	/// </summary>
	private long ReadFrame(StreamContainer container, TiffStreamReader tiffStreamReader, LoadOptions loadOptions, long offset, bool add, List<TiffFrame> frames, int frameNo)
	{
		if (offset >= tiffStreamReader.Length)
		{
			return -1L;
		}
		if (offset <= 0L)
		{
			return -1L;
		}
		// Exceptions are suppressed only while the tag block is read, and the finally restores
		// them even when the read throws.
		tiffStreamReader.ThrowExceptions = false;
		TiffOptions tiffOptions;
		TiffDataType[] tiffDataTypeArray;
		TiffExifReader.TiffTagGroups groups;
		TiffFrame tiffFrame;
		int height;
		int width;
		TiffExifReader.TiffIfdContent list;
		try
		{
			list = TiffExifReader.ReadIfdTagBlock(tiffStreamReader, loadOptions, offset);
		}
		finally
		{
			tiffStreamReader.ThrowExceptions = true;
		}
		tiffDataTypeArray = list.Tags;
		if (tiffDataTypeArray.Length == 0)
		{
			return -1L;
		}
		tiffOptions = this.CreateOptions(tiffDataTypeArray);
		tiffOptions.ByteOrder = tiffStreamReader.ByteOrder;
		groups = TiffExifReader.CollectGroupedTags(tiffDataTypeArray, tiffStreamReader, offset, loadOptions);
		XmpPacketWrapper xmp = TiffExifReader.ExtractXmp(tiffDataTypeArray);
		long ifdOffsetPos = offset;
		offset += tiffStreamReader.TagSize * list.TagCount + tiffStreamReader.SizeOfIfdTagLength;
		TiffLoader.UpdateStripByteCounts(tiffOptions, tiffStreamReader, ifdOffsetPos, offset);
		height = (int)tiffOptions.ImageLength;
		width = (int)tiffOptions.ImageWidth;
		// Frames are decoded here when there is no Compression tag or its value is in the
		// supported list. BinarySearch needs that list to be sorted.
		if (!tiffOptions.IsTagPresent(TiffTags.Compression) || TiffExifReader.GetSupportedCompressions().BinarySearch(tiffOptions.Compression) >= 0)
		{
			TiffRasterImageLoader loader = new TiffRasterImageLoader(tiffOptions, width, height, container.Stream, loadOptions);
			tiffFrame = new TiffFrame(tiffOptions, width, height, loader);
			// The frame and its loader refer to each other, so the link is set after both exist.
			loader.Frame = tiffFrame;
			// Exif data is attached only when grouped tags exist or the orientation is above 1.
			if (groups.HasTags() || (ushort)tiffOptions.Orientation > 1)
			{
				ExifData exifData = new ExifData();
				exifData.CommonTags = groups.GetCommonTags();
				exifData.ExifTags = groups.GetExifTags();
				exifData.GPSTags = groups.GetGpsTags();
				exifData.IsBigEndian = (tiffStreamReader.ByteOrder == TiffByteOrder.BigEndian);
				exifData.Orientation = (ExifOrientation)tiffOptions.Orientation;
				tiffFrame.ExifData = exifData;
			}
			tiffFrame.XmpData = xmp;
			frames.Add(tiffFrame);
			return offset;
		}
		// Sub-IFD reads pass add as false, so an unsupported nested IFD is skipped rather than
		// sent to the fallback again.
		if (add)
		{
			TiffFrame tiffFrame2 = this.LoadFrameWithGdi(container, loadOptions, tiffDataTypeArray, frameNo, width, height, tiffStreamReader);
			if (tiffFrame2 != null)
			{
				frames.Add(tiffFrame2);
			}
		}
		return offset;
	}

	/// <summary>
	/// Decodes with System.Drawing under the stream's SyncRoot lock, because the shared stream is
	/// read. The frame's options are rebuilt as uncompressed 8-8-8 RGB with the bitmap's
	/// resolution. If the bitmap has too few pages, a blank frame built from the tags is returned.
	/// </summary>
	private TiffFrame LoadFrameWithGdi(StreamContainer streamContainer, LoadOptions loadOptions, TiffDataType[] tiffDataTypeArray, int frameNo, int width, int height, TiffStreamReader tiffStreamReader)
	{
		try
		{
			lock (streamContainer.SyncRoot)
			{
				using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(streamContainer.Stream))
				{
					if (bmp.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page) > frameNo)
					{
						bmp.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, frameNo);
						TiffOptions tiffOptions = this.CreateOptions(tiffDataTypeArray);
						tiffOptions.Photometric = TiffPhotometrics.Rgb;
						tiffOptions.Compression = TiffCompressions.None;
						tiffOptions.Xresolution = new TiffRational((uint)bmp.HorizontalResolution, 1U);
						tiffOptions.Yresolution = new TiffRational((uint)bmp.VerticalResolution, 1U);
						tiffOptions.BitsPerSample = new ushort[]
						{
							8,
							8,
							8
						};
						TiffFrame tiffFrame = new TiffFrame(tiffOptions, bmp.Width, bmp.Height);
						Rectangle rectangle = new Rectangle(0, 0, bmp.Width, bmp.Height);
						TiffFrameSource frameSource = new TiffFrameSource(bmp, tiffFrame);
						RectangleTiler.ProcessRegion(rectangle, frameSource, loadOptions);
						return tiffFrame;
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Each SubIfd tag's first offset is read as a frame. When two frames are collected,
			// the second is kept only if it is larger in both dimensions; otherwise the first
			// stays.
			List<TiffFrame> list = new List<TiffFrame>(4);
			foreach (TiffDataType type in tiffDataTypeArray)
			{
				if (type.TagId == TiffTags.SubIfd)
				{
					uint[] subIfdOffsets = ((TiffLongType)type).Values;
					if (subIfdOffsets.Length != 0)
					{
						uint offset = subIfdOffsets[0];
						if (this.ReadFrame(streamContainer, tiffStreamReader, loadOptions, offset, false, list, 0) >= 0L)
						{
							if (list.Count > 1)
							{
								Size size0 = list[0].Size;
								Size size2 = list[1].Size;
								if (size0.Width < size2.Width && size0.Height < size2.Height)
								{
									list.RemoveAt(0);
								}
								else
								{
									list.RemoveAt(1);
								}
							}
						}
					}
				}
			}
			if (list.Count > 0)
			{
				return list[0];
			}
			// Only non-null options with a recovery mode below MaximalRecover throw. Null options
			// or maximal recovery fall through to a blank frame of the IFD's width and height.
			if (loadOptions != null && loadOptions.DataRecoveryMode < DataRecoveryMode.MaximalRecover)
			{
				throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522792509) + ex.Message);
			}
		}
		return new TiffFrame(this.CreateOptions(tiffDataTypeArray), width, height);
	}
}
