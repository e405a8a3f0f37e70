/*
 * Provides integer-grid geometry helpers plus small value holders, a filter primitive, a registry
 * lookup, exception builders and a coded value factory. The grid routines expand rectangles into
 * points, clamp neighborhoods to a width-by-height grid, pick nearest points along one axis,
 * compute bounds, rasterize a line that widens toward its end, and sample mirrored points around a
 * center. These routines keep no state: each builds and returns a new array, list or lazy
 * sequence, except the two private border helpers, which append into the list their caller passes.
 * KeyValueStore and IValueSource2 hold per-instance data that is filled on first use.
 */
using SelneNo;

internal sealed class GeometryHelpers3
{
	public static global::SelneNo.Point[] FlattenRectanglesToPoints(global::SelneNo.Rectangle[] rectangles)
	{
		// First pass sizes the array to the summed Width times Height so the second pass fills it
		// without resizing; rectangles 2x3 and 1x1 give 7 slots, and overlapping rectangles yield
		// repeated points.
		int count = 0;
		foreach (global::SelneNo.Rectangle rectangle in rectangles)
		{
			count += rectangle.Width * rectangle.Height;
		}
		global::SelneNo.Point[] array = new global::SelneNo.Point[count];
		int index = 0;
		foreach (global::SelneNo.Rectangle current in rectangles)
		{
			int right = current.Right;
			int left = current.Left;
			int top = current.Top;
			int bottom = current.Bottom;
			// Right and Bottom are exclusive, and columns form the outer loop, so points come out
			// column by column.
			for (int k = left; k < right; k++)
			{
				for (int l = top; l < bottom; l++)
				{
					array[index++] = new global::SelneNo.Point(k, l);
				}
			}
		}
		return array;
	}

	public static global::SelneNo.Point[] PointsOutsideRectangles(global::SelneNo.Rectangle area, global::SelneNo.Rectangle[] excluded)
	{
		global::System.Collections.Generic.List<global::SelneNo.Point> list = new global::System.Collections.Generic.List<global::SelneNo.Point>();
		int x = area.X;
		int y = area.Y;
		// Bounds come from X+Width and Y+Height and are exclusive; each cell is tested against the
		// excluded rectangles until the first Contains hit, so an empty excluded array keeps every
		// cell.
		int right = area.Width + x;
		int bottom = area.Height + y;
		for (int i = x; i < right; i++)
		{
			for (int j = y; j < bottom; j++)
			{
				bool contained = false;
				foreach (global::SelneNo.Rectangle rectangle in excluded)
				{
					if (rectangle.Contains(i, j))
					{
						contained = true;
						break;
					}
				}
				if (!contained)
				{
					list.Add(new global::SelneNo.Point(i, j));
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Produces inclusive bounds clamped to 0..width-1 and 0..height-1; center (2,5), radius 3,
	/// width 10, height 7 gives left 0, right 5, top 2, bottom 6.
	/// </summary>
	public static void GetClampedNeighborhood(global::SelneNo.Point center, int width, int height, int radius, out int left, out int right, out int top, out int bottom)
	{
		int x = center.X;
		int y = center.Y;
		if (x + radius < width)
		{
			right = x + radius;
		}
		else
		{
			right = width - 1;
		}
		if (x - radius > 0)
		{
			left = x - radius;
		}
		else
		{
			left = 0;
		}
		if (y + radius < height)
		{
			bottom = y + radius;
		}
		else
		{
			bottom = height - 1;
		}
		if (y - radius > 0)
		{
			top = y - radius;
		}
		else
		{
			top = 0;
		}
	}

	/// <summary>
	/// Same clamping as GetClampedNeighborhood but with separate horizontal and vertical radii;
	/// center (0,0) with radiusX 1 and radiusY 0 gives left 0, right 1, top 0, bottom 0.
	/// </summary>
	public static void GetClampedNeighborhoodWithRadii(global::SelneNo.Point center, int width, int height, int radiusX, int radiusY, out int left, out int right, out int top, out int bottom)
	{
		int x = center.X;
		int y = center.Y;
		if (x + radiusX < width)
		{
			right = x + radiusX;
		}
		else
		{
			right = width - 1;
		}
		if (x - radiusX > 0)
		{
			left = x - radiusX;
		}
		else
		{
			left = 0;
		}
		if (y + radiusY < height)
		{
			bottom = y + radiusY;
		}
		else
		{
			bottom = height - 1;
		}
		if (y - radiusY > 0)
		{
			top = y - radiusY;
		}
		else
		{
			top = 0;
		}
	}

	public static global::SelneNo.Point FindNearestXPointNotIn(global::SelneNo.Point origin, global::System.Collections.Generic.List<global::SelneNo.Point> candidates, global::System.Collections.Generic.List<global::SelneNo.Point> used)
	{
		bool found = false;
		global::SelneNo.Point point = new global::SelneNo.Point(int.MaxValue, int.MaxValue);
		int x = origin.X;
		foreach (global::SelneNo.Point item in candidates)
		{
			// Only X distance counts; a candidate must be strictly closer than the current best
			// and absent from used, so ties keep the earlier one, and origin comes back when
			// nothing qualifies, including on an empty list.
			if (global::System.Math.Abs(x - item.X) < global::System.Math.Abs(x - point.X) && !used.Contains(item))
			{
				point = item;
				found = true;
			}
		}
		if (found)
		{
			return point;
		}
		return origin;
	}

	/// <summary>
	/// Returns the center of the bounding box, not the mean; X values 1 and 4 give 2, and -3 and 0
	/// give -1 because integer division truncates toward zero. An empty list leaves the sums at
	/// int.MaxValue plus int.MinValue, which is -1, so the result is (0,0).
	/// </summary>
	public static global::SelneNo.Point GetCenterOfPoints(global::System.Collections.Generic.List<global::SelneNo.Point> points)
	{
		int minX = int.MaxValue;
		int maxX = int.MinValue;
		int minY = int.MaxValue;
		int maxY = int.MinValue;
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i].X < minX)
			{
				minX = points[i].X;
			}
			if (points[i].X > maxX)
			{
				maxX = points[i].X;
			}
			if (points[i].Y < minY)
			{
				minY = points[i].Y;
			}
			if (points[i].Y > maxY)
			{
				maxY = points[i].Y;
			}
		}
		int centerX = (minX + maxX) / 2;
		int centerY = (minY + maxY) / 2;
		return new global::SelneNo.Point(centerX, centerY);
	}

	public static void SplitPointsByX(global::System.Collections.Generic.List<global::SelneNo.Point> points, int splitX, out global::System.Collections.Generic.List<global::SelneNo.Point> leftPoints, out global::System.Collections.Generic.List<global::SelneNo.Point> rightPoints)
	{
		leftPoints = new global::System.Collections.Generic.List<global::SelneNo.Point>();
		rightPoints = new global::System.Collections.Generic.List<global::SelneNo.Point>();
		foreach (global::SelneNo.Point item in points)
		{
			global::SelneNo.Point point = item;
			// Points with X equal to splitX go to the right list; input order is kept in both.
			if (point.X < splitX)
			{
				leftPoints.Add(point);
			}
			else
			{
				rightPoints.Add(point);
			}
		}
	}

	public static global::SelneNo.Point FindNearestYPoint(global::SelneNo.Point origin, global::System.Collections.Generic.List<global::SelneNo.Point> points)
	{
		// Reads points[0] first, so the list must not be empty; only Y distance counts and ties
		// keep the earliest point.
		global::SelneNo.Point result = points[0];
		int bestDistance = int.MaxValue;
		int y = origin.Y;
		foreach (global::SelneNo.Point item in points)
		{
			int distance = global::System.Math.Abs(y - item.Y);
			if (distance < bestDistance)
			{
				bestDistance = distance;
				result = item;
			}
		}
		return result;
	}

	public static global::SelneNo.Rectangle GetUnionBounds(global::SelneNo.Rectangle[] rectangles)
	{
		// Null or empty input gives Rectangle.Empty; otherwise the size spans from the smallest X
		// and Y to the largest Right and Bottom, so rectangles with X 0 and 5, Right 2 and 6, Y 0
		// and 1, Bottom 2 and 4 give (0,0,6,4).
		if (rectangles == null || rectangles.Length == 0)
		{
			return global::SelneNo.Rectangle.Empty;
		}
		int minX = int.MaxValue;
		int minY = int.MaxValue;
		int maxX = int.MinValue;
		int maxY = int.MinValue;
		foreach (global::SelneNo.Rectangle rectangle in rectangles)
		{
			minX = global::System.Math.Min(minX, rectangle.X);
			minY = global::System.Math.Min(minY, rectangle.Y);
			maxX = global::System.Math.Max(maxX, rectangle.Right);
			maxY = global::System.Math.Max(maxY, rectangle.Bottom);
		}
		return new global::SelneNo.Rectangle(minX, minY, maxX - minX, maxY - minY);
	}

	public static global::SelneNo.Rectangle GetBoundsOfPoints(global::SelneNo.Point[] points)
	{
		if (points == null || points.Length == 0)
		{
			return global::SelneNo.Rectangle.Empty;
		}
		int minX = int.MaxValue;
		int minY = int.MaxValue;
		int maxX = int.MinValue;
		int maxY = int.MinValue;
		foreach (global::SelneNo.Point point in points)
		{
			minX = global::System.Math.Min(minX, point.X);
			minY = global::System.Math.Min(minY, point.Y);
			maxX = global::System.Math.Max(maxX, point.X);
			maxY = global::System.Math.Max(maxY, point.Y);
		}
		// Width and height are max minus min of the coordinates, so a single point gives size 0
		// and points (1,2) and (4,7) give (1,2,3,5).
		return new global::SelneNo.Rectangle(minX, minY, maxX - minX, maxY - minY);
	}

	public static global::System.Collections.Generic.IEnumerable<global::SelneNo.Point> GenerateLinePoints(int startX, int startY, int endX, int endY, int thickness, int extent)
	{
		// Bresenham-style rasterization: steep lines swap axes so the loop always runs along the
		// longer axis, and endpoints are then reordered so x increases. Being an iterator, nothing
		// runs until enumeration and each enumeration recomputes.
		bool steep = global::System.Math.Abs(endY - startY) > global::System.Math.Abs(endX - startX);
		if (steep)
		{
			int swap = startX;
			startX = startY;
			startY = swap;
			swap = endX;
			endX = endY;
			endY = swap;
		}
		if (startX > endX)
		{
			int swap = startX;
			startX = endX;
			endX = swap;
			swap = startY;
			startY = endY;
			endY = swap;
		}
		int deltaX = endX - startX;
		int deltaY = global::System.Math.Abs(endY - startY);
		int error = deltaX / 2;
		int stepY = startY < endY ? 1 : -1;
		int y = startY;
		// Widening is capped at half the extent minus one and grows by thickness times 6 per 100
		// percent of progress.
		int maxWidening = extent / 2 - 1;
		int wideningRate = thickness * 6;
		for (int x = startX; x <= endX; x++)
		{
			int pointX = steep ? y : x;
			int pointY = steep ? x : y;
			yield return new global::SelneNo.Point(pointX, pointY);
			int widening = 0;
			// Widening starts only past the halfway point; with thickness 4, extent 20 and deltaX
			// 10, step 6 has progress 60 and widening 14, capped to 9, so the inner loop adds 10
			// pairs, while step 5 adds 1 pair.
			if (deltaX > 0 && x - startX > deltaX / 2)
			{
				double progress = (double)(x - startX) / (double)deltaX * 100.0;
				widening = (int)(progress * wideningRate / 100.0);
				if (widening > maxWidening)
				{
					widening = maxWidening;
				}
			}
			// Extra points are offset along output X even for steep lines, and neighbouring steps
			// can repeat points.
			for (int i = 1; i < thickness / 2 + widening; i++)
			{
				yield return new global::SelneNo.Point(pointX + i, pointY);
				yield return new global::SelneNo.Point(pointX - i, pointY);
			}
			// Error starts at deltaX/2 and drops by deltaY each step; when it goes negative the
			// minor axis advances and deltaX is added back.
			error -= deltaY;
			if (error < 0)
			{
				y += stepY;
				error += deltaX;
			}
		}
	}

	public static global::System.Collections.Generic.List<global::SelneNo.Point> GetBorderSamplePoints(global::SelneNo.Point center, int width, int height, int step, int percent)
	{
		// width*percent is an integer product before dividing by 100.0; width 200, percent 10,
		// step 2 gives 20, then 5, then an offset of 10. Offsets reaching a quarter of width or
		// height return an empty list.
		int offsetX = (int)(width * percent / 100.0) / 4 * step;
		int offsetY = (int)(height * percent / 100.0) / 4 * step;
		global::System.Collections.Generic.List<global::SelneNo.Point> list = new global::System.Collections.Generic.List<global::SelneNo.Point>();
		if (offsetX >= width / 4 || offsetY >= height / 4)
		{
			return list;
		}
		if (step == 0)
		{
			// With step 0 both offsets are 0, so only the center is returned.
			list.Add(center);
		}
		else
		{
			// Three calls add the diagonal corners, then the vertical pair, then the horizontal
			// pair, giving at most 8 distinct clamped points.
			AddMirroredPoints(center, offsetX, offsetY, width - 1, height - 1, list);
			AddMirroredPoints(center, 0, offsetY, width - 1, height - 1, list);
			AddMirroredPoints(center, offsetX, 0, width - 1, height - 1, list);
			// If clamping left every point on the grid's outer edge, the whole sample is
			// discarded.
			bool hasInnerPoint = false;
			foreach (global::SelneNo.Point item in list)
			{
				if (item.X > 0 && item.X < width - 1 && item.Y > 0 && item.Y < height - 1)
				{
					hasInnerPoint = true;
				}
			}
			if (!hasInnerPoint)
			{
				list.Clear();
			}
		}
		return list;
	}

	/// <summary>
	/// Mirrors the offsets into up to four quadrants; a zero offset makes the mirrored coordinates
	/// equal, so duplicates are skipped, e.g. offsetX 0 adds only (right,bottom) and (right,top).
	/// </summary>
	private static void AddMirroredPoints(global::SelneNo.Point center, int offsetX, int offsetY, int maxX, int maxY, global::System.Collections.Generic.List<global::SelneNo.Point> points)
	{
		int right = center.X + offsetX;
		int left = center.X - offsetX;
		int bottom = center.Y + offsetY;
		int top = center.Y - offsetY;
		AddClampedPoint(right, bottom, maxX, maxY, points);
		if (right != left)
		{
			AddClampedPoint(left, bottom, maxX, maxY, points);
		}
		if (bottom != top)
		{
			AddClampedPoint(right, top, maxX, maxY, points);
		}
		if (right != left && bottom != top)
		{
			AddClampedPoint(left, top, maxX, maxY, points);
		}
	}

	/// <summary>
	/// Clamps into 0..max inclusive, then adds only points not already in the list by Contains,
	/// which makes the list a set in insertion order.
	/// </summary>
	private static void AddClampedPoint(int x, int y, int maxX, int maxY, global::System.Collections.Generic.List<global::SelneNo.Point> points)
	{
		if (x < 0)
		{
			x = 0;
		}
		if (y < 0)
		{
			y = 0;
		}
		if (x > maxX)
		{
			x = maxX;
		}
		if (y > maxY)
		{
			y = maxY;
		}
		global::SelneNo.Point item = new global::SelneNo.Point(x, y);
		if (!points.Contains(item))
		{
			points.Add(item);
		}
	}
}
internal sealed class UShortPair : ValueBase2
{
	private ushort first;

	private ushort second;

	public UShortPair(ushort firstValue, ushort secondValue)
	{
		SetFirst(firstValue);
		SetSecond(secondValue);
	}

	public ushort GetFirst()
	{
		return first;
	}

	public void SetFirst(ushort value)
	{
		first = value;
	}

	public ushort GetSecond()
	{
		return second;
	}

	public void SetSecond(ushort value)
	{
		second = value;
	}
}
internal sealed partial class ResolvedReference : ValueNodeBase
{
	/// <summary>
	/// Both fields are readonly, so they are fixed at construction.
	/// </summary>
	private readonly SizedStyleKey node;

	private readonly ChannelOrder symbolTable;

	internal static ResolvedReference Create(ValueBase value)
	{
		return new ResolvedReference(value);
	}

	public bool IsNodeNull()
	{
		return node == null;
	}

	public ChannelOrder GetSymbolTable()
	{
		return symbolTable;
	}

	public SizedStyleKey GetNode2()
	{
		return node;
	}
}
internal sealed class Blend2 : FilterPrimitive, global::System.ICloneable
{
	private float width;

	private float height;

	/// <summary>
	/// Edge mode defaults to Duplicate; Clone copies it together with the two sizes.
	/// </summary>
	private EdgeMode mode = EdgeMode.Duplicate;

	public Blend2()
	{
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
	}

	public float GetHeight()
	{
		return height;
	}

	public void SetHeight(float value)
	{
		height = value;
	}

	public EdgeMode GetMode()
	{
		return mode;
	}

	public void SetMode(EdgeMode value)
	{
		mode = value;
	}

	public int GetRequiredSize()
	{
		// Size is 2 times the ceiling of 3 times the larger dimension, plus 1, which is always
		// odd; width 1.5 and height 0.4 give ceil(4.5) = 5, so 11.
		return (int)(2.0 * global::System.Math.Ceiling((double)(3f * global::System.Math.Max(GetWidth(), GetHeight()))) + 1.0);
	}

	public void ApplyMatrixScale(global::System.Drawing.Drawing2D.Matrix matrix)
	{
		// Elements[0] and Elements[3] are the matrix's M11 and M22, so only the axis scale factors
		// apply; rotation, shear and translation are ignored.
		SetWidth(GetWidth() * matrix.Elements[0]);
		SetHeight(GetHeight() * matrix.Elements[3]);
	}

	public object Clone()
	{
		Blend2 clone = new Blend2();
		clone.SetWidth(GetWidth());
		clone.SetHeight(GetHeight());
		clone.SetMode(GetMode());
		return clone;
	}
}
internal struct WeightedOffset
{
	public int FirstValue;

	public int SecondValue;

	public int ThirdValue;

	public WeightedOffset(int first, int second, int third)
	{
		FirstValue = first;
		SecondValue = second;
		ThirdValue = third;
	}
}
internal class IValueSource2
{
	private global::System.Collections.Generic.IList<ElementWriter2> items;

	private ByteBlobTable localizer;

	public readonly global::System.Globalization.CultureInfo Culture = new global::System.Globalization.CultureInfo(StringDecoder.DecodeString(312674232));

	/// <summary>
	/// The registry is static and shared by every instance, while each instance reads its records
	/// from it lazily on the first lookup.
	/// </summary>
	private static readonly RecordRegistry registry = RecordRegistry.Create();

	protected IValueSource2()
	{
		localizer = new ByteBlobTable(this);
	}

	private global::System.Collections.Generic.IList<ElementWriter2> GetItems()
	{
		if (items == null)
		{
			items = registry.GetAllRecords();
		}
		return items;
	}

	public ByteBlobTable GetLocalizer()
	{
		return localizer;
	}

	public ElementWriter2 FindItem(SceneNode node)
	{
		// Returns the first record in registry order whose IsApplicable accepts the node, or null
		// when none does; FindItemByName does the same with IsNamed.
		foreach (ElementWriter2 current in GetItems())
		{
			if (current.IsApplicable(node))
			{
				return current;
			}
		}
		return null;
	}

	public ElementWriter2 FindItemByName(string name)
	{
		foreach (ElementWriter2 current in GetItems())
		{
			if (current.IsNamed(name))
			{
				return current;
			}
		}
		return null;
	}
}
internal static class ErrorHelper
{
	/// <summary>
	/// Every helper here wraps the code's label in an OperationException; the formatted variants
	/// first run string.Format with the args, and the With-Inner variants attach the given
	/// exception.
	/// </summary>
	public static OperationException CreateError(NamedCode code)
	{
		return new OperationException(code.GetLabel());
	}

	public static OperationException CreateFormattedError(NamedCode code, object[] args)
	{
		return new OperationException(string.Format(code.GetLabel(), args));
	}

	public static void Throw(NamedCode code)
	{
		throw new OperationException(code.GetLabel());
	}

	public static void ThrowFormatted(NamedCode code, object[] args)
	{
		throw new OperationException(string.Format(code.GetLabel(), args));
	}

	public static void ThrowWithInner(NamedCode code, global::System.Exception inner)
	{
		throw new OperationException(code.GetLabel(), inner);
	}

	public static void ThrowFormattedWithInner(NamedCode code, global::System.Exception inner, object[] args)
	{
		throw new OperationException(string.Format(code.GetLabel(), args), inner);
	}

	public static string FormatCoordinates(Quad quad)
	{
		return string.Format(StringDecoder.DecodeString(312648760), FormatNumber(quad.GetFirstValue()), FormatNumber(quad.GetSecondValue()), FormatNumber(quad.GetThirdValue()), FormatNumber(quad.GetFourthValue()));
	}

	public static Quad ParseCoordinates(string text, string attributeName)
	{
		// Exactly four regex matches are required; each is trimmed at the end and parsed with
		// double.TryParse under the current culture. ThrowParseError always throws, so execution
		// never continues past a failed check.
		global::System.Text.RegularExpressions.MatchCollection matchCollection = global::System.Text.RegularExpressions.Regex.Matches(text, StringDecoder.DecodeString(312649666));
		if (matchCollection.Count != 4)
		{
			ThrowParseError(attributeName);
		}
		double first;
		if (!double.TryParse(matchCollection[0].Value.TrimEnd(), out first))
		{
			ThrowParseError(attributeName);
		}
		double second;
		if (!double.TryParse(matchCollection[1].Value.TrimEnd(), out second))
		{
			ThrowParseError(attributeName);
		}
		double third;
		if (!double.TryParse(matchCollection[2].Value.TrimEnd(), out third))
		{
			ThrowParseError(attributeName);
		}
		double fourth;
		if (!double.TryParse(matchCollection[3].Value.TrimEnd(), out fourth))
		{
			ThrowParseError(attributeName);
		}
		return new Quad(first, second, third, fourth);
	}

	private static string FormatNumber(double value)
	{
		// Casting truncates toward zero; GlyphChecks.colx, given the value and its truncation,
		// picks between the integer format string and the double format string.
		int truncated = (int)value;
		if (GlyphChecks.colx(value, (double)truncated))
		{
			return truncated.ToString(StringDecoder.DecodeString(312641217));
		}
		return value.ToString(StringDecoder.DecodeString(312641529));
	}

	private static void ThrowParseError(string attributeName)
	{
		// A null attribute name becomes empty so the formatted message still gets one argument.
		if (attributeName == null)
		{
			attributeName = string.Empty;
		}
		ThrowFormatted(NamedCodeTable.SecondCode, new object[1] { attributeName });
	}
}
internal sealed class KeyValueStore
{
	private global::System.Collections.Generic.Dictionary<string, StringLookup> entries;

	private object syncRoot = new object();

	internal KeyValueStore()
	{
		entries = new global::System.Collections.Generic.Dictionary<string, StringLookup>();
	}

	public void InitializeEntry(string key, string[] values)
	{
		// The first check skips locking when the key exists; the second, under the lock, stops two
		// callers from both adding the same key, since Dictionary.Add throws on duplicates. Later
		// calls with an existing key ignore their values.
		if (!entries.ContainsKey(key))
		{
			bool lockTaken = false;
			try
			{
				// Passing lockTaken means Exit runs only if Enter actually acquired the lock.
				System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
				if (!entries.ContainsKey(key))
				{
					StringLookup lookup = new StringLookup();
					for (int i = 0; i < values.Length; i++)
					{
						// Each value is stored under its array index, so values[0] becomes entry
						// 0.
						lookup.SetEntry(i, values[i]);
					}
					entries.Add(key, lookup);
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(syncRoot);
				}
			}
		}
	}

	internal StringLookup GetEntry(string key)
	{
		// Unknown keys return null; this read does not take the lock.
		if (entries.ContainsKey(key))
		{
			return entries[key];
		}
		return null;
	}
}
internal abstract class IListItemBase2 : BaseFontResolver
{
	public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
	{
		// Maps a short code to a value: 13 gives a UnitValue with second argument 1, 14 through 23
		// and 48 and 49 give LengthValue with the listed second argument, which does not follow
		// the code order (18 gives 8, 23 gives 2). Any other code throws an error built from a
		// second call to the same context method.
		short code = context.__n80708e398471d57e748d29e4();
		switch (code)
		{
		case 13:
			return new UnitValue(context.__n99aeb09852cb8427fa3ec569(), 1);
		case 14:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 1);
		case 15:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 3);
		case 16:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 4);
		case 17:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 5);
		case 18:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 8);
		case 19:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 6);
		case 20:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 7);
		case 21:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 9);
		case 22:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 10);
		case 23:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 2);
		case 48:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 19);
		case 49:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 20);
		default:
			throw ErrorFactory.CreateShortError(context.__n80708e398471d57e748d29e4());
		}
	}
}
