/// <summary>
/// Wraps an encoder and tracks how many rows remain in the current strip and in the image. When the
/// encoder is also a pipeline, finished rows are counted down per strip, and each finished strip
/// configures and flushes it. Otherwise row completion passes straight to the encoder. Reset
/// restores the counters captured at construction and flushes the pipeline, and the constructor
/// calls it last.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(MemberSerialization = Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class StripWriter<T0> : 
	SelneNo.IAdvancedBufferProcessor, 
	SelneNo.IBufferProcessor, 
	IResettable, 
	System.IDisposable
	where T0 : SelneNo.IAdvancedBufferProcessor
{
	[Newtonsoft.Json.JsonPropertyAttribute]
	private int initialRowsPerStrip;
	[Newtonsoft.Json.JsonPropertyAttribute]
	private int initialHeight;
	[Newtonsoft.Json.JsonPropertyAttribute]
	protected int rowsPerStrip;
	[Newtonsoft.Json.JsonPropertyAttribute]
	protected int height;
	[Newtonsoft.Json.JsonPropertyAttribute]
	protected int stripRowsLeft;
	private T0 encoder;
	public abstract void FinishRow();
	protected StripWriter(SelneNo.IAdvancedBufferProcessor encoder, SelneNo.ImageOptions.TiffOptions options)
	{
		this.Encoder = (T0)encoder;
		this.initialRowsPerStrip = TiffBaseDecoder.ComputeRowsPerStrip(options);
		uint size = options.ImageWidth;
		uint heightL = options.ImageLength;
		// Tiled images use the tile count from SizeMath times the tile length as the height; other
		// images use the image length.
		long num = (long)(options.IsTiled ? (ulong)SizeMath.TileCount(size, heightL, options.TileWidth, options.TileLength) * options.TileLength : heightL);
		this.initialHeight = (int)num;
		this.Reset();
	}
	[Newtonsoft.Json.JsonPropertyAttribute]
	protected T0 Encoder
	{
		get
		{
			return this.encoder;
		}
		private set
		{
			this.encoder = value;
		}
	}
	private IBufferPipeline GetPipeline()
	{
		return this.Encoder as IBufferPipeline;
	}
	public virtual void FinishRows(int rows)
	{
		if (this.GetPipeline() != null)
		{
			this.stripRowsLeft -= rows;
			// Only an exact zero ends a strip, so rows must be reported without crossing a strip
			// boundary.
			if (this.stripRowsLeft == 0)
			{
				// For example, with 8 rows per strip and height 20, the strips are 8, 8, then 4.
				// After the last one the height is -4 and no flush follows.
				this.GetPipeline().Configure(System.Math.Min(this.rowsPerStrip, this.height));
				this.height -= this.rowsPerStrip;
				if (this.height > 0)
				{
					this.stripRowsLeft = System.Math.Min(this.rowsPerStrip, this.height);
					this.GetPipeline().Flush();
					return;
				}
			}
		}
		else
		{
			this.Encoder.FinishRows(rows);
		}
	}
	public virtual void ProcessBuffer(byte[] data, int length)
	{
		this.Encoder.ProcessBuffer(data, length);
	}
	public virtual void Reset()
	{
		this.rowsPerStrip = this.initialRowsPerStrip;
		this.stripRowsLeft = this.initialRowsPerStrip;
		this.height = this.initialHeight;
		IBufferPipeline pipeline = this.GetPipeline();
		if (pipeline != null)
		{
			pipeline.Flush();
		}
	}
	public virtual void Dispose()
	{
		if (this.Encoder is System.IDisposable)
		{
			(this.Encoder as System.IDisposable).Dispose();
		}
	}
}
