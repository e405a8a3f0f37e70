/*
 * Holds an area as a list of integer rectangles. AddRectangle cuts the new rectangle out of every
 * piece it overlaps and then appends it, unless some piece already contains it; RemoveRectangle
 * does the cutting without the append. Cutting goes through SplitAround, which lays eight
 * candidate rectangles around the cut, and Subtract, which clips them to the source and drops
 * empty ones. Enumeration runs over a copy of the list, so edits made meanwhile don't reach it.
 */
using SelneNo;
using System.Collections.Generic;
using System.Collections;
internal sealed class RectangleRegion : IEnumerable<Point>, IEnumerable {
	private List<Rectangle> rectangles;
	public RectangleRegion() {
		rectangles = new List<Rectangle>();
	}
	public RectangleRegion(Rectangle rectangle) {
		rectangles = new List<Rectangle>() { rectangle };
	}
	public Rectangle[] GetRectangles() {
		Rectangle[] result = rectangles.ToArray();
		return result;
	}
	public IPointCursor CreateRectangleEnumerator() {
		PointEnumerator enumerator = new PointEnumerator(new List<Rectangle>(rectangles).GetEnumerator());
		return enumerator;
	}
	public IEnumerator<Point> GetEnumerator() {
		IPointCursor cursor = CreateRectangleEnumerator();
		return cursor;
	}
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		IEnumerator<Point> enumerator = GetEnumerator();
		return enumerator;
	}
	public RectangleRegion AddRectangle(Rectangle rectangle) {
		rectangle.Normalize();
		var remaining = new List<Rectangle>();
		foreach (var existing in rectangles) {
			if (existing.IntersectsWith(rectangle)) {
				// A piece that already holds the new rectangle ends the call early: rectangles is
				// left untouched and the partly built list is discarded.
				if (existing.Contains(rectangle))
					return this;
				else {
					// A piece wholly inside the new rectangle is dropped, since the rectangle
					// appended below covers it.
					if (!rectangle.Contains(existing)) {
						remaining.AddRange(Subtract(existing, rectangle));
					}
				}
			} else {
				remaining.Add(existing);
			}
		}
		remaining.Add(rectangle);
		rectangles = remaining;
		return this;
	}
	public RectangleRegion RemoveRectangle(Rectangle rectangle) {
		rectangle.Normalize();
		var remaining = new List<Rectangle>();
		foreach (var existing in rectangles) {
			if (existing.IntersectsWith(rectangle)) {
				if (!rectangle.Contains(existing)) {
					remaining.AddRange(Subtract(existing, rectangle));
				}
			} else {
				remaining.Add(existing);
			}
		}
		rectangles = remaining;
		return this;
	}
	/// <summary>
	/// True when any piece contains the point; an empty region gives false.
	/// </summary>
	public bool ContainsPoint(int x, int y) {
		foreach (Rectangle rectangle in rectangles) {
			if (rectangle.Contains(x, y)) {
				return true;
			}
		}
		return false;
	}
	public bool ContainsPoint(Point point) {
		bool contains = ContainsPoint(point.X, point.Y);
		return contains;
	}
	/// <summary>
	/// Candidates wholly inside source are kept if non-empty, and the others are clipped to source
	/// and kept if the clip is non-empty. Source (0,0,10,10) minus cut (4,4,2,2) leaves eight
	/// pieces with a total area of 96.
	/// </summary>
	private static List<Rectangle> Subtract(Rectangle source, Rectangle cut) {
		var pieces = new List<Rectangle>();
		foreach (var piece in SplitAround(source, cut)) {
			piece.Normalize();
			if (source.Contains(piece)) {
				if (piece.Width > 0 && piece.Height > 0) {
					pieces.Add(piece);
				}
			} else {
				if (source.IntersectsWith(piece)) {
					var overlap = Rectangle.Intersect(source, piece);
					if (overlap.Width > 0 && overlap.Height > 0) {
						pieces.Add(overlap);
					}
				}
			}
		}
		return pieces;
	}
	/// <summary>
	/// The order runs clockwise from top-left: the three bands above the cut, the right band, the
	/// three below, then the left band. Sizes go negative where the cut overhangs source.
	/// </summary>
	private static Rectangle[] SplitAround(Rectangle source, Rectangle cut) {
		return new Rectangle[]{ new Rectangle(source.X, source.Y, cut.X - source.X, cut.Y - source.Y), new Rectangle(cut.X, source.Y, cut.Width, cut.Y - source.Y), new Rectangle(cut.Right, source.Y, source.Right - cut.Right, cut.Y - source.Y), new Rectangle(cut.Right, cut.Y, source.Right - cut.Right, cut.Height), new Rectangle(cut.Right, cut.Bottom, source.Right - cut.Right, source.Bottom - cut.Bottom), new Rectangle(cut.X, cut.Bottom, cut.Width, source.Bottom - cut.Bottom), new Rectangle(source.X, cut.Bottom, cut.X - source.X, source.Bottom - cut.Bottom), new Rectangle(source.X, cut.Y, cut.X - source.X, cut.Height) };
	}
}
