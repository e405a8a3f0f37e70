/*
 * Shared base for TIFF decoders over a TiffImageBase: the constructor reads strip height, row size
 * and options from the image and builds a TiffStripDecoder over its offsets and byte counts, while
 * subclasses implement ProcessRegion and GetRowStride. A chunked writer from GetBuffer and a
 * scratch array sized by GetBufferSize are created on first use and then reused. Decoded blocks
 * pass through the chunked writer into an IGraphicsState, and finished pixel arrays go through
 * ProcessPixels to a 32- or 64-bit loader. Strip failures either throw or, in data recovery mode,
 * record a code and continue.
 */
using System;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

internal abstract class TiffDecoderBase<TImage> : DisposableObject, IPixelRowSink, IRegionInvalidator, IPixelSource where TImage : TiffImageBase
{
	protected readonly TImage image;

	protected readonly TiffStripDecoder stripDecoder;

	protected readonly TiffStreamReader streamReader;

	protected readonly int rowsPerStrip;

	protected readonly Rectangle region;

	protected readonly int bytesPerRow;

	protected readonly LoadOptions loadOptions;

	protected int stripCode;

	protected bool finished;

	protected int rowLimit;

	private IChunkedStream chunkedStream;

	private readonly BufferPool2 memoryManager;

	private byte[] scratchBuffer;

	private readonly TiffOptionsSnapshot optionsSnapshot;

	private readonly bool useBuffer;

	/// <summary>
	/// Read-only in effect: assigning throws NotSupportedException.
	/// </summary>
	public BufferPool2 MemoryMgr
	{
		get
		{
			return memoryManager;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	protected TiffDecoderBase(TImage image, TiffStreamReader streamReader, Rectangle region, BufferPool2 memoryManager)
	{
		this.region = region;
		this.image = image;
		this.streamReader = streamReader;
		rowsPerStrip = image.GetRowsPerStrip();
		// Example: width 100 at 24 bits per pixel is 2400 bits, which is 300 bytes per row.
		bytesPerRow = BitUtils.BitsToBytes(image.Width * image.Options.BitsPerPixel);
		stripDecoder = new TiffStripDecoder(streamReader, image.Options, image.Height, image.Offsets, image.ByteCounts, rowsPerStrip);
		loadOptions = image.GetLoadOptions();
		this.memoryManager = memoryManager;
		optionsSnapshot = new TiffOptionsSnapshot(image.Options);
	}

	public abstract void ProcessRegion(Rectangle area);

	public abstract ulong GetRowStride();

	protected TiffOptionsSnapshot GetDecoderOptions()
	{
		return optionsSnapshot;
	}

	protected bool RequiresPlanarDecoding()
	{
		return TiffValidation.IsSupportedTiffOptions(image.Options);
	}

	protected long GetBufferSize()
	{
		TImage source = image;
		if (source.IsTiled)
		{
			// Tiled images need one tile: 256-wide 24-bit tiles give 768 bytes per row, and with
			// TileHeight 256 that is 196,608 bytes.
			return source.TileHeight * BitUtils.BitsToBytes(source.TileWidth * source.Options.BitsPerPixel);
		}
		long size = BitMasks.CalculateBufferSize(262144, rowsPerStrip, bytesPerRow);
		if (RequiresPlanarDecoding())
		{
			// When the options pass TiffValidation, the strip size is replaced by the chunked
			// writer's Seek(Width, 32) result, which also creates that writer if needed.
			size = GetBuffer().Seek(source.Width, 32);
		}
		return size;
	}

	protected byte[] GetScratchBuffer()
	{
		if (scratchBuffer != null)
		{
			return scratchBuffer;
		}
		// The size is fixed on the first call; later calls return the same array.
		scratchBuffer = new byte[GetBufferSize()];
		return scratchBuffer;
	}

	protected IChunkedStream GetBuffer()
	{
		if (chunkedStream != null)
		{
			return chunkedStream;
		}
		TImage source = image;
		int imageWidth = source.IsTiled ? source.TileWidth : source.Width;
		int rows = source.IsTiled ? source.TileHeight : rowsPerStrip;
		// Sized to one tile or one strip and cached for the decoder's lifetime.
		return chunkedStream = RasterLayout.CreateWriter(source.Options, imageWidth, rows, MemoryMgr);
	}

	protected virtual bool ShouldUseBuffer()
	{
		// useBuffer is never assigned here, so this returns false unless a subclass overrides it.
		return useBuffer;
	}

	public ulong GetRegionByteCount(Rectangle area)
	{
		// Values are widened to long before multiplying, so large regions do not overflow int:
		// 1000×500 pixels at stride 4 is 4000 bytes per row, 2,000,000 bytes in all.
		return (ulong)((long)area.Height * (long)GetRowByteCount(area));
	}

	public ulong GetRowByteCount(Rectangle area)
	{
		return (ulong)((long)area.Width * (long)GetRowStride());
	}

	protected static void ProcessPixels(Array pixels, Rectangle area, TiffImageBase source, IPartialArgb32PixelLoader loader, bool is64Bit, ISampleBuffer sampleBuffer, BufferPool2 pool)
	{
		if (is64Bit)
		{
			// The 64-bit path expects a long[] and a loader implementing
			// IPartialArgb64PixelLoader; other types throw InvalidCastException.
			long[] pixels64 = (long[])pixels;
			if (source.IsAlphaAssociated())
			{
				source.ApplyBackgroundToArgb64(pixels64, 0, pixels64.Length);
			}
			((IPartialArgb64PixelLoader)loader).Process64(area, pixels64, area.Location, new Point(area.Right, area.Bottom));
			return;
		}
		int[] pixels32 = (int[])pixels;
		// The sample buffer fills the region first, then the pool is asked to collect, and only
		// then is the background applied over the whole array for associated alpha.
		if (sampleBuffer != null && sampleBuffer.HasMore())
		{
			sampleBuffer.FillIntRegion(pixels32, area);
			pool?.TriggerCollection();
		}
		if (source.IsAlphaAssociated())
		{
			source.ApplyBackgroundToArgb32(pixels32, 0, pixels32.Length);
		}
		loader.Process(area, pixels32, area.Location, new Point(area.Right, area.Bottom));
	}

	protected static bool Supports64BitLoader(IPartialArgb32PixelLoader loader, TiffBaseDecoder decoder)
	{
		bool result = false;
		if (loader is IPartialArgb64PixelLoader)
		{
			result = true;
			ushort[] bitsPerSample = decoder.Frame.FrameOptions.BitsPerSample;
			// Every sample must be 16 bits: {16,16,16} gives true and {16,8} gives false; an empty
			// list stays true.
			foreach (ushort bits in bitsPerSample)
			{
				if (bits != 16)
				{
					result = false;
					break;
				}
			}
		}
		return result;
	}

	protected void HandleStripError(bool failed, int index, string message)
	{
		if (!failed)
		{
			return;
		}
		// In recovery mode the strip's code is stored in stripCode and decoding continues instead
		// of throwing.
		if (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.None)
		{
			stripCode = stripDecoder.LookupCode(index);
			return;
		}
		// The message uses the strip decoder's current StripIndex, not the index argument.
		throw new TiffImageException($"{StringDecoder.DecodeString(312640046)}{stripDecoder.StripIndex}{StringDecoder.DecodeString(312640063)}{message}");
	}

	protected override void ReleaseManagedResources()
	{
		base.ReleaseManagedResources();
	}

	protected ISampleBuffer CreateColorDecoder(TiffOptionsSnapshot options, Rectangle area, LoadOptions load)
	{
		// Only an ICC profile leads to a decoder: a separated image without ink names gets
		// Jpeg2000StreamDecoder and RGB gets Rgb24PixelCodec, while anything else returns null,
		// which ProcessPixels skips; the last argument is true when the memory manager has no
		// buffer limit.
		if (options != null && options.IccProfile != null)
		{
			if (options.Photometric == TiffPhotometrics.Separated && options.InkNames == null)
			{
				return new Jpeg2000StreamDecoder(options.IccProfile, load, area, !MemoryMgr.HasBufferLimit());
			}
			if (options.Photometric == TiffPhotometrics.Rgb)
			{
				return new Rgb24PixelCodec(options.IccProfile, load, area, !MemoryMgr.HasBufferLimit());
			}
		}
		return null;
	}

	protected int DecodeBlock(byte[] data, IGraphicsState state, Array target, int targetIndex)
	{
		return DecodeBlock(data, 0, data.Length, state, target, targetIndex);
	}

	protected int DecodeBlock(byte[] data, int offset, int count, IGraphicsState state, Array target, int targetIndex)
	{
		int start = targetIndex;
		byte[] chunk = default(byte[]);
		// Each chunk is read by state, which advances targetIndex by ref; the return value is the
		// number of target slots advanced, so going from 10 to 42 gives 32.
		foreach (byte[] part in GetBuffer().ReadChunks(data, offset, count))
		{
			chunk = part;
			state.ReadRecord(chunk, chunk.Length, target, target.Length, ref targetIndex);
		}
		return targetIndex - start;
	}

	protected int GetAvailableBytes(int position)
	{
		int bufferSize = (int)GetBufferSize();
		// Passes the remaining rows, rowLimit − position, to Seek and caps the result at the
		// buffer size: rowLimit 64 and position 60 ask about 4 rows.
		int available = (int)GetBuffer().Seek(rowLimit - position);
		return Math.Min(available, bufferSize);
	}
}
