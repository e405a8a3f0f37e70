/*
 * Wraps another partial loader and shifts each incoming chunk by the offset between the source and
 * target origins before passing it on. When clipping is on, chunks must arrive in strict
 * top-to-bottom order with one constant width. Narrower chunks are padded to the full target width
 * with zero bytes, and skipped rows are sent as zero-filled rows. FlushPending must be called
 * after the last chunk to fill the rows still missing down to the bottom.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class ClippedRawDataLoader : IPartialRawDataLoader
{
	public ClippedRawDataLoader(Rectangle sourceBounds, Rectangle targetBounds, IPartialRawDataLoader innerLoader, bool fillMissingRows)
	{
		// Example: source at (10,20) and target at (4,5) give an offset of (6,15), which is added
		// to every incoming rectangle.
		int num = sourceBounds.X - targetBounds.X;
		int num2 = sourceBounds.Y - targetBounds.Y;
		this.offset = new Point(num, num2);
		this.bounds = targetBounds;
		this.loader = innerLoader;
		// Row tracking and padding only happen when the rectangles differ and filling was
		// requested; otherwise chunks pass straight through after the shift.
		this.clipping = (!sourceBounds.Equals(targetBounds) && fillMissingRows);
	}

	public void Process(Rectangle rect, byte[] imageData, Point initialPoint, Point finalPoint)
	{
		Point point = this.offset;
		rect.X += point.X;
		rect.Y += point.Y;
		if (!this.clipping)
		{
			this.loader.Process(rect, imageData, initialPoint, finalPoint);
			return;
		}
		// Bytes per pixel comes from the chunk size, for example 300 bytes for a 10x10 chunk gives
		// 3; it is recomputed for every chunk.
		this.bytesPerPixel = imageData.Length / (rect.Width * rect.Height);
		this.ValidateChunk(rect);
		this.WriteChunk(rect, imageData, initialPoint, finalPoint);
	}

	public void FlushPending()
	{
		if (this.clipping && this.currentRow < this.bounds.Height)
		{
			Rectangle rectangle = new Rectangle(0, this.currentRow, this.bounds.Width, this.bounds.Height - this.currentRow);
			this.WriteEmptyRows(rectangle);
		}
	}

	private void ValidateChunk(Rectangle rect)
	{
		// A row width of -1 means no chunk has been seen yet, so the first chunk fixes the width
		// and later chunks must match it.
		if (this.rowWidth < 0)
		{
			this.rowWidth = rect.Width;
		}
		else if (this.rowWidth != rect.Width)
		{
			throw new FrameworkException(ResourceStrings2.GetString(-923417383));
		}
		// Any gap above this chunk is sent as zero rows first, which brings currentRow up to
		// rect.Y.
		if (this.currentRow < rect.Y)
		{
			Rectangle rectangle = new Rectangle(0, this.currentRow, this.bounds.Width, rect.Y - this.currentRow);
			this.WriteEmptyRows(rectangle);
		}
	}

	private void WriteChunk(Rectangle rect, byte[] imageData, Point initialPoint, Point finalPoint)
	{
		// After gap filling, a chunk that starts above currentRow (overlapping or going backward)
		// fails here.
		if (this.currentRow != rect.Y)
		{
			throw new FrameworkException(ResourceStrings2.GetString(-923417457));
		}
		if (rect.Width < this.bounds.Width)
		{
			Rectangle rectangle = new Rectangle(0, this.currentRow, this.bounds.Width, rect.Height);
			byte[] array = new byte[rectangle.Width * rectangle.Height * this.bytesPerPixel];
			int num = rect.X * this.bytesPerPixel;
			int num2 = rect.Width * this.bytesPerPixel;
			// Right padding in bytes; with a target width of 10, rect.X 2, width 5, offset 0 and 1
			// byte per pixel, each row gets 2 left, 5 copied and 3 right.
			int num3 = (this.bounds.Right - (rect.Right - this.offset.X)) * this.bytesPerPixel;
			int num4 = 0;
			int num5 = 0;
			for (int i = 0; i < rect.Height; i++)
			{
				num4 += num;
				Array.Copy(imageData, num5, array, num4, num2);
				num4 += num2 + num3;
				num5 += num2;
			}
			this.loader.Process(rectangle, array, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
		}
		else
		{
			this.loader.Process(rect, imageData, initialPoint, finalPoint);
		}
		// currentRow counts the rows already sent to the inner loader, and the gap, flush and
		// order checks all depend on it.
		this.currentRow += rect.Height;
	}

	private void WriteEmptyRows(Rectangle rect)
	{
		// A new byte array is zero-initialized, so these rows are sent as zeros.
		byte[] array = new byte[rect.Width * rect.Height * this.bytesPerPixel];
		this.loader.Process(rect, array, rect.Location, new Point(rect.Right, rect.Bottom));
		this.currentRow += rect.Height;
	}

	private readonly Rectangle bounds;

	private readonly Point offset;

	private readonly IPartialRawDataLoader loader;

	private readonly bool clipping;

	private int bytesPerPixel;

	private int currentRow;

	private int rowWidth = -1;
}
