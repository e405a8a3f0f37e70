/*
 * Holds a width-by-height grid of bytes in row-major order, where a cell counts as set only when
 * it holds 1, and follows the outlines of set regions over it. FindNextSet finds a set cell, Trace
 * walks the cell corners around its region into a ColorSegment with points, bounds and a signed
 * area, and ApplyTrace inverts, row by row, the cells from that path to the segment's MaxX.
 * HasPattern and the render mode decide the turn where regions touch only at a corner.
 */
using System;

internal sealed class ColorPlane
{
	private int width;
	private int height;
	private byte[] pixels;
	private int mode;
	private System.Nullable<System.Drawing.Color> backgroundColor = null;

	public ColorPlane(int width, int height)
	{
		SetWidth(width);
		SetHeight(height);
		// The new array is zero-filled, so a fresh plane has no set cells.
		SetPixels(new byte[Width() * Height()]);
	}

	public ColorPlane Clone()
	{
		// Only the pixel bytes are copied; Mode and BackgroundColor keep their defaults in the
		// copy.
		ColorPlane copy = new ColorPlane(Width(), Height());
		for (int i = 0; i < PixelCount(); i++)
		{
			copy.Pixels()[i] = Pixels()[i];
		}

		return copy;
	}

	public int Width()
	{
		return width;
	}

	private void SetWidth(int value)
	{
		width = value;
	}

	public int Height()
	{
		return height;
	}

	private void SetHeight(int value)
	{
		height = value;
	}

	public byte[] Pixels()
	{
		return pixels;
	}

	public void SetPixels(byte[] value)
	{
		pixels = value;
	}

	public int Mode()
	{
		return mode;
	}

	public void SetMode(int value)
	{
		mode = value;
	}

	public System.Nullable<System.Drawing.Color> BackgroundColor()
	{
		return backgroundColor;
	}

	public void SetBackgroundColor(System.Nullable<System.Drawing.Color> value)
	{
		this.backgroundColor = value;
	}

	public int PixelCount()
	{
		return Width() * Height();
	}

	public bool IsSet(int x, int y)
	{
		// Coordinates outside the plane read as unset, so Trace and HasPattern can probe past the
		// border without their own checks.
		if (x >= 0 && x < Width() && y >= 0 && y < Height())
		{
			return Pixels()[Width() * y + x] == 1 ? true : false;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Undoes row-major indexing: with width 5, index 12 gives y = 2 and x = 12 - 10 = 2.
	/// </summary>
	public Point2D7 IndexToPoint(int index)
	{
		int y = index / Width();
		var pt = new Point2D7(index - y * Width(), y);
		return pt;
	}

	/// <summary>
	/// Any value other than 1 counts as unset and becomes 1; callers must pass coordinates inside
	/// the plane.
	/// </summary>
	public void Toggle(int x, int y)
	{
		if (IsSet(x, y))
			Pixels()[Width() * y + x] = 0;
		else
			Pixels()[Width() * y + x] = 1;
	}

	/// <summary>
	/// Checks square rings of size 2, 3 and 4 around the corner, adding 1 for each set cell and
	/// subtracting 1 for each unset one; the first ring with a nonzero balance decides, and false
	/// is returned if all three tie.
	/// </summary>
	public bool HasPattern(int x, int y)
	{
		for (int ring = 2; ring < 5; ring++)
		{
			int balance = 0;
			for (int offset = -ring + 1; offset <= ring - 1; offset++)
			{
				balance += IsSet(x + offset, y + ring - 1) ? 1 : -1;
				balance += IsSet(x + ring - 1, y + offset - 1) ? 1 : -1;
				balance += IsSet(x + offset - 1, y - ring) ? 1 : -1;
				balance += IsSet(x - ring, y + offset) ? 1 : -1;
			}

			if (balance > 0)
			{
				return true;
			}
			else if (balance < 0)
			{
				return false;
			}
		}

		return false;
	}

	public bool FindNextSet(Point2D7 start, ref Point2D7 found)
	{
		int n = 0;
		// Scanning starts at start's own index, so cells earlier in that row or in rows above are
		// never visited.
		for (n = Width() * start.Y + start.X;
			 n < PixelCount() && Pixels()[n] != 1;
			 n++)
		{
		}

		if (n >= PixelCount())
		{
			return false;
		}

		// found is written only on success; on false it keeps the caller's value.
		found = IndexToPoint(n);
		return true;
	}

	public ColorSegment Trace(RenderMode renderMode, Point2D7 start)
	{
		ColorSegment ret = new ColorSegment();
		int dirY;
		int x = start.X;
		int dirX;
		int y = start.Y;
		dirX = 0;
		dirY = 1;
		// Records whether the start cell is set; Black and White modes compare against these same
		// two strings when choosing a turn.
		ret.Sign = IsSet(start.X, start.Y) ? ResourceStrings2.GetString(-923431416) : ResourceStrings2.GetString(-923331280);
		while (true)
		{
			ret.Points.Add(new Point2D7(x, y));
			if (x > ret.MaxX)
				ret.MaxX = x;
			if (x < ret.MinX)
				ret.MinX = x;
			if (y > ret.MaxY)
				ret.MaxY = y;
			if (y < ret.MinY)
				ret.MinY = y;
			ret.PointCount++;
			x += dirX;
			y += dirY;
			// Only vertical steps change Area: a step with dirY = 1 at x = 3 subtracts 3, and one
			// with dirY = -1 at x = 5 adds 5, so over a closed loop Area sums to a signed enclosed
			// area.
			ret.Area -= x * dirY;
			if (x == start.X && y == start.Y)
			{
				break;
			}

			// A and B are the two cells ahead of the new corner; heading (0,1) they are (x, y) and
			// (x-1, y), because each truncated offset comes out as 0 or -1.
			bool pixelA = IsSet(x + (dirX + dirY - 1) / 2, y + (dirY - dirX - 1) / 2);
			bool pixelB = IsSet(x + (dirX - dirY - 1) / 2, y + (dirY + dirX - 1) / 2);
			// Only B set means two regions meet at a corner: Right always takes the first
			// rotation, Black and White take it when the start sign matches, and Majority and
			// Minority ask HasPattern.
			if (pixelB && !pixelA)
			{
				if (renderMode == RenderMode.Right ||
					(renderMode == RenderMode.Black && ret.Sign == ResourceStrings2.GetString(-923431416) ||
					 (renderMode == RenderMode.White && ret.Sign == ResourceStrings2.GetString(-923331280) ||
					  (renderMode == RenderMode.Majority && HasPattern(x, y) ||
					   renderMode == RenderMode.Minority && !HasPattern(x, y)))))
				{
					// (dirX, dirY) becomes (-dirY, dirX), e.g. (0,1) to (-1,0); the else branch
					// rotates the other way.
					int temp = dirX;
					dirX = -dirY;
					dirY = temp;
				}
				else
				{
					int temp = dirX;
					dirX = dirY;
					dirY = -temp;
				}
			}
			else if (pixelB)
			{
				int temp = dirX;
				dirX = -dirY;
				dirY = temp;
			}
			else if (!pixelA)
			{
				int temp = dirX;
				dirX = dirY;
				dirY = -temp;
			}
		}

		return ret;
	}

	/// <summary>
	/// Each point that changes y toggles its row, the smaller of the two y values, from x up to
	/// MaxX - 1; for two crossings at x1 &lt; x2, the cells x1..x2-1 flip once and later cells flip
	/// twice, which restores them.
	/// </summary>
	public void ApplyTrace(ColorSegment segment)
	{
		int index;
		int previousY = segment.Points[0].Y;
		for (index = 1; index < segment.PointCount; index++)
		{
			int x = segment.Points[index].X;
			int y = segment.Points[index].Y;
			if (y != previousY)
			{
				int rowY = previousY < y ? previousY : y;
				for (int column = x; column < segment.MaxX; column++)
				{
					Toggle(column, rowY);
				}

				previousY = y;
			}
		}
	}
}
