/*
 * Decodes a progressively coded wavelet image that arrives in numbered chunks. ReadFrame must be
 * called with the chunks in order. The first chunk carries a header that sizes the luma block and
 * decides whether two chroma blocks exist, and every chunk adds more decoding passes to the
 * coefficients already held. DecodeImage and DecodeRegion can render the blocks into a
 * 3-byte-per-pixel buffer at any point, and Reset starts over.
 */
using System.IO;

[Configuration(FormatKind.Binary)]
internal sealed class RasterFrameDecoder : IContainer
{
	[Serialized]
	private CoefficientDecoder chromaBlueDecoder;
	[Serialized]
	private WaveletCoefficientBlock chromaBlueBlock;
	[Serialized]
	private bool chromaInverted;
	[Serialized]
	private CoefficientDecoder chromaRedDecoder;
	[Serialized]
	private WaveletCoefficientBlock chromaRedBlock;
	[Serialized]
	private int frameIndex;
	[Serialized]
	private int passIndex;
	[Serialized]
	private CoefficientDecoder lumaDecoder;
	[Serialized]
	private WaveletCoefficientBlock lumaBlock;
	[Serialized]
	private int chromaStartPass = 10;
	public RasterFrameDecoder()
	{
	}
	public int GetHeight()
	{
		if (this.lumaBlock == null)
		{
			return 0;
		}
		// The row count comes from lumaBlock.Width(), matching how DecodeImage sizes its buffer.
		return this.lumaBlock.Width();
	}
	public int GetWidth()
	{
		if (this.lumaBlock == null)
		{
			return 0;
		}
		return this.lumaBlock.Left();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsAvailable()
	{
		return true;
	}
	public void ReadFrame(BinaryReader reader)
	{
		// No luma decoder means a fresh start or one after Reset, so the counters restart and the
		// chunk must be number 0.
		if (this.lumaDecoder == null)
		{
			this.passIndex = 0;
			this.frameIndex = 0;
			this.lumaBlock = null;
		}
		if ((int)reader.ReadByte() != this.frameIndex)
		{
			throw new IOException("Degenerated blue channel");
		}
		// The second byte is how many passes this chunk adds; with 10 passes done and a byte of 6,
		// decoding runs up to pass 16.
		int lastPass = this.passIndex + (int)reader.ReadByte();
		if (this.frameIndex == 0)
		{
			byte flags = reader.ReadByte();
			byte depth = reader.ReadByte();
			// The low 7 bits of flags must be 1; bit 7 set means no chroma and forces
			// chromaStartPass to -1 below.
			if ((flags & 127) != 1)
			{
				throw new IOException("Unknown compression method");
			}
			if (depth > 2)
			{
				throw new IOException("Unknown bit depth");
			}
			// Rows and columns are 16-bit big-endian values, so bytes 0x01 0x2C give 300.
			int rows = (int)reader.ReadByte() << 8;
			rows |= (int)reader.ReadByte();
			int columns = (int)reader.ReadByte() << 8;
			columns |= (int)reader.ReadByte();
			this.chromaStartPass = 0;
			this.chromaInverted = false;
			// The options byte is always consumed but is only used for depth 2. Its low 7 bits
			// give the pass where chroma decoding starts, and a clear bit 7 sets chromaInverted.
			// Below depth 2, chroma starts at pass 0.
			int options = (int)reader.ReadByte();
			if (depth >= 2)
			{
				this.chromaStartPass = 127 & options;
			}
			if (depth >= 2)
			{
				this.chromaInverted = ((128 & options) == 0);
			}
			if ((flags & 128) != 0)
			{
				this.chromaStartPass = -1;
			}
			this.lumaBlock = new WaveletCoefficientBlock().Allocate(rows, columns);
			this.lumaDecoder = new CoefficientDecoder().Initialize(this.lumaBlock);
			if (this.chromaStartPass >= 0)
			{
				this.chromaBlueBlock = new WaveletCoefficientBlock().Allocate(rows, columns);
				this.chromaRedBlock = new WaveletCoefficientBlock().Allocate(rows, columns);
				this.chromaBlueDecoder = new CoefficientDecoder().Initialize(this.chromaBlueBlock);
				this.chromaRedDecoder = new CoefficientDecoder().Initialize(this.chromaRedBlock);
			}
		}
		MpegReader bitReader = new MpegReader().dadg(reader.BaseStream);
		int result = 1;
		// Decoding stops at the pass target or when a pass returns 0 from every decoder it ran.
		// Chroma decoders join once passIndex reaches chromaStartPass, so with a start pass of 10,
		// passes 0 to 9 are luma only.
		while (result != 0 && this.passIndex < lastPass)
		{
			result = this.lumaDecoder.DecodeNext(bitReader);
			if (this.chromaRedDecoder != null && this.chromaBlueDecoder != null && this.chromaStartPass <= this.passIndex)
			{
				result |= this.chromaBlueDecoder.DecodeNext(bitReader);
				result |= this.chromaRedDecoder.DecodeNext(bitReader);
			}
			this.passIndex++;
		}
		this.frameIndex++;
	}
	public void Reset()
	{
		// The blocks are kept; the next ReadFrame, seeing no luma decoder, drops the luma block
		// and rebuilds it from its header.
		this.lumaDecoder = null;
		this.chromaRedDecoder = null;
		this.chromaBlueDecoder = null;
		this.passIndex = 0;
		this.frameIndex = 0;
	}
	public GammaResampler DecodeImage()
	{
		if (this.lumaBlock == null)
		{
			return null;
		}
		int rowCount = this.lumaBlock.Width();
		int width = this.lumaBlock.Left();
		int channels = 3;
		int stride = width * channels;
		sbyte[] pixels = new sbyte[rowCount * stride];
		this.lumaBlock.RenderToBytes(0, pixels, stride, channels, false);
		if (this.chromaRedBlock != null && this.chromaBlueBlock != null && this.chromaStartPass >= 0)
		{
			this.chromaBlueBlock.RenderToBytes(1, pixels, stride, channels, this.chromaInverted);
			this.chromaRedBlock.RenderToBytes(2, pixels, stride, channels, this.chromaInverted);
		}
		GammaResampler image = new GammaResampler().SetBuffer(pixels, rowCount, width);
		PixelBufferBase buffer = image;
		sbyte[] data = buffer.GetData();
		int firstOffset = buffer.GetRowCount();
		int secondOffset = buffer.GetLineCount();
		int thirdOffset = buffer.GetBytesPerRow();
		int pixelStep = buffer.GetBitsPerPixel();
		for (int i = 0; i < rowCount; i++)
		{
			int position = YuvPixelHelper.afbn(buffer, i, 0);
			if (this.chromaRedBlock != null && this.chromaBlueBlock != null && this.chromaStartPass >= 0)
			{
				YuvPixelHelper.afbm(buffer, width, ref position);
			}
			else
			{
				for (int j = width; j > 0; j--)
				{
					// Without chroma, each pixel becomes gray: the value v at the third offset
					// turns into 127 - v (for example, 27 becomes 100), which is written to all
					// three channels.
					sbyte gray = (sbyte)(127 - data[position + thirdOffset]);
					data[position + firstOffset] = gray;
					data[position + secondOffset] = gray;
					data[position + thirdOffset] = gray;
					position += pixelStep;
				}
			}
		}
		return image;
	}
	public GammaResampler DecodeRegion(int level, Bounds2 bounds, GammaResampler target)
	{
		if (this.lumaBlock == null)
		{
			return null;
		}
		// A null target gets a new buffer; otherwise the target is resized to bounds.bfjm() rows
		// of bounds.bfjn() pixels and reused.
		if (target == null)
		{
			target = new GammaResampler();
		}
		int width = bounds.bfjn();
		int channels = 3;
		int stride = width * channels;
		sbyte[] pixels = target.ResizeWithFill(bounds.bfjm(), width, null).GetData();
		this.lumaBlock.RenderBlock(level, bounds, 0, pixels, stride, channels, false);
		if (this.chromaRedBlock != null && this.chromaBlueBlock != null && this.chromaStartPass >= 0)
		{
			this.chromaBlueBlock.RenderBlock(level, bounds, 1, pixels, stride, channels, this.chromaInverted);
			this.chromaRedBlock.RenderBlock(level, bounds, 2, pixels, stride, channels, this.chromaInverted);
		}
		PixelBufferBase buffer = target;
		sbyte[] data = buffer.GetData();
		int firstOffset = buffer.GetRowCount();
		int secondOffset = buffer.GetLineCount();
		int thirdOffset = buffer.GetBytesPerRow();
		int pixelStep = buffer.GetBitsPerPixel();
		for (int i = 0; i < bounds.bfjm(); i++)
		{
			int position = YuvPixelHelper.afbn(buffer, i, 0);
			if (this.chromaRedBlock != null && this.chromaBlueBlock != null && this.chromaStartPass >= 0)
			{
				YuvPixelHelper.afbm(buffer, width, ref position);
			}
			else
			{
				for (int j = width; j > 0; j--)
				{
					sbyte gray = (sbyte)(127 - data[position + thirdOffset]);
					data[position + firstOffset] = gray;
					data[position + secondOffset] = gray;
					data[position + thirdOffset] = gray;
					position += pixelStep;
				}
			}
		}
		return target;
	}
}
