/*
 * Splits a rectangle into tiles of at most tileWidth by tileHeight, moving left to right and then
 * top to bottom, and clips the last column and row. Callers call MoveNext and read Current while
 * MoveNext returns true.
 */
using System;
namespace ZenviNor
{
	internal sealed class RectangleTileIterator
	{
		private readonly Rectangle bounds;
		private readonly int tileWidth;
		private readonly int tileHeight;
		private int currentX;
		private int currentY;
		private Rectangle current;
		public RectangleTileIterator(Rectangle rect, int tileWidth, int tileHeight)
		{
			bounds = rect;
			this.tileWidth = tileWidth;
			this.tileHeight = tileHeight;
			currentX = rect.X;
			currentY = rect.Y;
		}
		public bool MoveNext()
		{
			// Example: bounds (0, 0, 10, 5) with 4-by-3 tiles give widths 4, 4 and 2 at y 0, then
			// the same widths with height 2 at y 3. Tile sizes must be positive, because a zero
			// width never advances currentX and MoveNext keeps returning true.
			Rectangle rectangle = bounds;
			if (currentX >= rectangle.Right)
			{
				currentX = rectangle.X;
				rectangle = bounds;
				int rowHeight = Math.Min(rectangle.Bottom - currentY, tileHeight);
				currentY += rowHeight;
			}
			rectangle = bounds;
			if (currentY < rectangle.Bottom)
			{
				rectangle = bounds;
				int width = Math.Min(rectangle.Right - currentX, tileWidth);
				rectangle = bounds;
				int height = Math.Min(rectangle.Bottom - currentY, tileHeight);
				current = new Rectangle(currentX, currentY, width, height);
				currentX += width;
				return true;
			}
			return false;
		}
		public Rectangle Current()
		{
			return this.current;
		}
	}
}
