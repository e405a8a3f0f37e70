/*
 * Writes TIFF image data as integer rows, creating its row writer and tile sink on the first call
 * to WriteInt32Rows and reusing them for every later call. The sink owns a context holding the
 * compression buffer size, the page flusher from that first call, the rows per packet and the
 * rotation flag. Disposing the sink disposes the context, which disposes its stream container if
 * one exists. ReleaseResources disposes the writer, then the sink, then the base resources.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed partial class TiffTileEncoder : TiffWriterFactory
{
	public TiffTileEncoder(TiffOptions newOptions, int width, int height, bool isRotated) : base(newOptions, width, height)
	{
		this.isRotated = isRotated;
	}

	public int RowsPerStrip
	{
		get
		{
			return this.rowsPerStrip;
		}
		set
		{
			this.rowsPerStrip = value;
		}
	}

	public int StripHeight
	{
		get
		{
			return this.stripHeight;
		}
		set
		{
			this.stripHeight = value;
		}
	}

	public int TileWidth
	{
		get
		{
			return this.tileWidth;
		}
		set
		{
			this.tileWidth = value;
		}
	}

	/// <summary>
	/// Only the first call's compression buffer size and pixelLoader go into the sink; later calls
	/// reuse that sink whatever pixelLoader they pass.
	/// </summary>
	public override void WriteInt32Rows(int[] src, Rectangle scanArea, IPageFlusher pixelLoader)
	{
		if (this.scanlineWriter == null)
		{
			int compressionBufferSize = this.GetCompressionBufferSize();
			this.scanlineWriter = TiffWriterFactory.CreateWriter(this.GetTiffOptions(), this.GetImageWidth(), this.GetTileCount(), compressionBufferSize, this.Options);
			TiffTileEncoder.TiffTileContext source = new TiffTileEncoder.TiffTileContext(compressionBufferSize, pixelLoader, this.rowsPerPacket, this.isRotated, this.Options);
			// The context is initialized before the sink is built around it.
			source.Initialize();
			this.tileSink = new TiffTileEncoder.TiffTileSink(source, this.GetTileCount(), compressionBufferSize);
		}
		this.scanlineWriter.Write(src, this.tileSink);
	}

	/// <summary>
	/// Each field is set to null after disposal, so a second release skips it.
	/// </summary>
	protected override void ReleaseResources()
	{
		if (this.scanlineWriter != null)
		{
			this.scanlineWriter.Dispose();
			this.scanlineWriter = null;
		}
		if (this.tileSink != null)
		{
			this.tileSink.Dispose();
			this.tileSink = null;
		}
		base.ReleaseResources();
	}

	private readonly bool isRotated;

	private TiffTileEncoder.TiffTileSink tileSink;

	private int rowsPerStrip;

	private bool stateFlag;

	private int stripHeight;

	private int tileWidth;

	private TiffWriterFactory.ScanlineWriter scanlineWriter;

	/// <summary>
	/// Rows per packet defaults to 6 and is passed unchanged into the context.
	/// </summary>
	private int rowsPerPacket = 6;

	private sealed partial class TiffTileSink : IPageFlusher, IOffsetWriter, IClosable, IDisposable
	{
		/// <summary>
		/// Close runs as the last step of construction, after all three fields are set.
		/// </summary>
		public TiffTileSink(TiffTileEncoder.TiffTileContext context, int tileCount, int compressionBufferSize)
		{
			this.compressionBufferSize = compressionBufferSize;
			this.context = context;
			this.tileCount = tileCount;
			this.Close();
		}

		public void Dispose()
		{
			this.context.Dispose();
		}

		private readonly TiffTileEncoder.TiffTileContext context;

		private readonly int compressionBufferSize;

		private readonly int tileCount;

		private int currentTile;

		private int currentRow;

		private int currentOffset;
	}

	private sealed partial class TiffTileContext : IDisposable
	{
		public TiffTileContext(int maxBytesCountForRow, IPageFlusher pixelLoader, int rowsPerPacket, bool isRotated, BlockKind chunkCompressor)
		{
			this.maxBytesCountForRow = maxBytesCountForRow;
			this.pixelLoader = pixelLoader;
			this.rowsPerPacket = rowsPerPacket;
			this.isRotated = isRotated;
			this.chunkCompressor = chunkCompressor;
		}

		public void Dispose()
		{
			if (this.container != null)
			{
				this.container.Dispose();
			}
		}

		private readonly int maxBytesCountForRow;

		private readonly IPageFlusher pixelLoader;

		private readonly BlockKind chunkCompressor;

		private readonly int rowsPerPacket;

		private readonly bool isRotated;

		private StreamContainer container;

		private ZlibCompressionStream compressionStream;
	}
}
