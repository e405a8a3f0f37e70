/// <summary>
/// Groups small internal imaging helpers that share no state with one another. RenderSettings holds
/// defaults fixed in its constructor, and TaggedNode adds a tag to the value equality of its base
/// record. TileWriter copies a block of 64-bit values in parallel, either straight into a list or
/// as 8-byte writes into a locked buffer. The two converters turn YCbCr and CMYK bytes into packed
/// ARGB ints or three-byte pixels. The rest register a GIF handler, compute a bearing from three
/// points, turn a four-value record into rectangle bounds, and write records to binary streams.
/// </summary>
internal sealed class RenderSettings
{
	private readonly int baseDepth;
	private int width;
	private double scale;
	private int delay;
	private int quality;
	private int maxDepth;
	private int passes;
	private int tileSize;
	private bool enabled;
	public RenderSettings()
	{
		this.SetPasses(3);
		this.SetQuality(255);
		this.SetWidth(1000);
		this.SetDelay(100);
		baseDepth = 1;
		this.SetEnabled(false);
		this.SetMaxDepth(60);
		this.SetScale(1d);
		this.SetTileSize(12);
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public int GetDelay()
	{
		return delay;
	}

	public void SetDelay(int value)
	{
		delay = value;
	}

	public int GetBaseDepth()
	{
		return baseDepth;
	}

	public int GetQuality()
	{
		return quality;
	}

	private void SetQuality(int value)
	{
		quality = value;
	}

	public int GetMaxDepth()
	{
		return maxDepth;
	}

	private void SetMaxDepth(int value)
	{
		maxDepth = value;
	}

	/// <summary>
	/// Truncates toward zero rather than rounding, so width 1000 at scale 0.4555 gives 455, not
	/// 456.
	/// </summary>
	public int GetScaledWidth()
	{
		return (int)(this.GetWidth() * GetScale());
	}

	internal int GetPasses()
	{
		return passes;
	}

	internal void SetPasses(int value)
	{
		passes = value;
	}

	internal int GetTileSize()
	{
		return tileSize;
	}

	internal void SetTileSize(int value)
	{
		tileSize = value;
	}

	internal bool IsEnabled()
	{
		return this.enabled;
	}

	internal void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public static RenderSettings Create()
	{
		return new RenderSettings();
	}
}
internal sealed class TaggedNode : WrapperBase2
{
	private uint tag;
	internal TaggedNode(Record2 record):
	base(record)
	{
	}

	internal uint GetTag()
	{
		return tag;
	}

	internal void SetTag(uint value)
	{
		tag = value;
	}

	/// <summary>
	/// Matches only when the base comparison d accepts the other record and both tags are equal.
	/// </summary>
	protected bool IsEqualTo(TaggedNode other)
	{
		return base.d((Record2)other) && tag == other.tag;
	}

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

		// Requires the exact same runtime type, so equality stays symmetric.
		if (obj.GetType() != GetType())
		{
			return false;
		}

		return this.IsEqualTo((TaggedNode)obj);
	}

	public override int GetHashCode()
	{
		// The base hash is multiplied before the XOR because * binds tighter than ^, which mixes
		// in the tag.
		return base.GetHashCode() * 397 ^ (int)tag;
	}
}
internal sealed class TileWriter : LazyDataSource
{
	public TileWriter(int width, int height):
	base(new DataSource2(width, height))
	{
	}

	public override void Render(IntRect area, int[] buffer, PackedPoint origin, PackedPoint offset)
	{
		throw new System.NotSupportedException();
	}

	/// <summary>
	/// Copies the area's values in parallel: one task per column into the list, or one task per row
	/// into the fallback buffer.
	/// </summary>
	public override void ReadLongValues(IntRect area, long[] values, PackedPoint origin, PackedPoint offset)
	{
		CopyState state = new CopyState();
		state.source = values;
		state.owner = this;
		state.rowStride = GetDescriptor().GetWidth();
		state.width = area.GetWidth();
		state.height = area.GetHeight();
		state.colOffset = area.Top();
		state.rowOffset = area.Left();
		// When IsDisposed returns a list, values are written into it directly; otherwise they go
		// through GetFallbackBuffer2 as bytes.
		state.target = this.IsDisposed();
		if (state.target != null)
		{
			System.Threading.Tasks.Parallel.For(0, state.width, new System.Action<int>(state.CopyRow));
		}
		else
		{
			System.Threading.Tasks.Parallel.For(0, state.height, new System.Action<int>(state.WriteColumn));
		}
	}

	private sealed class CopyState
	{
		public int rowOffset;

		public int rowStride;

		public int colOffset;

		public System.Collections.Generic.IList<long> target;

		public long[] source;

		public int width;

		public int height;

		public TileWriter owner;

		public CopyState()
		{
		}

		/// <summary>
		/// Target index is (x + rowOffset) * rowStride + y + colOffset, and source index is x + y *
		/// width; with width 4, x = 1 and y = 2 reads source[9].
		/// </summary>
		internal void CopyRow(int x)
		{
			int rowStart = (x + rowOffset) * rowStride;
			for (int y = 0; y < this.height; y++)
			{
				int column = y + this.colOffset;
				this.target[column + rowStart] = this.source[x + y * this.width];
			}
		}

		internal void WriteColumn(int y)
		{
			int column = y + this.colOffset;
			int sourceStart = y * this.width;
			for (int x = 0; x < this.width; x++)
			{
				int rowStart = (x + rowOffset) * rowStride;
				// Each value takes 8 bytes, so element index 10 is written at byte position 80.
				long position = (long)(column + rowStart) * 8;
				// Seek and write share one lock because parallel rows use the same buffer, and a
				// seek from another task between them would misplace the bytes.
				lock (this.owner.GetFallbackBuffer2())
				{
					this.owner.GetFallbackBuffer2().sziFd(position, SeekMode.Begin);
					this.owner.GetFallbackBuffer2().sziFd(System.BitConverter.GetBytes(this.source[sourceStart + x]), 0, 8);
				}
			}
		}
	}
}
internal sealed class YuvPixelDecoder : YCbCrConverterBase
{
	private readonly int bytesPerPixel;
	public YuvPixelDecoder(int bitsPerPixel, int width, int height, IntRect bounds, PixelFormatInfo formatInfo):
	base(bitsPerPixel, width, height, bounds, formatInfo)
	{
		// Pixels may be wider than the three bytes read, so 32 bits steps 4 bytes and skips the
		// fourth.
		this.bytesPerPixel = bitsPerPixel / 8;
	}

	protected override void DecodePixels(object target, ref int index, byte[] data, int offset, int line, int count)
	{
		int[] pixels = (int[])target;
		for (int i = 0; i < count; i++)
		{
			byte luma = data[offset];
			byte cb = data[offset + 1];
			byte cr = data[offset + 2];
			// The table holds fixed-point terms in 256-entry blocks, and + binds tighter than >>,
			// so the terms are summed before the 16-bit shift.
			int red = LookupTable[luma] + LookupTable[cr + 768] >> 16;
			int green = LookupTable[luma + 256] + LookupTable[cb + 1024] + LookupTable[cr + 1280] >> 16;
			int blue = LookupTable[luma + 512] + LookupTable[cb + 1536] >> 16;
			if (red < 0)
			{
				red = 0;
			}
			else if (red > 255)
			{
				red = 255;
			}

			if (green < 0)
			{
				green = 0;
			}
			else if (green > 255)
			{
				green = 255;
			}

			if (blue < 0)
			{
				blue = 0;
			}
			else if (blue > 255)
			{
				blue = 255;
			}

			// The high constant sets the alpha byte to 255, so every pixel is opaque.
			pixels[index++] = -16777216 | red << 16 | green << 8 | blue;
			offset += this.bytesPerPixel;
		}
	}
}
internal sealed class AppInfo
{
	public static Logger Log;
	public static string ProductName;
	public static string Publisher;
	public static System.DateTime LaunchTime;
	public AppInfo()
	{
	}
}

[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[PortingNote("Autoporter functionality. Not needed in java.")]
internal sealed class PortingNoteAttribute : System.Attribute
{
	private string text;
	public PortingNoteAttribute()
	{
	}

	public PortingNoteAttribute(string text)
	{
		this.text = text;
	}

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}
}
internal sealed class CmykToRgbConverter2 : PixelConverter4
{
	public CmykToRgbConverter2()
	{
	}

	/// <summary>
	/// Reads four source bytes per pixel and writes three, in the order yellow-, magenta- and
	/// cyan-derived.
	/// </summary>
	protected override void ConvertCmykToRgb(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
	{
		int rowStart = sourceOffset;
		for (int row = 0; row < height; row++)
		{
			// The target index restarts every row from the stride, so padding at each row end is
			// never written.
			int targetIndex = row * targetStride + targetOffset;
			int sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				// Each byte is inverted first, so an all-255 pixel makes every term 0 and yields
				// 255, 255, 255.
				double cyan = 1d - source[sourceIndex++] / 255d;
				double magenta = 1d - source[sourceIndex++] / 255d;
				double yellow = 1d - source[sourceIndex++] / 255d;
				double black = 1d - source[sourceIndex++] / 255d;
				target[targetIndex++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
				target[targetIndex++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
				target[targetIndex++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
			}

			// Source rows advance by the base's u, not by width * 4, so the source may carry row
			// padding.
			rowStart += this.u;
		}
	}
}
internal sealed class GifImageHandler : IFormatHandler, IImageFormat
{
	internal GifImageHandler()
	{
		// Registers the extension list with FrameInfo as soon as the handler is built.
		CodecRegistry.RegisterExtensions(ResourceCache.Lookup(596698749), new FrameInfo(), ImageFormat2.Gif);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ImageFormat2 Format()
	{
		return ImageFormat2.Gif;
	}

	public bool CanHandle(ImageBase image, IImageData data)
	{
		// Only FrameInfo data is accepted; the image argument is ignored.
		return data is FrameInfo;
	}

	public ICodecSession CreateReader()
	{
		return new GifFrameEncoder();
	}
}
internal sealed class BearingCalculator
{
	public BearingCalculator()
	{
	}

	public static IKeyContext ComputeBearing(ControlPoint start, ControlPoint end, ControlPoint reference)
	{
		IKeyContext result = new IKeyContext();
		// Skipped only when the v values are equal and start.GetX() is below end.GetX(); then result
		// stays empty.
		if (!(start.GetX() < end.GetX()) || start.v() != end.v())
		{
			double distance = MathHelper2.d(start, end);
			double referenceDistance = MathHelper2.d(start, reference);
			// Both distances must be positive, so coincident points never reach the division.
			if (distance > 0d && referenceDistance > 0d)
			{
				double angle = System.Math.Asin((end.v() - start.v()) / distance);
				if (end.GetX() < start.GetX())
				{
					// Mirrors the angle when end lies on the lower x side: dv = 1 and distance =
					// 2 give asin(0.5) = π/6, mirrored to 5π/6.
					angle = 3.141592653589793 - angle;
				}

				result.d((float)MathHelper2.v(angle), FinitePointHelper.Sanitize(start));
			}
		}

		return result;
	}
}
internal sealed class RectangleRenderer2 : BoundsConverter
{
	public RectangleRenderer2()
	{
	}

	internal override IntRect2 Render(RecordBase4 record, System.Drawing.Graphics graphics, DrawOptions options)
	{
		ShortQuad quad = (ShortQuad)(object)record;
		// Values map in reverse, so FourthValue is left, ThirdValue top, SecondValue right and
		// FirstValue bottom.
		System.Drawing.Rectangle bounds = System.Drawing.Rectangle.FromLTRB(quad.FourthValue(), quad.ThirdValue(), quad.SecondValue(), quad.FirstValue());
		options.c(this.d(bounds, options.mml()));
		// Returns the same njm result whatever the bounds.
		return IntRect2.njm();
	}
}
internal abstract class RangeCoderBase
{
	private Sink owner;
	public abstract int Encode(int first, int second, int third, int fourth);
	public abstract int Decode(int first, int second, int third, int fourth);
	protected RangeCoderBase()
	{
	}

	/// <summary>
	/// Calls YU2iFd(false) on the new owner at once, so value must not be null.
	/// </summary>
	public void SetOwner(Sink value)
	{
		owner = value;
		owner.YU2iFd(false);
	}

	public Sink GetOwner()
	{
		return owner;
	}
}
internal abstract class RecordWriterBase
{
	private System.IO.Stream stream;
	private bool ownsStream;
	protected abstract void WriteBody(ImageSource image);
	internal RecordWriterBase(System.IO.Stream stream)
	{
		this.stream = stream;
	}

	protected RecordWriterBase(string path)
	{
		// CreateNew throws if the file already exists, so an existing file is never overwritten.
		stream = new System.IO.FileStream(path, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite);
		this.ownsStream = true;
	}

	internal System.IO.Stream GetStream()
	{
		return stream;
	}

	/// <summary>
	/// Closes the stream only when the path constructor opened it; a caller-supplied stream stays
	/// open.
	/// </summary>
	internal void Save(ImageSource image)
	{
		try
		{
			WriteBody(image);
		}
		finally
		{
			if (this.ownsStream && stream != null)
			{
				stream.Close();
			}
		}
	}
}
internal sealed class QuadRecordWriter : WriterBase
{
	public QuadRecordWriter()
	{
	}

	/// <summary>
	/// Writes the four fields in the order d, v, c, t; each width follows that getter's return
	/// type.
	/// </summary>
	internal override void WriteFields(System.IO.BinaryWriter writer, Record record)
	{
		RecordBody body = (RecordBody)(object)record;
		writer.Write(body.d());
		writer.Write(body.v());
		writer.Write(body.c());
		writer.Write(body.t());
	}
}
internal sealed class PairStreamWriter : ValueSerializer
{
	public PairStreamWriter()
	{
	}

	internal override bool WriteItem(RecordBase4 record, System.IO.Stream stream)
	{
		FontHeaderBuilder header = (FontHeaderBuilder)(object)record;
		// The writer is never disposed, so the caller's stream stays open after the call.
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		writer.Write(header.d());
		writer.Write(header.v());
		// Always reports success once both values are written.
		return true;
	}
}
