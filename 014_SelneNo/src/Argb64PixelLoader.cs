/*
 * Copies 64-bit pixels between caller arrays and a LongPixelBuffer. LoadPixels writes a rectangle
 * into the buffer, and LoadPartial reads one out and passes it to a loader. When the rectangle
 * spans whole rows from column 0, those rows lie back to back, so one copy moves them all;
 * otherwise the copy runs row by row. Without an in-memory Pixels array, the base block and row
 * helpers do the transfer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class Argb64PixelLoader : RasterLoaderBase<long>
{
	public Argb64PixelLoader(bool isInitialized, LongPixelBuffer changer)
		: base(isInitialized, changer)
	{
	}

	private LongPixelBuffer GetBuffer()
	{
		return (LongPixelBuffer)atew;
	}

	public override void LoadPixels(Rectangle r, long[] pixels)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522712372));
		}
		// The rectangle is clipped to the image first, so the length check applies to the clipped
		// area.
		r = Image.GetFittingRectangle(r, atew.ddcx(), atew.ddcy());
		// The array needs one entry per clipped pixel; a 10 by 4 rectangle needs 40.
		if (pixels.Length < r.Width * r.Height)
		{
			throw new ImageException(string.Format(StringTable.GetString(1522684692), r.Width * r.Height, pixels.Length));
		}
		int left = r.Left;
		int top = r.Top;
		int width = r.Width;
		int height = r.Height;
		if (left == 0 && left + width == atew.ddcx())
		{
			if (GetBuffer().Pixels != null)
			{
				// Long arithmetic keeps large images from overflowing int.
				long count = (long)width * (long)height;
				long offset = (long)top * (long)width;
				Array.Copy(pixels, 0L, GetBuffer().Pixels, offset, count);
				return;
			}
			int length = width * height * atex;
			WriteBlock(pixels, length, top, width);
		}
		else
		{
			if (GetBuffer().Pixels != null)
			{
				// The first row starts at top * image width + left. Each later row moves by the
				// image width in the buffer but by the rectangle width in pixels. For example,
				// image width 100, left 10 and top 2 give 210, then 310.
				long offset = (long)top * (long)atew.ddcx() + left;
				for (int i = 0; i < height; i++)
				{
					Array.Copy(pixels, (long)i * (long)width, GetBuffer().Pixels, offset, width);
					offset += atew.ddcx();
				}
				return;
			}
			WriteRows(pixels, left, top, width, height);
		}
	}

	protected override LoadError LoadPartial(IPartialArgb32PixelLoader loader, Rectangle rectangle, IEnumerable pixels)
	{
		int left = rectangle.Left;
		int top = rectangle.Top;
		int height = rectangle.Height;
		int width = rectangle.Width;
		LoadError error = null;
		if (left == 0 && width == atew.ddcx())
		{
			if (GetBuffer().Pixels != null)
			{
				long count = (long)width * (long)height;
				long offset = (long)top * (long)width;
				Array.Copy(GetBuffer().Pixels, offset, pixels as long[], 0L, count);
			}
			else
			{
				int length = width * height * atex;
				ReadBlock(pixels as long[], length, top, width, ref error);
			}
		}
		else if (GetBuffer().Pixels != null)
		{
			long offset = (long)top * (long)atew.ddcx() + left;
			for (int i = 0; i < height; i++)
			{
				Array.Copy(GetBuffer().Pixels, offset, pixels as long[], (long)i * (long)width, width);
				offset += atew.ddcx();
			}
		}
		else
		{
			ReadRows(pixels as long[], left, top, width, height, ref error);
		}
		// A failed read returns before any loader sees the pixels.
		if (error != null)
		{
			return error;
		}
		if (loader is IPartialArgb64PixelLoader partialArgb64PixelLoader)
		{
			partialArgb64PixelLoader.Process64(rectangle, pixels as long[], new Point(left, top), new Point(left + width, top + height));
		}
		else
		{
			// Other loaders: int data is palette-mapped when a palette exists, long data goes
			// through an adapter, and int data goes straight to Process.
			if (atew.dqrc != null && pixels is int[])
			{
				ApplyPalette(pixels as int[], atew.dqrc);
			}
			if (pixels is long[])
			{
				Argb64PixelLoaderAdapter adapter = new Argb64PixelLoaderAdapter(loader);
				adapter.Process64(rectangle, pixels as long[], new Point(left, top), new Point(left + width, top + height));
			}
			else
			{
				loader.Process(rectangle, pixels as int[], new Point(left, top), new Point(left + width, top + height));
			}
		}
		return error;
	}
}
