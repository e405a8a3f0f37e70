/*
 * Runs a subclass's pixel processing over ARGB chunks of a raster image that arrive one part at a
 * time for a fixed bounds rectangle, and writes the results back to that image. Process either
 * handles each chunk by itself, or passes it to ceyq and holds processing back until the chunk
 * reaching the bottom-right corner arrives. It holds back only when a subclass requires a full
 * redraw and the chunk is not the whole bounds. In that deferred path the buffer field carries
 * state between calls; it is disposed after the last part or on release.
 */
using SelneNo;
using System.Collections.Generic;
internal abstract partial class ArgbPixelProcessor2 : DisposableObject, IPartialArgb32PixelLoader
{
	private readonly RasterImage rasterImage;

	private readonly Rectangle bounds;

	private BufferedList<int> buffer;

	protected abstract void ProcessPixels(ResultProvider<IEnumerable<PixelRow>> rows);

	protected ArgbPixelProcessor2(RasterImage rasterImage, Rectangle bounds)
	{
		this.rasterImage = rasterImage;
		this.bounds = bounds;
	}

	protected RasterImage GetRasterImage()
	{
		return rasterImage;
	}

	protected Rectangle GetBounds()
	{
		return bounds;
	}

	protected virtual bool RequiresFullRedraw()
	{
		return false;
	}

	protected virtual bool __nb4e55f839bc79f72e8a9ebce()
	{
		return false;
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		ProcessState state = new ProcessState();
		state.Pixels = pixels;
		state.Area = pixelsRectangle;
		// A chunk is last when its right and bottom edges meet those of bounds; e.g. bounds
		// (0,0,100,50) and area (0,40,100,10) give 100 and 50 on both sides.
		bool isLastPart = state.Area.Right == bounds.Right && state.Area.Bottom == bounds.Bottom;
		if (state.Area == bounds || !RequiresFullRedraw())
		{
			ProcessPixels(new ResultProvider<IEnumerable<PixelRow>>(state.BuildPixels));
			if (isLastPart)
			{
				__ndace7b53ef2100cad7c58d12();
			}
			// A subclass that returns true here keeps the processed pixels from being saved to the
			// image.
			if (!__nb4e55f839bc79f72e8a9ebce())
			{
				rasterImage.SaveArgb32Pixels(state.Area, state.Pixels);
			}
			return;
		}
		ceyq(state.Area, state.Pixels);
		if (isLastPart)
		{
			ProcessPixels(new ResultProvider<IEnumerable<PixelRow>>(ceyr));
			__ndace7b53ef2100cad7c58d12();
			if (!__nb4e55f839bc79f72e8a9ebce())
			{
				foreach (ImageTile<int> tile in buffer.EnumerateChunks(true))
				{
					rasterImage.SaveArgb32Pixels(tile.bounds, tile.data);
				}
			}
			buffer.Dispose();
			buffer = null;
		}
	}

	protected virtual void __ndace7b53ef2100cad7c58d12()
	{
	}

	protected override void ReleaseManagedResources()
	{
		// The buffer is nulled after the last part, so this only disposes one left over when the
		// last part never arrived.
		if (buffer != null)
		{
			buffer.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private static PixelRow ToPixelRow(ImageTile<int> tile)
	{
		PixelRow row = default(PixelRow);
		row.bmmd(tile.data);
		row.bmmf(tile.bounds);
		return row;
	}

	private sealed class ProcessState
	{
		public int[] Pixels;

		public Rectangle Area;

		internal IEnumerable<PixelRow> BuildPixels()
		{
			List<PixelRow> rows = new List<PixelRow>();
			PixelRow row = default(PixelRow);
			row.bmmd(Pixels);
			row.bmmf(Area);
			rows.Add(row);
			return rows;
		}
	}

	private static class ConverterCache
	{
		public static ItemPredicate<ImageTile<int>, PixelRow> Converter;
	}
}
