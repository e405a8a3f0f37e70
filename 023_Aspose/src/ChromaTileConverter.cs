/*
 * Converts between full-resolution sample planes and chroma-subsampled ones, holding one byte per
 * sample in row-major order. The constructor fixes the image size and the horizontal and vertical
 * factors, and rejects sizes that are not multiples of those factors. Upsample and Downsample then
 * map between Width×Height arrays and SubsampledWidth×SubsampledHeight arrays using those factors.
 * The static Create methods pick an encoder from the photometric interpretation, compression and
 * positioning of the options.
 */
using System;

internal class ChromaTileConverter : ContextHolder
{
	protected readonly int HorizontalSubsampling;

	protected readonly int VerticalSubsampling;

	protected readonly int Width;

	protected readonly int Height;

	protected readonly int SubsampledWidth;

	protected readonly int SubsampledHeight;

	protected readonly int Flags;

	/// <summary>
	/// Number of bytes needed for one full-width row, computed from width times bits per sample.
	/// </summary>
	protected readonly int Buffer;

	protected byte[] Scratch;

	private readonly int bitsPerSample;

	private readonly bool planar;

	public ChromaTileConverter(CompressionOptions options) : this(options, (int)options.GetWidth(), (int)options.GetHeight())
	{
	}

	public ChromaTileConverter(CompressionOptions options, int width, int height) : this(options, width, height, true)
	{
	}

	/// <summary>
	/// With useSubsampling, the photometric interpretation must be YCbCr or CIELab and the factors
	/// come from the options. Without it, both factors are 1, so the converted arrays keep full
	/// size.
	/// </summary>
	protected ChromaTileConverter(CompressionOptions options, int width, int height, bool useSubsampling = true)
	{
		this.HorizontalSubsampling = 1;
		this.VerticalSubsampling = 1;
		bool flag = options == null;
		if (flag)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596811567));
		}
		bool flag2 = useSubsampling && options.GetPhotometric() != Photometric.Ycbcr && options.GetPhotometric() != Photometric.Cielab;
		if (flag2)
		{
			throw new DetailedException(ResourceCache.Lookup(596811538));
		}
		this.Buffer = BitMath.BytesForBits(width * options.GetBitsPerSample());
		this.bitsPerSample = options.GetBitsPerSample();
		this.Width = width;
		this.Height = height;
		ushort[] array = useSubsampling ? options.GetSubsampling() : new ushort[]
		{
			1,
			1
		};
		this.HorizontalSubsampling = (int)array[0];
		this.VerticalSubsampling = (int)array[1];
		this.planar = PlanarConfig.IsPlanar(options);
		// Width and Height must be exact multiples of the factors so that every block is complete.
		bool flag3 = this.Width % this.HorizontalSubsampling != 0;
		checked
		{
			if (flag3)
			{
				throw new DetailedException(string.Format(ResourceCache.Lookup(596811454), this.Width, this.HorizontalSubsampling));
			}
			bool flag4 = this.Height % this.VerticalSubsampling != 0;
			if (flag4)
			{
				throw new DetailedException(string.Format(ResourceCache.Lookup(596811458), this.Height, this.VerticalSubsampling));
			}
			this.Flags = (int)options.GetPositioning();
			// This division rounds up, but after the checks above it equals the exact quotient:
			// width 6 with factor 2 gives 3.
			this.SubsampledWidth = (this.Width + this.HorizontalSubsampling - 1) / this.HorizontalSubsampling;
			this.SubsampledHeight = (this.Height + this.VerticalSubsampling - 1) / this.VerticalSubsampling;
		}
	}

	/// <summary>
	/// Returns the bits per sample captured at construction.
	/// </summary>
	public int GetStride()
	{
		return this.bitsPerSample;
	}

	public bool IsPlanar()
	{
		return this.planar;
	}

	/// <summary>
	/// Each input byte is copied into every pixel of its H×V block. With Width 4 and both factors
	/// 2, data[0] fills indices 0, 1, 4 and 5, and data[1] fills 2, 3, 6 and 7. data must hold at
	/// least SubsampledWidth×SubsampledHeight bytes.
	/// </summary>
	public byte[] Upsample(byte[] data)
	{
		int num = 0;
		byte[] array = new byte[checked(this.Width * this.Height)];
		checked
		{
			for (int i = 0; i < this.SubsampledHeight; i++)
			{
				for (int j = 0; j < this.SubsampledWidth; j++)
				{
					byte b = data[num];
					for (int k = 0; k < this.VerticalSubsampling; k++)
					{
						for (int l = 0; l < this.HorizontalSubsampling; l++)
						{
							int num2 = this.HorizontalSubsampling * j + l;
							int num3 = this.VerticalSubsampling * i + k;
							int num4 = num2 + this.Width * num3;
							array[num4] = b;
						}
					}
					num++;
				}
			}
			return array;
		}
	}

	/// <summary>
	/// Each output byte is the integer mean of its H×V block: 10, 11, 12 and 13 give 46/4 = 11. The
	/// sum is kept in a short inside a checked block, so a block whose total passes 32767 throws
	/// OverflowException.
	/// </summary>
	public byte[] Downsample(byte[] data)
	{
		bool flag = data == null;
		checked
		{
			if (flag)
			{
				throw new ArgumentNullException(ResourceCache.Lookup(596811351));
			}
			int num = this.Width * this.Height;
			bool flag2 = data.Length < num;
			if (flag2)
			{
				throw new DetailedException(string.Format(ResourceCache.Lookup(596811749), data.Length, num));
			}
			int num2 = 0;
			byte[] array = new byte[this.SubsampledWidth * this.SubsampledHeight];
			for (int i = 0; i < this.SubsampledHeight; i++)
			{
				for (int j = 0; j < this.SubsampledWidth; j++)
				{
					short num3 = 0;
					short num4 = 0;
					for (int k = 0; k < this.VerticalSubsampling; k++)
					{
						for (int l = 0; l < this.HorizontalSubsampling; l++)
						{
							int num5 = this.HorizontalSubsampling * j + l;
							int num6 = this.VerticalSubsampling * i + k;
							int index = num5 + this.Width * num6;
							num3 += (short)data[index];
							num4 += 1;
						}
					}
					array[num2++] = (byte)(num3 / num4);
				}
			}
			return array;
		}
	}

	public int GetPackedSize()
	{
		return checked(this.SubsampledWidth * this.SubsampledHeight);
	}

	public static IBitmapEncoder Create(CompressionOptions options)
	{
		return ChromaTileConverter.Create(options, (int)options.GetWidth(), (int)options.GetHeight());
	}

	/// <summary>
	/// Only YCbCr data whose compression is neither JPEG nor old-style JPEG gets a subsampler, and
	/// a nonzero positioning value selects the centered variant. All other options get a
	/// pass-through encoder.
	/// </summary>
	public static IBitmapEncoder Create(CompressionOptions options, int width, int height)
	{
		bool flag = options.GetPhotometric() == Photometric.Ycbcr && options.GetCompression() != CompressionType.Jpeg && options.GetCompression() != CompressionType.Ojpeg;
		IBitmapEncoder result;
		if (flag)
		{
			bool flag2 = options.GetPositioning() > 0u;
			if (flag2)
			{
				result = new CenteredChromaSubsampler(options, width, height);
			}
			else
			{
				result = new ChromaSubsampler(options, width, height);
			}
		}
		else
		{
			result = new PassThroughEncoder(options);
		}
		return result;
	}

	public static ContextTileConverter CreateWithContext(CompressionOptions options, BufferFactory3 context)
	{
		return ChromaTileConverter.CreateWithContext(options, (int)options.GetWidth(), (int)options.GetHeight(), context);
	}

	/// <summary>
	/// Creates the context-bound converter and attaches the buffer factory before returning it.
	/// </summary>
	public static ContextTileConverter CreateWithContext(CompressionOptions options, int width, int height, BufferFactory3 context)
	{
		return new ContextChromaConverter(options, width, height)
		{
			Context = context
		};
	}
}
