/*
 * Decodes PNG pixel data into a caller's drawing target. Draw describes the source layout, reuses
 * one stream reader per target, and picks a color-type decoder, wrapping it in a bit-depth filter
 * when needed. Render then adds a color converter when the source and destination formats differ.
 * It either decodes interlaced data or reads the rows in strips, which RegionDataSource crops and
 * hands to the drawer. Readers live in a dictionary guarded by syncRoot and are disposed once the
 * last needed row has been read. The file also holds two row decoders (byte-packed ARGB and 16-bit
 * running-sum RGB), a chunk record with two fixed-value setters, a binary serialization surrogate
 * and an array holder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Png;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed partial class PngRasterLoader : DisposableObject, IBoundsHandler, IRegionRenderer
{
	/// <summary>
	/// Source layout returned by GetRegion; Render compares its export settings with the caller's
	/// options to decide whether a converter is inserted.
	/// </summary>
	private readonly OwnerReference region;

	private readonly EntityAppearance appearance;

	/// <summary>
	/// A positive GetEffectiveLimit makes ReadImage split large areas into strips, and
	/// CollectGarbage runs after every strip is drawn.
	/// </summary>
	private readonly CacheNode cacheNode;

	/// <summary>
	/// Backing bytes for every reader's SeekableStream; disposed only after all readers are
	/// released.
	/// </summary>
	private readonly PixelBuffer8<byte> pixelData;

	private PngSaveSettings pngInfo;

	private readonly object syncRoot;

	/// <summary>
	/// One reader per drawing target, so repeated Draw calls on the same target continue from where
	/// its stream stopped; every access happens under syncRoot.
	/// </summary>
	private readonly Dictionary<IRegionFiller, PixelStreamReader2> readers;

	/// <summary>
	/// Row bound set by Draw; once a strip's bottom reaches it, ReadStrip disposes the reader
	/// because no further rows are expected.
	/// </summary>
	private int lastRow;

	public PngSaveSettings GetPngInfo()
	{
		return this.pngInfo;
	}

	[SpecialName]
	public bool GetIsEmpty()
	{
		return false;
	}

	[SpecialName]
	public RenderOptions6 GetRegion()
	{
		return this.region;
	}

	public void Draw(Rectangle region, IRegionFiller data)
	{
		ClippedBitmapBuffer clippedBuffer;
		PixelBuffer9 pixelBuffer;
		// The last row comes from the target's clip bounds or its bounds; other targets fall back
		// to GetPixelWidth, which elsewhere serves as the full image height.
		if ((clippedBuffer = data as ClippedBitmapBuffer) != null)
		{
			this.lastRow = clippedBuffer.GetClipBounds().Bottom;
		}
		else if ((pixelBuffer = data as PixelBuffer9) != null)
		{
			this.lastRow = pixelBuffer.GetBounds().Bottom;
		}
		else
		{
			this.lastRow = (int)this.pngInfo.GetPixelWidth();
		}
		OwnerReference owner = this.CreateRegion();
		// Readers are cached only when the flag is 0; the flag-1 path in Render decodes through
		// DecodeInterlaced and never uses the stored owner.
		if (this.GetPngInfo().GetSRgbFlag() == 0)
		{
			PixelStreamReader2 reader;
			lock (this.syncRoot)
			{
				if (!this.readers.ContainsKey(data))
				{
					reader = this.CreateReader();
					this.readers.Add(data, reader);
				}
				else
				{
					reader = this.readers[data];
				}
			}
			owner.SetOwner(reader);
		}
		RasterDrawerBase drawer = this.CreateDrawer(data);
		// 8-bit data, and 16-bit data bound for an IClipper, go straight to the color-type drawer;
		// every other depth is wrapped in a filter chosen by depth and by whether the image is
		// indexed.
		if (this.pngInfo.GetBitDepth() == 8 || (this.pngInfo.GetBitDepth() == 16 && data is IClipper))
		{
			this.Render(region, owner, drawer);
			return;
		}
		IRenderOptions2 input = FilterFactory.CreateFilter(this.pngInfo.GetBitDepth(), this.pngInfo.GetColorType() == PngColorType.IndexedColor, drawer);
		this.Render(region, owner, input);
	}

	/// <summary>
	/// Maps each of the five color types to its own decoder over the same target; any other value
	/// throws a PngImageException.
	/// </summary>
	private RasterDrawerBase CreateDrawer(IRegionFiller data)
	{
		PngColorType pngColorType = this.GetPngInfo().GetColorType();
		RasterDrawerBase result;
		switch (pngColorType)
		{
		case PngColorType.Grayscale:
			result = new ByteToLongExpander(data, this.pngInfo);
			break;
		case PngColorType.Truecolor:
			result = new Triplet48Decoder(data, this.pngInfo);
			break;
		case PngColorType.IndexedColor:
			result = new PaletteColorMapper(data, this.GetPngInfo().GetPalette(), this.pngInfo);
			break;
		case PngColorType.GrayscaleWithAlpha:
			result = new PackedLongDecoder(data, this.pngInfo);
			break;
		case PngColorType.TruecolorWithAlpha:
			result = new WordDecoder(data, this.pngInfo);
			break;
		default:
			throw new global::ZenviNor.CadExceptions.ImageFormats.PngImageException(ResourceStrings2.GetString(-923675939), new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923675939)));
		}
		return result;
	}

	public void Render(Rectangle region, RenderOptions6 options, IRenderOptions2 drawer)
	{
		IRenderOptions2 target = drawer;
		// Wrapping in ValidatingDrawer happens before any converter, so the converter feeds the
		// validating layer.
		if (RasterCheck.IsInvalidPattern())
		{
			target = new ValidatingDrawer(drawer);
		}
		RenderOptions6 source = this.GetRegion();
		// A converter is needed when color model, component sum or component count differ. Its
		// destination stride is (width × component sum + 7) / 8, e.g. width 10 and sum 12 give 127
		// / 8 = 15 bytes per row.
		if (source.GetExportSettings().GetColorModel() != options.GetExportSettings().GetColorModel() || source.GetExportSettings().GetComponentSum() != options.GetExportSettings().GetComponentSum() || source.GetExportSettings().GetComponentCount() != options.GetExportSettings().GetComponentCount())
		{
			object tag = null;
			if (this.appearance != null)
			{
				tag = this.appearance.GetTag();
			}
			target = new BufferedRasterWrapper(ConverterRegistry.CreateConverter((int)this.GetPngInfo().GetGamma(), region.Height, this.pngInfo.GetRowByteCount((int)this.pngInfo.GetGamma()), this.GetPngInfo().GetPalette(), source.GetExportSettings(), region, options.GetColorPalette(), options.GetExportSettings(), (region.Width * options.GetExportSettings().GetComponentSum() + 7) / 8, options.GetQuantizer(), options.GetEncoder(), options.GetFilter(), options.GetPixelDepth(), tag), target);
		}
		byte flag = this.GetPngInfo().GetSRgbFlag();
		if (flag != 0)
		{
			// Only flag values 0 and 1 are accepted; anything else throws before decoding starts.
			if (flag != 1)
			{
				throw new global::ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923676002), this.pngInfo.GetSRgbFlag()), new NotSupportedException());
			}
			// Out-of-memory triggers up to two more attempts with the boolean argument set to
			// true; after the third failure the error is wrapped in a FrameworkException.
			try
			{
				this.DecodeInterlaced(region, target, false);
				return;
			}
			catch (OutOfMemoryException)
			{
				try
				{
					this.DecodeInterlaced(region, target, true);
					return;
				}
				catch (OutOfMemoryException)
				{
					try
					{
						this.DecodeInterlaced(region, target, true);
						return;
					}
					catch (OutOfMemoryException ex)
					{
						throw new global::ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923675969), ex);
					}
				}
			}
		}
		OwnerReference owner = options as OwnerReference;
		// The reader attached by Draw is reused when present; a direct Render call without one
		// gets a fresh reader positioned by CreateReader.
		PixelStreamReader2 reader = ((owner != null && owner.GetOwner() != null) ? owner.GetOwner() : this.CreateReader());
		this.ReadImage(region, target, reader);
	}

	protected override void ReleaseManagedResources()
	{
		// Cached readers are disposed before pixelData because their streams read from it.
		this.ReleaseReader(null);
		this.pixelData.Dispose();
		base.ReleaseManagedResources();
	}

	private PixelStreamReader2 CreateReader()
	{
		// Every reader starts two bytes into the pixel buffer.
		SeekableStream stream = new SeekableStream(this.pixelData);
		stream.Seek(2L, SeekOrigin.Begin);
		return new PixelStreamReader2(stream, this.pngInfo);
	}

	/// <summary>
	/// Returns the encoded byte count for a rectangle's rows, one extra byte per row beyond the row
	/// data. For flag 0, height 4 with 30 row bytes gives 4 × 31 = 124. For flag 1 the sum covers
	/// seven passes, each using ComputeBlockIndex for its width and ComputeBlockOffset for its row
	/// count.
	/// </summary>
	private int GetEncodedSize(Rectangle destRect)
	{
		if (this.GetPngInfo().GetSRgbFlag() == 0)
		{
			return destRect.Height * (this.pngInfo.GetRowByteCount((int)this.GetPngInfo().GetGamma()) + 1);
		}
		if (this.GetPngInfo().GetSRgbFlag() == 1)
		{
			int num = 0;
			int num2 = 0;
			while (num2 < 7)
			{
				int num3 = MathHelpers2.ComputeBlockIndex((int)this.GetPngInfo().GetGamma(), num2);
				int num4 = MathHelpers2.ComputeBlockOffset(destRect.Height, num2);
				num += num4 * (this.pngInfo.GetRowByteCount(num3) + 1);
				num2++;
			}
			return num;
		}
		throw new global::ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923676088), new global::ZenviNor.CadExceptions.ImageFormats.PngImageException(string.Format(ResourceStrings2.GetString(-923676119), this.GetPngInfo().GetSRgbFlag())));
	}

	private void SetPngInfo(PngSaveSettings data)
	{
		if (RasterCheck.IsInvalidPattern())
		{
			// The shallow copy keeps the caller's settings unchanged when the color type is
			// replaced.
			PngSaveSettings copy = (PngSaveSettings)data.CreateShallowCopy();
			switch (data.GetColorType())
			{
			case PngColorType.Grayscale:
				copy.SetColorType(PngColorType.GrayscaleWithAlpha);
				break;
			case PngColorType.GrayscaleWithAlpha:
				copy.SetColorType(PngColorType.Grayscale);
				break;
			case PngColorType.IndexedColor:
				copy.SetColorType(PngColorType.Truecolor);
				break;
			case PngColorType.Truecolor:
				copy.SetColorType(PngColorType.Grayscale);
				break;
			case PngColorType.TruecolorWithAlpha:
				copy.SetColorType(PngColorType.IndexedColor);
				break;
			}
			data = copy;
		}
		this.pngInfo = data;
	}

	/// <summary>
	/// With a reader argument, removes the first dictionary entry holding it and disposes the
	/// reader even if no entry matched. With null, disposes every cached reader and empties the
	/// dictionary.
	/// </summary>
	private void ReleaseReader(PixelStreamReader2 data)
	{
		object obj = this.syncRoot;
		bool flag = false;
		try
		{
			// The ref flag ensures Monitor.Exit runs only when the lock was really taken.
			Monitor.Enter(obj, ref flag);
			if (data != null)
			{
				foreach (KeyValuePair<IRegionFiller, PixelStreamReader2> item in this.readers)
				{
					if (item.Value == data)
					{
						this.readers.Remove(item.Key);
						// Leaving the loop right after Remove avoids continuing to enumerate a
						// dictionary that has just been modified.
						break;
					}
				}
				data.Dispose();
				return;
			}
			foreach (KeyValuePair<IRegionFiller, PixelStreamReader2> item2 in this.readers)
			{
				item2.Value.Dispose();
			}
			this.readers.Clear();
		}
		finally
		{
			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}

	/// <summary>
	/// Builds the source description: the image palette, the full row byte count as channel count,
	/// and export settings matching the color type; unknown color types throw.
	/// </summary>
	private OwnerReference CreateRegion()
	{
		OwnerReference region = new OwnerReference();
		region.SetColorPalette(this.GetPngInfo().GetPalette());
		region.SetFilter(null);
		region.SetPixelDepth(0);
		region.SetEncoder(null);
		region.SetChannelCount(this.GetPngInfo().GetRowByteCount((int)this.pngInfo.GetGamma()));
		switch (this.GetPngInfo().GetColorType())
		{
		case PngColorType.Grayscale:
			region.SetExportSettings(ColorValue.CreateGray(this.pngInfo.GetBitDepth()));
			break;
		case PngColorType.Truecolor:
			region.SetExportSettings(ColorValue.CreateRgb((int)this.pngInfo.GetBitDepth()));
			break;
		case PngColorType.IndexedColor:
			region.SetExportSettings(ColorValue.GetPixel0());
			break;
		case PngColorType.GrayscaleWithAlpha:
			region.SetExportSettings(ColorValue.CreateGrayscale((int)this.pngInfo.GetBitDepth()));
			break;
		case PngColorType.TruecolorWithAlpha:
			region.SetExportSettings(ColorValue.CreateRgba((int)this.pngInfo.GetBitDepth()));
			break;
		default:
			throw new global::ZenviNor.CadExceptions.ImageFormats.PngImageException(ResourceStrings2.GetString(-923675939), new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923675939)));
		}
		return region;
	}

	/// <summary>
	/// Decodes the rectangle through one reader, in strips when a memory limit is set and the area
	/// exceeds 87040 pixels. Width 1000 gives 87 rows per strip, so height 200 becomes strips of
	/// 87, 87 and 26. Math.Max keeps at least one row when a single row is wider than that.
	/// </summary>
	private void ReadImage(Rectangle destRect, IRenderOptions2 drawer, PixelStreamReader2 data)
	{
		int num3 = destRect.Width * destRect.Height;
		int num4 = (int)this.GetPngInfo().GetGamma();
		int num = (int)this.GetPngInfo().GetPixelWidth();
		long num5 = data.GetStreamPosition();
		try
		{
			// The encoded size of the whole image is computed once and passed to every strip read.
			int num6 = this.GetEncodedSize(new Rectangle(0, 0, num4, num));
			if (this.cacheNode.GetEffectiveLimit() > 0 && num3 > 87040)
			{
				int num7 = Math.Max(1, 87040 / destRect.Width);
				int num2 = 0;
				while (num2 < destRect.Height)
				{
					if (num7 + num2 > destRect.Height)
					{
						num7 = destRect.Height - num2;
					}
					Rectangle destRect2 = new Rectangle(destRect.X, destRect.Y + num2, destRect.Width, num7);
					num2 += num7;
					this.ReadStrip(destRect2, drawer, data, num4, num6);
				}
			}
			else
			{
				this.ReadStrip(destRect, drawer, data, num4, num6);
			}
		}
		catch (Exception ex)
		{
			// Memory and overflow failures are turned into LimitMemoryException before rethrowing.
			if (ex is OutOfMemoryException)
			{
				ex = new global::ZenviNor.CadExceptions.LimitMemoryException(ResourceStrings2.GetString(-923676132), ex, int.MaxValue);
			}
			else if (ex is OverflowException)
			{
				ex = new global::ZenviNor.CadExceptions.LimitMemoryException(ResourceStrings2.GetString(-923675672), ex, 4);
			}
			// A reader whose stream has moved is no longer at a usable position, so it is
			// released; an untouched one stays cached.
			if (data.GetStreamPosition() != num5)
			{
				this.ReleaseReader(data);
			}
			throw ex;
		}
	}

	private void ReadStrip(Rectangle destRect, IRenderOptions2 drawer, PixelStreamReader2 data, int scanbytes, int decodedbytes)
	{
		int num = this.GetEncodedSize(destRect);
		// A negative size means the int product overflowed; the OverflowException is mapped by
		// ReadImage.
		if (num < 0)
		{
			throw new OverflowException();
		}
		// Each row is requested with its full-width byte count plus one extra byte.
		byte[] scanlines = data.ReadRegion(this.pngInfo.GetRowByteCount(scanbytes) + 1, destRect, decodedbytes, num);
		if (destRect.Bottom >= this.lastRow)
		{
			this.ReleaseReader(data);
		}
		RegionDataSource colormapper = new RegionDataSource(scanlines, destRect, this.pngInfo, this.appearance, drawer, this.cacheNode);
		TileWriter2.WriteTiles(destRect, colormapper, (IContentSource)this.appearance);
	}

	/// <summary>
	/// Source pixel i lands at column (i &lt;&lt; log2) + x, so log2 3 and x 2 map pixels to
	/// columns 2, 10, 18. Only columns inside srcRect are copied, at offsets relative to
	/// srcRect.Left.
	/// </summary>
	private static void CopyPixels(int n, int log2, int x, int size, int dstIndex, Rectangle srcRect, byte[] data, IList<byte> buff)
	{
		for (int i = 0; i < n; i++)
		{
			int num = (i << log2) + x;
			if (num >= srcRect.Left && num < srcRect.Right)
			{
				MemoryUtility.CopyList(data, (long)(i * size), buff, (long)(dstIndex + (num - srcRect.Left) * size), (long)size);
			}
		}
	}

	/// <summary>
	/// Same column mapping as CopyPixels, but each pixel is written at its byte offset in the
	/// stream.
	/// </summary>
	private static void WriteBytePixels(int n, int log2, int x, int size, Rectangle srcRect, byte[] data, StreamContainer d)
	{
		for (int i = 0; i < n; i++)
		{
			int num = (i << log2) + x;
			if (num >= srcRect.Left && num < srcRect.Right)
			{
				d.Position = (num - srcRect.Left) * size;
				d.Write(data, i * size, size);
			}
		}
	}

	/// <summary>
	/// Bit-granular form of CopyPixels, where offsets and size count bits instead of bytes.
	/// </summary>
	private void CopyBitPixels(int n, int log2, int x, int size, int dstIndex, Rectangle srcRect, byte[] data, IList<byte> buff)
	{
		for (int i = 0; i < n; i++)
		{
			int num = (i << log2) + x;
			if (num >= srcRect.Left && num < srcRect.Right)
			{
				BitCopier.CopyBits(data, i * size, buff, dstIndex + (num - srcRect.Left) * size, size);
			}
		}
	}

	/// <summary>
	/// Read-modify-write keeps neighbouring bits in shared bytes. Size 4 at relative column 3 gives
	/// bit offset 12, start byte 1 and (16 + 7) / 8 − 1 + 1 = 2 bytes, which fits the two-byte
	/// scratch array.
	/// </summary>
	private void WriteBitPixels(int n, int log2, int x, int size, Rectangle srcRect, byte[] data, StreamContainer d)
	{
		byte[] array = new byte[1 + (size + 7) / 8];
		for (int i = 0; i < n; i++)
		{
			int num = (i << log2) + x;
			if (num < srcRect.Left || num >= srcRect.Right)
			{
				continue;
			}
			int num2 = i * size;
			int num3 = (num - srcRect.Left) * size;
			int num4 = num3 + size;
			int num5 = num3 / 8;
			int num6 = (num4 + 7) / 8 - num5 + 1;
			d.Position = num5;
			d.Read(array, 0, num6);
			BitCopier.CopyBits(data, num2, array, num3 % 8, size);
			d.Position = num5;
			d.Write(array, 0, num6);
		}
	}

	/// <summary>
	/// Holds one strip's decoded rows, each the full image width, and forwards the requested part
	/// of them to the drawer.
	/// </summary>
	private sealed class RegionDataSource : IBoundsAware
	{
		private readonly byte[] scanlines;

		private readonly Rectangle sourceRect;

		private readonly PngSaveSettings pngInfo;

		private readonly EntityAppearance appearance;

		private readonly IRenderOptions2 drawer;

		private readonly CacheNode cacheNode;

		public RegionDataSource(byte[] scanlines, Rectangle srcRect, PngSaveSettings ihdr, EntityAppearance palette, IRenderOptions2 drawer, CacheNode pngImageLimits)
		{
			this.scanlines = scanlines;
			sourceRect = srcRect;
			pngInfo = ihdr;
			appearance = palette;
			this.drawer = drawer;
			cacheNode = pngImageLimits;
		}

		public void SetBounds(Rectangle destRect)
		{
			int num = (int)pngInfo.GetGamma();
			// Only a rectangle covering the whole image is passed through unchanged; any other is
			// copied row by row into a tight buffer. The start is (destRect.Y − sourceRect.Y) full
			// rows plus the byte count of destRect.X pixels, and each step advances one full
			// source row.
			if (destRect.Height != (int)pngInfo.GetPixelWidth() || destRect.Width != num || destRect.X != 0 || destRect.Y != 0)
			{
				byte[] array = new byte[destRect.Height * pngInfo.GetRowByteCount(destRect.Width)];
				int num2 = pngInfo.GetRowByteCount(num);
				int num3 = pngInfo.GetRowByteCount(destRect.Width);
				int num4 = (destRect.Y - sourceRect.Y) * num2 + pngInfo.GetRowByteCount(destRect.X);
				int num5 = 0;
				for (int i = 0; i < destRect.Height; i++)
				{
					Array.Copy(scanlines, num4, array, num5, num3);
					num4 += num2;
					num5 += num3;
				}
				drawer.Draw(destRect, array, new Point(destRect.X, destRect.Y), new Point(destRect.Right, destRect.Bottom), appearance);
			}
			else
			{
				drawer.Draw(destRect, scanlines, new Point(destRect.X, destRect.Y), new Point(destRect.Right, destRect.Bottom), appearance);
			}
			// Collecting after every strip keeps cache use bounded while many strips are drawn.
			cacheNode.CollectGarbage();
		}
	}
}

/// <summary>
/// Builds int pixels from four bytes per pixel. With a stream, the bytes are packed high to low.
/// Without one, each of the first three is inverted and scaled by the inverted fourth: bytes 0,
/// 255, 100, 51 give 204, 0 and 155 × 204 / 255 = 124, with the top byte 255.
/// </summary>
internal class ArgbRowReader2 : RasterBitWriter
{
	protected readonly int bytesPerSample;

	private MemoryStream stream;

	public ArgbRowReader2(MemoryStream strm, int cd, int w, int et, Rectangle r)
		: base(cd, w, et, r)
	{
		// The per-pixel step is the bit depth divided by 8, so bytes beyond the first four are
		// skipped.
		bytesPerSample = cd / 8;
		stream = strm;
	}

	protected override void WritePixels(object buffer, ref int r, IList<byte> data, int idx, int size, int pixels)
	{
		int[] array = (int[])buffer;
		if (stream != null)
		{
			for (int i = 0; i < pixels; i++)
			{
				array[r++] = (data[idx] << 24) | (data[idx + 1] << 16) | (data[idx + 2] << 8) | data[idx + 3];
				idx += bytesPerSample;
			}
			return;
		}
		for (int j = 0; j < pixels; j++)
		{
			int num = data[idx];
			int num2 = data[idx + 1];
			int num3 = data[idx + 2];
			int num4 = data[idx + 3];
			int num5 = (255 - num) * (255 - num4) / 255;
			int num6 = (255 - num2) * (255 - num4) / 255;
			int num7 = (255 - num3) * (255 - num4) / 255;
			int num8 = ((255 << 24) | (num5 << 16) | (num6 << 8) | num7);
			array[r++] = num8;
			idx += bytesPerSample;
		}
	}
}

/// <summary>
/// Rebuilds 16-bit RGB from per-pixel differences. Each channel adds its sample to a running total
/// modulo 65536, e.g. 65535 + 2 gives 1. The totals survive across calls within a row and reset in
/// OnRowStart.
/// </summary>
internal sealed class Rgb48DifferenceDecoder : RasterBitWriter
{
	private readonly int bytesPerSample;

	private readonly bool littleEndian;

	private int red;

	private int green;

	private int blue;

	public Rgb48DifferenceDecoder(int cd, int w, int et, Rectangle r, TiffByteOrder byteOrder)
		: base(cd, w, et, r)
	{
		bytesPerSample = cd / 8;
		littleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	protected override void WritePixels(object buffer, ref int r, IList<byte> data, int idx, int size, int pixels)
	{
		int num;
		int num2;
		int num3;
		int num4;
		int num5;
		int num6;
		int num7;
		long[] array = (long[])buffer;
		num = red;
		num2 = green;
		num3 = blue;
		int num9 = bytesPerSample;
		bool flag = littleEndian;
		for (num4 = 0; num4 < pixels; num4++)
		{
			if (flag)
			{
				// Byte order decides which byte of each pair is the high byte.
				num5 = (data[idx + 1] << 8) | data[idx];
				num6 = (data[idx + 3] << 8) | data[idx + 2];
				num7 = (data[idx + 5] << 8) | data[idx + 4];
			}
			else
			{
				num5 = (data[idx] << 8) | data[idx + 1];
				num6 = (data[idx + 2] << 8) | data[idx + 3];
				num7 = (data[idx + 4] << 8) | data[idx + 5];
			}
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			// Red, green and blue occupy bits 32, 16 and 0, and the constant fills the top 16 bits
			// above them.
			long num10 = (-281474976710656L | ((long)num
				<< 32) | ((long)num2
				<< 16) | num3);
			array[r++] = num10;
			idx += num9;
		}
		red = num;
		green = num2;
		blue = num3;
	}

	/// <summary>
	/// Advances the running totals over pixels that are not written, so later pixels in the row
	/// still decode correctly.
	/// </summary>
	protected override void OnSegmentWrite(IList<byte> buffer, int idx, int size, int pixels)
	{
		int num;
		int num2;
		int num3;
		int num4;
		int num5;
		int num6;
		int num7;
		num = red;
		num2 = green;
		num3 = blue;
		bool flag = littleEndian;
		int num8 = bytesPerSample;
		for (num4 = 0; num4 < pixels; num4++)
		{
			if (flag)
			{
				num5 = (buffer[idx + 1] << 8) | buffer[idx];
				num6 = (buffer[idx + 3] << 8) | buffer[idx + 2];
				num7 = (buffer[idx + 5] << 8) | buffer[idx + 4];
			}
			else
			{
				num5 = (buffer[idx] << 8) | buffer[idx + 1];
				num6 = (buffer[idx + 2] << 8) | buffer[idx + 3];
				num7 = (buffer[idx + 4] << 8) | buffer[idx + 5];
			}
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			idx += num8;
		}
		red = num;
		green = num2;
		blue = num3;
	}

	protected override void OnRowStart()
	{
		red = 0;
		green = 0;
		blue = 0;
	}
}

/// <summary>
/// Chunk metadata container; SetMagic and SetLimit each accept a single fixed value and throw
/// ArgumentOutOfRangeException for any other, while the other setters store anything.
/// </summary>
internal sealed class ChunkRecord4 : ShallowCopyable
{
	private ChunkHeader6 header;

	private HandleSet payload;

	private string label;

	private int length;

	private int index;

	private int flags;

	private ChunkFooter footer;

	private int magic;

	private int version;

	private int limit;

	public int GetMagic()
	{
		return magic;
	}

	public void SetMagic(int value)
	{
		if (value != 1347637059)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761847));
		}
		magic = value;
	}

	public int GetLimit()
	{
		return limit;
	}

	public void SetLimit(int value)
	{
		if (value != 1024)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761826));
		}
		limit = value;
	}

	public int GetVersion()
	{
		return version;
	}

	public void SetVersion(int value)
	{
		version = value;
	}

	public ChunkHeader6 GetHeader()
	{
		return header;
	}

	public void SetHeader(ChunkHeader6 value)
	{
		header = value;
	}

	public ChunkFooter GetFooter()
	{
		return footer;
	}

	public void SetFooter(ChunkFooter value)
	{
		footer = value;
	}

	public HandleSet GetPayload()
	{
		return payload;
	}

	public void SetPayload(HandleSet value)
	{
		payload = value;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void SetFlags(int value)
	{
		flags = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public int GetLength()
	{
		return length;
	}

	public void SetLength(int value)
	{
		length = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}
}

internal class SerializationSurrogateSet : SurrogateSerializerBase<GraphicGroup>
{
	private sealed class BinarySurrogate : ISerializationSurrogate
	{
		/// <summary>
		/// Only TextFormat3 objects are written, as a byte array under one key; other objects add
		/// nothing to info.
		/// </summary>
		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			TextFormat3 format;
			if ((format = obj as TextFormat3) == null)
			{
				return;
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				SerializerRegistry3.GetConverter(typeof(TextFormat3)).Write(format, new BinaryWriter(memoryStream));
				info.AddValue(ResourceStrings2.GetString(-923692941), memoryStream.ToArray());
			}
		}

		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			byte[] array;
			// A stored value that is not a byte array yields null instead of an object.
			if ((array = info.GetValue(ResourceStrings2.GetString(-923692941), typeof(byte[])) as byte[]) == null)
			{
				return null;
			}
			using (Stream input = new MemoryStream(array))
			{
				return SerializerRegistry3.GetConverter(typeof(TextFormat3)).Read(new BinaryReader(input));
			}
		}
	}

	public SerializationSurrogateSet()
	{
		RegisterSurrogate<TextFormat3>(new BinarySurrogate());
	}
}

internal sealed class PaletteHolder2
{
	/// <summary>
	/// Array reference stored and returned as given, with no copy.
	/// </summary>
	private ScanState3[] entries;

	public ScanState3[] GetEntries()
	{
		return entries;
	}

	public void SetEntries(ScanState3[] value)
	{
		entries = value;
	}
}
