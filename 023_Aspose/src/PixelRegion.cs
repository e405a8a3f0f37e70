/*
 * Keeps an int buffer that mirrors a rectangle of a ColorSpace3 surface and moves pixels between
 * the two through RegionScheduler. The constructor allocates the buffer from a BufferFactory3 and
 * schedules a RegionUploader, which hands the surface a RegionCopier bound to that buffer.
 * ReadRegion schedules the reverse: a RegionDownloader copies each scheduled sub-region out of the
 * buffer, shows it to an optional callback and writes it to the surface. Both directions share the
 * buffer and compute row-major offsets against its bounds. Disposal releases the buffer.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PixelRegion : DisposableBase, BufferProvider
{
	private readonly ColorSpace3 colorSpace;

	private readonly Buffer2<int> buffer;

	private BufferFactory3 context;

	/// <summary>
	/// Uses the surface's full bounds and its own buffer factory.
	/// </summary>
	public PixelRegion(ColorSpace3 colorSpace) : this(colorSpace, ((ImageBase)colorSpace).GetBounds(), colorSpace.GetBufferFactory())
	{
	}

	public PixelRegion(ColorSpace3 colorSpace, IntRect bounds, BufferFactory3 context)
	{
		this.colorSpace = colorSpace;
		// The buffer must be stored before scheduling, because the uploader built below captures
		// it.
		this.buffer = context.Allocate<int>(bounds);
		this.Context(context);
		// The same colour space is both the pixel source and the owner passed to the scheduler.
		RegionScheduler.Schedule(bounds, new PixelRegion.RegionUploader(colorSpace, this.buffer, context), (IRegionOwner)colorSpace);
	}
	[SpecialName]
	public BufferFactory3 Context()
	{
		return this.context;
	}

	[SpecialName]
	public void Context(BufferFactory3 context)
	{
		this.context = context;
	}

	private IntRect GetBounds()
	{
		return ((BufferView)this.buffer).GetBounds();
	}

	public void ReadRegion(PixelRegion.RegionCallback callback)
	{
		// Uses the buffer's own bounds and the stored factory. A null callback is allowed; the
		// pixels are still written back.
		RegionScheduler.Schedule(this.GetBounds(), new PixelRegion.RegionDownloader(this.colorSpace, this.buffer, callback, this.Context()), (IRegionOwner)this.colorSpace);
	}

	protected override void ReleaseManaged()
	{
		// The buffer is disposed before base cleanup runs.
		this.buffer.Dispose();
		base.ReleaseManaged();
	}

	public delegate void RegionCallback(IntRect region, int[] pixels);

	private sealed class RegionUploader : PixelRegion.RegionOperation
	{
		private readonly PixelRegion.RegionCopier copier;

		public RegionUploader(ColorSpace3 colorSpace, Buffer2<int> buffer, BufferFactory3 context) : base(colorSpace, context)
		{
			this.copier = new PixelRegion.RegionCopier(buffer);
		}

		public override void Process(IntRect region)
		{
			this.surface.ReadPixels(region, this.copier);
		}

		/// <summary>
		/// Four bytes per int pixel, which feeds BytesPerRow and BytesForRegion.
		/// </summary>
		public override ulong BytesPerElement()
		{
			return 4ul;
		}
	}

	private sealed class RegionDownloader : PixelRegion.RegionOperation
	{
		private readonly Buffer2<int> buffer;

		private readonly PixelRegion.RegionCallback callback;

		public RegionDownloader(ColorSpace3 colorSpace, Buffer2<int> buffer, PixelRegion.RegionCallback callback, BufferFactory3 context) : base(colorSpace, context)
		{
			this.buffer = buffer;
			this.callback = callback;
		}

		public override void Process(IntRect region)
		{
			// The width*height size is computed in long, so a large region does not overflow int
			// before allocation.
			int[] pixels = Allocator.Get(AllocationPolicy.Exact).AllocateArray<int>((long)region.GetWidth() * (long)region.GetHeight());
			IntRect bounds = ((BufferView)this.buffer).GetBounds();
			// Row-major index of the region's top-left pixel in the buffer. Example: buffer bounds
			// left 10, top 20, width 100; region left 15, top 22 gives (22-20)*100 + 15 - 10 =
			// 205.
			int offset = (region.Top() - bounds.Top()) * bounds.GetWidth() + region.Left() - bounds.Left();
			// At full width the rows are adjacent, so one copy of width*height ints is enough.
			// Otherwise each row is copied separately, with the source stepping by the buffer
			// width and the destination by the region width. Example: a 30x3 region at offset 205
			// reads from 205, 305 and 405 into 0, 30 and 60.
			if (region.GetWidth() == bounds.GetWidth())
			{
				ArrayCopier.Copy<int>(this.buffer.GetData(), offset, pixels, 0L, (long)pixels.Length);
			}
			else
			{
				long num = 0L;
				for (int i = 0; i < region.GetHeight(); i++)
				{
					ArrayCopier.Copy<int>(this.buffer.GetData(), offset, pixels, num, (long)region.GetWidth());
					num += (long)region.GetWidth();
					offset += bounds.GetWidth();
				}
			}
			// The callback sees the array before the write, so any edits it makes reach the
			// surface.
			if (this.callback != null)
			{
				this.callback(region, pixels);
			}
			this.surface.WritePixels(region, pixels);
		}

		public override ulong BytesPerElement()
		{
			return 4ul;
		}
	}

	private sealed class RegionCopier : CopyStepBase
	{
		private readonly Buffer2<int> buffer;

		public RegionCopier(Buffer2<int> buffer)
		{
			this.buffer = buffer;
		}

		public void CopyRegion(IntRect region, int[] pixels, PackedPoint start, PackedPoint end)
		{
			IntRect bounds = ((BufferView)this.buffer).GetBounds();
			// Same offset arithmetic as the downloader, with the buffer as the destination this
			// time.
			int offset = (region.Top() - bounds.Top()) * bounds.GetWidth() + region.Left() - bounds.Left();
			if (region.GetWidth() == bounds.GetWidth())
			{
				// The full-width case copies pixels.Length ints at once, so pixels must hold
				// exactly width*height values.
				ArrayCopier.Copy<int>(pixels, 0L, this.buffer.GetData(), offset, (long)pixels.Length);
				return;
			}
			int num = 0;
			for (int i = 0; i < region.GetHeight(); i++)
			{
				ArrayCopier.Copy<int>(pixels, (long)num, this.buffer.GetData(), offset, (long)region.GetWidth());
				num += region.GetWidth();
				offset += bounds.GetWidth();
			}
		}
	}

	private abstract class RegionOperation : IBytesSized, DecodeHandler, BufferProvider
	{
		protected readonly ColorSpace3 surface;

		private readonly BufferFactory3 context;

		[SpecialName]
		public BufferFactory3 Context()
		{
			return this.context;
		}

		[SpecialName]
		public void Context(BufferFactory3 context)
		{
			// The factory is fixed at construction; setting it throws NotSupportedException.
			throw new NotSupportedException(ResourceCache.Lookup(596721557));
		}

		public ulong BytesForRegion(IntRect region)
		{
			// Example: a 30x3 region at four bytes per element gives 30*4 = 120 bytes per row and
			// 3*120 = 360 in total. Widths are widened before multiplying, so the product cannot
			// overflow int.
			return (ulong)((long)region.GetHeight()) * this.BytesPerRow(region);
		}

		public ulong BytesPerRow(IntRect region)
		{
			return (ulong)((long)region.GetWidth()) * this.BytesPerElement();
		}

		protected RegionOperation(ColorSpace3 surface, BufferFactory3 context)
		{
			this.surface = surface;
			this.context = context;
		}
		public abstract void Process(IntRect region);
		public abstract ulong BytesPerElement();
	}
}
