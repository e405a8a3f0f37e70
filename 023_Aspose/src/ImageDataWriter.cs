/*
 * Reads a region's bytes from the source with the shared context and passes them to the processor
 * with the region's location and extent. It also reports per-row and per-region byte sizes. The
 * ImageSource setter always throws NotSupportedException.
 */
using System;

sealed class ImageDataWriter : IStreamSizer, CoverageBase, IDataSourceHolder
{
	readonly IProcessor processor;
	readonly ImageSource2 source;
	readonly CallContext context;

	public ImageDataWriter(ImageSource2 source, IProcessor processor, CallContext context)
	{
		this.source = source;
		this.processor = processor;
		this.context = context;
	}

	public MemoryBudget ImageSource
	{
		get { return this.source.nbd(); }
		set { throw new global::System.NotSupportedException(); }
	}

	public void WriteImage(ImageRegion region)
	{
		byte[] data = this.source.d(region, this.context);
		this.processor.Process(region, data, region.GetLocation(), new Extent(region.b(), region.m()));
	}

	public ulong GetSizeFor(ImageRegion region)
	{
		// The per-row byte count is multiplied by the region's t() value.
		return GetOffsetFor(region) * (ulong)region.t();
	}

	public ulong GetOffsetFor(ImageRegion region)
	{
		int left = region.n();
		int width = region.b();
		long c;

		// When the region starts at 0 and spans the source's jFiFd() width, the context's
		// precomputed v() count is used.
		if (left == 0 && width == this.source.jFiFd())
		{
			c = this.context.v();
		}
		else
		{
			int bpp = this.context.d().GetBitsPerPixel();
			int imageLinePaddingWidth_ = (bpp * left) / 8;

			// Bytes from the first touched byte to the rounded-up end; with bpp 4, left 3 and
			// width 5: (32+7)/8 - 12/8 = 4 - 1 = 3.
			c = ((bpp * (left + width)) + 7) / 8 - imageLinePaddingWidth_;
		}

		return (ulong)c;
	}

	public ulong GetTotalSize()
	{
		return SizeCalc.TotalSize<byte>(4);
	}
}
