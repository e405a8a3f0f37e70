/*
 * Rectangle arithmetic on the library's Rectangle type. SplitIntoTiles cuts an area into a grid of
 * tiles no larger than a given size, and SubtractRectangle returns the parts of one rectangle not
 * covered by another as up to four non-overlapping pieces, chosen by how many corners of the
 * covering rectangle fall inside the source.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class RectangleMath
{
	/// <summary>
	/// Tiles go row by row, left to right, clipped at the right and bottom edges and offset by the
	/// area's origin; e.g. a 5x3 area with 2x2 tiles gives widths 2, 2, 1 on a 2-high row, then the
	/// same widths on a 1-high row, covering 15.
	/// </summary>
	public static List<Rectangle> SplitIntoTiles(Rectangle createArea, Rectangle resolution)
	{
		int tileWidth;
		int tileHeight;
		int covered;
		List<Rectangle> list = new List<Rectangle>();
		covered = 0;
		int width = createArea.Width;
		int height = createArea.Height;
		bool rowDone;
		int total = width * height;
		int x = 0;
		int y = 0;
		// The loop ends only when summed tile areas reach width times height, so an empty area
		// returns no tiles and a non-empty one needs a resolution of positive width and height.
		while (covered < total)
		{
			tileWidth = System.Math.Min(createArea.Width, resolution.Width);
			tileHeight = System.Math.Min(createArea.Height, resolution.Height);
			if (x + tileWidth > width)
			{
				tileWidth = width - x;
			}
			if (y + tileHeight > height)
			{
				tileHeight = height - y;
			}
			list.Add(new Rectangle(x + createArea.X, y + createArea.Y, tileWidth, tileHeight));
			rowDone = false;
			// At a row's last tile x returns to 0 and y moves down by that row's height; covered
			// grows once per tile.
			if (x + tileWidth >= width)
			{
				tileWidth = width - x;
				x = 0;
				rowDone = true;
			}
			else
			{
				x += tileWidth;
			}
			if (rowDone)
			{
				if (y + tileHeight >= height)
				{
					tileHeight = height - y;
				}
				y += tileHeight;
			}
			covered += tileWidth * tileHeight;
		}
		return list;
	}

	public static List<Rectangle> SubtractRectangle(Rectangle source, Rectangle destination)
	{
		RectangleList result = new RectangleList();
		// When the rectangles do not intersect the result is empty, not source itself, the same as
		// when destination covers source.
		if (source.IsEmpty || destination.IsEmpty || !source.IntersectsWith(destination) || destination.Contains(source))
		{
			return result.GetRectangles();
		}
		// Corners come as top-left, top-right, bottom-right, bottom-left, indices 0 to 3, and the
		// branches below read them by index.
		Point[] destinationCorners = GetCorners(destination);
		int containedCount = 0;
		foreach (Point corner in destinationCorners)
		{
			if (source.Contains(corner))
			{
				containedCount++;
			}
		}
		switch (containedCount)
		{
		// No corner of destination lies in source, so destination either crosses source as a band
		// or covers one whole side of it.
		case 0:
		{
			Point[] sourceCorners = GetCorners(source);
			int coveredCount = 0;
			Rectangle expanded = new Rectangle(destination.Left, destination.Top, destination.Width + 1, destination.Height + 1);
			foreach (Point sourceCorner in sourceCorners)
			{
				if (expanded.Contains(sourceCorner))
				{
					coveredCount++;
				}
			}
			switch (coveredCount)
			{
			// A band: a vertical one, starting right of source's left edge, leaves left and right
			// strips; a horizontal one leaves top and bottom strips.
			case 0:
				if (destination.Left > source.Left)
				{
					result.AddIfValid(new Rectangle(source.Left, source.Top, destination.Left - source.Left, source.Height));
					result.AddIfValid(new Rectangle(destination.Right, source.Top, source.Right - destination.Right, source.Height));
				}
				else
				{
					result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
					result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
				}
				break;
			// Two covered corners mean one side is covered: both top corners leave the bottom
			// strip, top-left alone the right strip, top-right alone the left strip, neither the
			// top strip.
			case 2:
				if (expanded.Contains(sourceCorners[0]))
				{
					if (expanded.Contains(sourceCorners[1]))
					{
						result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
					}
					else
					{
						result.AddIfValid(new Rectangle(destination.Right, source.Top, source.Right - destination.Right, source.Height));
					}
				}
				else if (expanded.Contains(sourceCorners[1]))
				{
					result.AddIfValid(new Rectangle(source.Left, source.Top, destination.Left - source.Left, source.Height));
				}
				else
				{
					result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
				}
				break;
			default:
				throw new Exception(StringTable.GetString(1522538801));
			}
			break;
		}
		// One corner inside: e.g. source (0,0,10,10) and destination (6,6,10,10) have only the
		// top-left corner inside, giving the top strip (0,0,10,6) and the left piece (0,6,6,4).
		case 1:
			if (source.Contains(destinationCorners[0]))
			{
				result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
				result.AddIfValid(new Rectangle(source.Left, destination.Top, destination.Left - source.Left, source.Bottom - destination.Top));
			}
			else if (source.Contains(destinationCorners[1]))
			{
				result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
				result.AddIfValid(new Rectangle(destination.Right, destination.Top, source.Right - destination.Right, source.Bottom - destination.Top));
			}
			else if (source.Contains(destinationCorners[2]))
			{
				result.AddIfValid(new Rectangle(destination.Right, source.Top, source.Right - destination.Right, destination.Bottom - source.Top));
				result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
			}
			else
			{
				result.AddIfValid(new Rectangle(source.Left, source.Top, destination.Left - source.Left, destination.Bottom - source.Top));
				result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
			}
			break;
		// Two corners inside mean destination runs out across one side of source, leaving three
		// pieces that share no area.
		case 2:
			if (source.Contains(destinationCorners[0]))
			{
				if (source.Contains(destinationCorners[1]))
				{
					result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
					result.AddIfValid(new Rectangle(source.Left, destination.Top, destination.Left - source.Left, source.Bottom - destination.Top));
					result.AddIfValid(new Rectangle(destination.Right, destination.Top, source.Right - destination.Right, source.Bottom - destination.Top));
				}
				else
				{
					result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
					result.AddIfValid(new Rectangle(source.Left, destination.Top, destination.Left - source.Left, destination.Height));
					result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
				}
			}
			else if (source.Contains(destinationCorners[1]))
			{
				result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
				result.AddIfValid(new Rectangle(destination.Right, destination.Top, source.Right - destination.Right, destination.Height));
				result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
			}
			else
			{
				result.AddIfValid(new Rectangle(source.Left, source.Top, destination.Left - source.Left, destination.Bottom - source.Top));
				result.AddIfValid(new Rectangle(destination.Right, source.Top, source.Right - destination.Right, destination.Bottom - source.Top));
				result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
			}
			break;
		// Destination lies inside source: full-width strips above and below, and side pieces only
		// as tall as destination.
		case 4:
			result.AddIfValid(new Rectangle(source.Left, source.Top, source.Width, destination.Top - source.Top));
			result.AddIfValid(new Rectangle(source.Left, destination.Top, destination.Left - source.Left, destination.Height));
			result.AddIfValid(new Rectangle(destination.Right, destination.Top, source.Right - destination.Right, destination.Height));
			result.AddIfValid(new Rectangle(source.Left, destination.Bottom, source.Width, source.Bottom - destination.Bottom));
			break;
		// Three corners inside would imply the fourth, so only counts that cannot arise reach this
		// branch.
		default:
			throw new Exception(StringTable.GetString(1522538801));
		}
		return result.GetRectangles();
	}

	private static Point[] GetCorners(Rectangle area)
	{
		return new Point[]
		{
			new Point(area.Left, area.Top),
			new Point(area.Right, area.Top),
			new Point(area.Right, area.Bottom),
			new Point(area.Left, area.Bottom)
		};
	}

	private sealed class RectangleList
	{
		private readonly List<Rectangle> rectangles = new List<Rectangle>();

		public List<Rectangle> GetRectangles()
		{
			return rectangles;
		}

		/// <summary>
		/// Pieces with zero or negative width or height, as when edges of the two rectangles line
		/// up, are dropped.
		/// </summary>
		public void AddIfValid(Rectangle area)
		{
			if (area.Width > 0 && area.Height > 0)
			{
				rectangles.Add(area);
			}
		}
	}
}
