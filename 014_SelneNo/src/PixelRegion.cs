using System.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;

//-------------------------------------------------------------------
internal sealed partial class PixelRegion
{
	/// <summary>
	/// Shared zero-sized region with no borders and a count of 0; Intersect returns this same
	/// instance whenever nothing overlaps.
	/// </summary>
	internal static readonly PixelRegion Empty = new PixelRegion(0, 0, 0, 0);

	private int count = 0;
	/// <summary>
	/// holds the number of pixels represented by this object 
	/// (equal to summation of border lengths)
	/// </summary>
	internal bool IsEmpty()
	{
		return Count() == 0;
	}
	internal int Count()
	{
		return this.count;
	}
	private void SetCount(int value)
	{
		this.count = value;
	}
	private int[] borderLast;
	/// <summary>
	/// a cumulative array that holds the index of the last point 
	/// of each border among all borders.
	/// </summary>
	private int[] GetBorderLast()
	{
		return this.borderLast;
	}
	private void SetBorderLast(int[] value)
	{
		this.borderLast = value;
	}
	private int[] scanlines;
	/// <summary>
	/// contains the scanline which each border is on
	/// </summary>
	private int[] GetScanlines()
	{
		return this.scanlines;
	}
	private void SetScanlines(int[] value)
	{
		this.scanlines = value;
	}

	private SegmentTable[] borders;
	private SegmentTable[] GetBorders()
	{
		return this.borders;
	}
	private void SetBorders(SegmentTable[] value)
	{
		this.borders = value;
	}
	private int offset = 0;
	/// <summary>
	/// a horizontal offset added to the positions held by the borders
	/// </summary>
	private int GetOffset()
	{
		return this.offset;
	}
	private void SetOffset(int value)
	{
		this.offset = value;
	}
	private Rectangle bounds;
	internal Rectangle Bounds()
	{
		return this.bounds;
	}
	private void SetBounds(Rectangle value)
	{
		this.bounds = value;
	}


	//-------------------------------------------------------------------
	// builds a shape from the specified dimensions/parameters
	internal static PixelRegion Create(int x, int y, int width, int height)
	{
		int left = x;
		int top = y;
		int w = width;
		return new PixelRegion(left, top, w, height);
	}
	//-------------------------------------------------------------------
	// builds a shape from the specified sparse array
	/// <param name="mask">2-dimensional sparse array denoting points belonging to shape.
	/// 0 values indicate null points, other values indicate points 
	/// belonging to the shape.</param>

	internal static PixelRegion FromMask(int x, int y, byte[][] mask)
	{
		int left = x;
		int top = y;
		byte[][] points = mask;
		return new PixelRegion(left, top, points);
	}
	//-------------------------------------------------------------------
	// builds a shape from the specified dimensions/parameters
	internal PixelRegion(int x, int y, int width, int height)
	{
		// Zero width or height is allowed and yields a region with a count of 0.
		if (width < 0 || height < 0)
			throw new ArgumentException();

		this.SetBounds(new Rectangle(x, y, width, height));

		// Each row gets one border holding a single span from column 0 to width - 1, and its last
		// index is cumulative over the rows. For example, width 4 and height 2 give borderLast {3,
		// 7}.
		this.SetBorderLast(new int[height]);
		this.SetBorders(new SegmentTable[height]);
		this.SetScanlines(new int[height]);

		// Points are stored from column 0, so the offset alone places them at x.
		this.SetOffset(x); // set offset

		// only one border per scanline
		for (int i = 0; i < height; i++)
		{
			SegmentTable bdr = new SegmentTable();
			bdr.SetOrigin(i);
			bdr.SetCount(width);
			bdr.SetLast(i * width + (width - 1));
			bdr.SetStarts(new int[] { 0 });
			bdr.SetEnds(new int[] { width - 1 });
			bdr.SetGaps(new int[] { width - 1 });
			this.GetBorderLast()[i] = bdr.GetLast();
			this.GetScanlines()[i] = i;
			this.GetBorders()[i] = bdr;
		}

		this.SetCount(width * height);
	}

	//-------------------------------------------------------------------
	// builds a shape from its borders, placed at the specified point
	private PixelRegion(Point p, SegmentTable[] borders)
	{
		this.SetBorders(borders);
		this.SetOffset(p.X);

		this.SetBorderLast(new int[this.GetBorders().Length]);
		this.SetScanlines(new int[this.GetBorders().Length]);
		int i, left = int.MaxValue, right = int.MinValue;
		for (i = 0; i < this.GetBorders().Length; i++)
		{
			SegmentTable border = this.GetBorders()[i];
			// The right edge is taken from the last end and the left edge from the first start, so
			// spans within a border are expected in left-to-right order.
			int borderRight = border.GetEnds()[border.GetEnds().Length - 1];
			int borderLeft = border.GetStarts()[0];
			if (right < borderRight)
				right = borderRight;
			if (left > borderLeft)
				left = borderLeft;

			this.SetCount(this.Count() + border.GetCount());
			// Border objects are updated in place. Translate passes its own borders here, so both
			// regions share the same SegmentTable instances.
			this.GetBorders()[i].SetLast(this.Count() - 1);
			this.GetBorderLast()[i] = this.Count() - 1;
			this.GetScanlines()[i] = border.GetOrigin();
		}
		int width = right - left + 1;
		// Height is the last border's origin plus one, so origins must count upward from 0 at the
		// top row, and at least one border is required.
		int height = this.GetBorders()[this.GetBorders().Length - 1].GetOrigin() + 1;

		// Bounds X is the smallest start plus p.X. For example, starts from 2 with p.X 13 give X =
		// 15.
		this.SetBounds(new Rectangle(left + p.X, p.Y, width, height));
	}
	//-------------------------------------------------------------------
	// writes the linear index (scanline * stride + column) of every point
	// into the buffer
	/// <param name="reverse">if true the points are visited from last to first</param>
	// required exactly : buffer.Length == Count
	internal void FillLinearIndices(int[] buffer, int stride, bool reverse)
	{
		// The buffer must hold exactly one slot per point.
		if (buffer.Length != this.Count())
			throw new NotImplementedException(StringDecoder.DecodeString(312822304));

		for (int i = 0, limit = this.Count() - 1; i <= limit; i++)
		{
			int index = reverse ? ((this.Count() - i) - 1) : i;

			int borderIdx = FindClosest(this.GetBorderLast(), index);

			SegmentTable border = this.GetBorders()[borderIdx];
			// Subtracting count - 1 from the border's last index gives the index of its first
			// point, so absX is the point's position within that border.
			int borderY = border.GetLast() - (border.GetCount() - 1);
			int absX = index - borderY;

			// normal
			int normIdx = FindClosest(border.GetGaps(), absX);
			int norm = absX + border.GetStarts()[normIdx] + this.GetOffset();

			// move
			int move = border.GetOrigin() + this.Bounds().Y;

			// For example, a rectangle at (10,5) of size 4x2 with index 6 lands in border 1
			// (borderLast {3,7}), absX 2, x 12, y 6. With stride 100 the result is 612.
			buffer[i] = move * stride + norm;
		}
	}

	//-------------------------------------------------------------------
	// returns the point at a specified array index
	internal Point PointAt(int index)
	{
		// Valid indices run from 0 to Count - 1.
		if (index < 0 || this.Count() <= index)
			throw new IndexOutOfRangeException(StringDecoder.DecodeString(312694252));

		// get the border where item reside
		int borderIdx = FindClosest(this.GetBorderLast(), index);

		SegmentTable border = this.GetBorders()[borderIdx];
		int borderFirst = border.GetLast() - (border.GetCount() - 1);
		int absX = index - borderFirst;

		// get the part of the border where item resides
		int partIdx = FindClosest(border.GetGaps(), absX);
		int x = absX + border.GetStarts()[partIdx] + this.GetOffset();
		int y = border.GetOrigin() + this.Bounds().Y;
		return new Point(x, y);
	}

	//-------------------------------------------------------------------
	// determines if this object has identical dimensions and values
	/// <param name="shape">object to compare to this one</param>
	/// <returns>true if shape is identical to this one</returns>
	internal bool IsEqualTo(PixelRegion shape)
	{
		if (shape == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312823230));

		// check the quick ways first
		if (this.IsEmpty() && this.IsEmpty() == shape.IsEmpty())
			return true;
		else if (this.Count() != shape.Count())
			return false;
		Rectangle bnds;
		bnds = this.Bounds();
		var x = bnds.X;
		bnds = shape.Bounds();
		if (x != bnds.X)
			return false;
		bnds = this.Bounds();
		var y = bnds.Y;
		bnds = shape.Bounds();
		if (y != bnds.Y)
			return false;
		bnds = this.Bounds();
		var width = bnds.Width;
		bnds = shape.Bounds();
		if (width != bnds.Width)
			return false;
		bnds = this.Bounds();
		var height = bnds.Height;
		bnds = shape.Bounds();
		if (height != bnds.Height)
			return false;
		if (this.GetBorderLast().Length != shape.GetBorderLast().Length)
			return false;
		for (int i = 0; i < this.GetBorderLast().Length; i++)
		{
			if (this.GetBorderLast()[i] != shape.GetBorderLast()[i])
				return false;
		}
		if (this.GetScanlines().Length != shape.GetScanlines().Length)
			return false;
		for (int i = 0; i < this.GetScanlines().Length; i++)
		{
			if (this.GetScanlines()[i] != shape.GetScanlines()[i])
				return false;
		}
		if (this.GetBorders().Length != shape.GetBorders().Length)
			return false;
		for (int i = 0; i < this.GetBorders().Length; i++)
		{
			SegmentTable bdr1 = this.GetBorders()[i];
			SegmentTable bdr2 = shape.GetBorders()[i];
			if (bdr1.GetCount() != bdr2.GetCount())
				return false;
			if (bdr1.GetLast() != bdr2.GetLast())
				return false;
			if (bdr1.GetStarts().Length != bdr2.GetStarts().Length)
				return false;
			for (int o = 0; o < bdr1.GetStarts().Length; o++)
			{
				if (bdr1.GetStarts()[o] != bdr2.GetStarts()[o])
					return false;
			}
			if (bdr1.GetGaps().Length != bdr2.GetGaps().Length)
				return false;
			for (int o = 0; o < bdr1.GetGaps().Length; o++)
			{
				if (bdr1.GetGaps()[o] != bdr2.GetGaps()[o])
					return false;
			}
		}
		return true;
	}
	//-------------------------------------------------------------------
	// copies an array into a new list
	internal static List<T> ToList<T>(T[] items)
	{
		List<T> list = new List<T>(items.Length);
		for (int i = 0; i < items.Length; i++)
		{
			list.Add(items[i]);
		}
		return list;
	}
	//-------------------------------------------------------------------
	// intersection with another shape
	/// <param name="other">shape to intersect with</param>
	/// <returns>the points both shapes share</returns>
	internal PixelRegion Intersect(PixelRegion other)
	{
		if (other == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312823135));
		else if (other.IsEmpty() || this.IsEmpty())
			return PixelRegion.Empty;

		Rectangle bounds1 = this.Bounds();
		Rectangle bounds2 = other.Bounds();

		// check if they don't intersect in the first place
		if (bounds1.X < bounds2.X && bounds1.X + bounds1.Width - 1 < bounds2.X)
			return PixelRegion.Empty;
		if (bounds2.X < bounds1.X && bounds2.X + bounds2.Width - 1 < bounds1.X)
			return PixelRegion.Empty;
		if (bounds1.Y < bounds2.Y && bounds1.Y + bounds1.Height - 1 < bounds2.Y)
			return PixelRegion.Empty;
		if (bounds2.Y < bounds1.Y && bounds2.Y + bounds2.Height - 1 < bounds1.Y)
			return PixelRegion.Empty;

		List<SegmentTable> borders = new List<SegmentTable>(bounds1.Height + bounds2.Height - 1);
		IntInterval rows1 = new IntInterval { Start = bounds1.Y, End = bounds1.Y + bounds1.Height - 1 };
		IntInterval rows2 = new IntInterval { Start = bounds2.Y, End = bounds2.Y + bounds2.Height - 1 };
		IntInterval rows = rows1.Intersect(rows2);

		// pair the borders of both shapes that lie on the same scanline
		List<IndexTriple<int, int, int>> pairs = new List<IndexTriple<int, int, int>>();
		// Scanlines are stored relative to each region's top, so the first shared row is converted
		// to each region's local row before searching.
		int skip1 = rows.Start - bounds1.Y;
		int skip2 = rows.Start - bounds2.Y;
		int index1 = FindClosest(this.GetScanlines(), skip1);
		int index2 = FindClosest(other.GetScanlines(), skip2);
		for (int scanline = rows.Start, line = 0; scanline <= rows.End; scanline++, line++)
		{
			// A row is paired only when both regions have a border on it. Each index advances only
			// when its own border sits on the current row, so rows without a border are passed
			// over.
			if (this.GetBorders()[index1].GetOrigin() - skip1 == line && other.GetBorders()[index2].GetOrigin() - skip2 == line)
				pairs.Add(new IndexTriple<int, int, int>(index1, index2, line));
			if (this.GetBorders()[index1].GetOrigin() - skip1 == line)
				index1++;
			if (other.GetBorders()[index2].GetOrigin() - skip2 == line)
				index2++;
		}

		// collect the overlapping spans of each pair
		int minX = int.MaxValue;
		List<List<IntInterval>> overlaps = new List<List<IntInterval>>(pairs.Count);
		for (int i = 0; i < pairs.Count; i++)
		{
			IndexTriple<int, int, int> pair = pairs[i];
			SegmentTable border1 = this.GetBorders()[pair.GetFirst()];
			SegmentTable border2 = other.GetBorders()[pair.GetSecond()];
			IntInterval[] spans1 = border1.Offset(this.GetOffset());
			IntInterval[] spans2 = border2.Offset(other.GetOffset());
			List<IntInterval> common = new List<IntInterval>(100);
			for (int j = 0; j < spans1.Length; j++)
			{
				IntInterval span1 = spans1[j];
				for (int k = 0; k < spans2.Length; k++)
				{
					IntInterval overlap = span1.Intersect(spans2[k]);
					if (!overlap.IsEmpty())
						common.Add(overlap);
				}
			}
			for (int j = 0; j < common.Count; j++)
			{
				if (common[j].Start < minX)
					minX = common[j].Start;
			}
			overlaps.Add(common);
		}

		// build the borders of the resulting shape
		int? top = null;
		for (int i = 0; i < pairs.Count; i++)
		{
			SegmentTable border1 = this.GetBorders()[pairs[i].GetFirst()];
			int scanline = border1.GetOrigin() + this.Bounds().Y;
			List<IntInterval> common = overlaps[i];
			if (common.Count > 0)
			{
				if (!top.HasValue)
					top = scanline;
				List<IntInterval> shifted = new List<IntInterval>(common.Count);
				for (int j = 0; j < common.Count; j++)
				{
					IntInterval span = common[j];
					// Shifting by minX makes every start at least 0, and minX then becomes the
					// offset of the new region.
					shifted.Add(new IntInterval { Start = span.Start - minX, End = span.End - minX });
				}
				borders.Add(new SegmentTable(scanline - top.Value, shifted.ToArray()));
			}
		}

		PixelRegion result = PixelRegion.Empty;
		if (borders.Count > 0)
			result = new PixelRegion(new Point(minX, top.Value), borders.ToArray());
		return result;
	}
	//-------------------------------------------------------------------
	// returns a copy of the shape moved by the specified distances
	internal PixelRegion Translate(int dx, int dy)
	{
		if (this.GetBorders().Length == 0)
		{
			return PixelRegion.Create(this.Bounds().X + dx, this.Bounds().Y + dy, this.Bounds().Width, this.Bounds().Height);
		}
		// find out leftmost offset from borders
		int ofs = int.MaxValue;
		for (int i = 0; i < this.GetBorders().Length; i++)
		{
			SegmentTable border = this.GetBorders()[i];
			int borderX = border.GetStarts()[0];
			if (ofs > borderX)
				ofs = borderX;
		}

		Rectangle bounds = this.Bounds();
		// Subtracting the smallest start cancels the start that the constructor adds back. For
		// example, X 10, smallest start 2 and dx 5 give p.X 13 and a new X of 15.
		int x = bounds.X + dx - ofs;
		bounds = this.Bounds();
		return new PixelRegion(new Point(x, bounds.Y + dy), this.GetBorders());
	}
	/// <summary>
	/// uses a variation of binary search to find the element closest to value.
	/// </summary>
	/// <returns>index of element closest to value</returns>
	private static int FindClosest(int[] values, int value)
	{
		// With strictly ascending values this returns the first element that is at least value, or
		// the last index when value is larger than all of them. For example, {3,7} gives 0 for 3,
		// 1 for 5 and 1 for 9. An empty array returns -1.
		int left = 0, right = values.Length - 1;
		while (left <= right)
		{
			int middle = left + (right - left) / 2;

			// equals
			if (value == values[middle])
				return middle;
			else if (values[middle] > value)
			{
				if (middle > 0 && values[middle - 1] < value || middle == 0)
					return middle;
			}

			if (value < values[middle])
				right = middle - 1;
			else if (value > values[middle])
				left = middle + 1;
		}
		return values.Length - 1;
	}



	//-------------------------------------------------------------------
	// returns an array holding the linear index of every point of the shape
	/// <param name="reverse">if true the points are visited from last to first</param>
	internal int[] GetIndices(int stride, bool reverse)
	{
		int[] buffer = new int[this.Count()];
		this.FillLinearIndices(buffer, stride, reverse);
		return buffer;
	}

	//-------------------------------------------------------------------
	// builds a shape grown by the specified kernel size. the points of
	// this shape are first written to a sparse array where a value of 0
	// is a null point and any other value is a point of the shape.
	/// <param name="size">kernel size; the radius is (size - 1) / 2.</param>
	internal PixelRegion Inflate(int size)
	{
		// get radius
		int rad = (size - 1) / 2;

		// create array
		byte[][] mask = new byte[2 * rad + this.Bounds().Height][];
		for (int i = 0; i < mask.Length; i++)
		{
			byte[] column = new byte[2 * rad + this.Bounds().Width];
			mask[i] = column;
		}

		// apply x,y points
		for (int i = 0; i < this.Count(); i++)
		{
			Point pt = this.PointAt(i);
			// The radius margin on every side leaves room for the shape to grow without leaving
			// the array.
			mask[rad + (pt.Y - this.Bounds().Y)][rad + (pt.X - this.Bounds().X)] = 1;
		}
		InflateMask(mask, size);

		// Mask cell (0,0) maps to the bounds origin minus the radius, which undoes the margin.
		return PixelRegion.FromMask(this.Bounds().X - rad, this.Bounds().Y - rad, mask);
	}
	/// <summary>
	/// clears the points of a sparse array whose four neighbors
	/// all belong to the shape, leaving only its outline.
	/// </summary>
	private static void ClearInterior(byte[][] mask)
	{
		// locate points with empty/null neighbors
		for (int i = 0; i < mask.Length; i++)
		{
			byte[] line = mask[i];
			for (int j = 0; j < line.Length; j++)
			{
				if (line[j] != 0)
				{
					bool
						left = j == 0 || line[j - 1] == 0,
						right = j == line.Length - 1 || line[j + 1] == 0;
					bool up = i == 0 || mask[i - 1][j] == 0,
						down = i == mask.Length - 1 || mask[i + 1][j] == 0;

					// Interior points are only marked in this pass. Because 128 is still non-zero,
					// later neighbor tests still see them as part of the shape. Points on the
					// array edge always count as having an empty neighbor.
					if (!(left || right || up || down))
						line[j] = 128;
				}
			}
		}

		// Clearing happens in a separate pass so that removing one point cannot expose its
		// neighbors to the first pass.
		for (int j = 0; j < mask.Length; j++)
		{
			byte[] line = mask[j];
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == 128)
					line[i] = 0;
			}
		}
	}
	private static T[][] CloneJagged<T>(T[][] source)
	{
		int rows = source.Length;
		// Every row is allocated with the first row's length, so the source needs at least one row
		// and no row longer than the first.
		int cols = source[0].Length;
		T[][] arr1 = new T[rows][];
		for (int i = 0; i < rows; i++)
		{
			arr1[i] = new T[cols];
			source[i].CopyTo(arr1[i], 0);
		}
		return arr1;
	}

	private sealed class OriginHolder
	{
		public int Origin;
		internal int ToLocal(int x)
		{
			PixelRegion.OriginHolder holder = this;
			int value = x;
			return value - holder.Origin;
		}
	}
	//=====================================================================
}
//=====================================================================

internal sealed class BitmapLock : BitmapDataAccessor, IDisposable
{
	System.Drawing.Bitmap bitmap;
	bool ownsBitmap;
	bool disposed = false;

	/// <summary>
	/// The whole bitmap is locked read-only in its own pixel format while the base is built, and it
	/// stays locked until Dispose.
	/// </summary>
	public BitmapLock(System.Drawing.Bitmap bitmap, bool ownsBitmap)
		: base(bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
			System.Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat))
	{
		this.bitmap = bitmap;
		this.ownsBitmap = ownsBitmap;
	}

	//=======================================================
	#region IDisposable Members

	//======================================================================
	public void Dispose()
	{
		if (!disposed)
		{
			// Unlocking must come before disposing, because the bitmap has to be alive for
			// UnlockBits.
			bitmap.UnlockBits(this.bitmapData);

			// A bitmap the caller still owns is left undisposed.
			if (ownsBitmap)
				bitmap.Dispose();

			// The flag makes repeated Dispose calls do nothing.
			disposed = true;
		}
	}

	#endregion
	//======================================================================
}

//----------------------------------------------------------------------
internal sealed class BorderImageOutsetDescriptor : IListItemBase2
{
	public override string DisplayName()
	{
		return StringDecoder.DecodeString(312674440);
	}

	public override CssProperty BorderImageOutset()
	{
		return CssProperty.BorderImageOutset;
	}

	public override bool IsAnimatable()
	{
		return false;
	}

	public override ValueBase DefaultValues()
	{
		// The default is a list holding a single zero value.
		return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.Zero });
	}

	public override ValueBase ResolveValues(Context2 context, ParseContext parseContext)
	{
		OptionList list = new OptionList();
		// One resolved value is added per context level, from the given context up through its
		// parents. A null context yields an empty list.
		while (context != null)
		{
			list.Add(base.ResolveValues(context, parseContext));
			context = context.GetParent();
		}
		return list;
	}
}

internal sealed partial class PaddingStyle : StyleSourceBase
{
	internal static PaddingStyle Create(StyleSource source)
	{
		StyleSource span = source;

		PaddingStyle style = new PaddingStyle(span);
		return style;
	}

	public SizedStyleKey PaddingTop()
	{
		SizedStyleKey top;
		top = base.GetMetric(CssProperty.PaddingTop);
		return top;
	}

	public SizedStyleKey PaddingRight()
	{
		SizedStyleKey right;
		right = base.GetMetric(CssProperty.PaddingRight);
		return right;
	}

	public SizedStyleKey PaddingBottom()
	{
		SizedStyleKey bottom;
		bottom = base.GetMetric(CssProperty.PaddingBottom);
		return bottom;
	}

	public SizedStyleKey PaddingLeft()
	{
		SizedStyleKey left;
		left = base.GetMetric(CssProperty.PaddingLeft);
		return left;
	}
}
