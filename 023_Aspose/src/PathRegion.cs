/*
 * Keeps a region's shape as a path alongside the base class's native region, and rebuilds the
 * native region from the path only when needed. Set operations with rectangles, graphics paths or
 * other PathRegions combine paths through CombinePaths and set pathChanged. Calls that need the
 * native region (containment, scans, region data, and equality with other region kinds) first call
 * UpdateRegion to bring it up to date. Operations with any other region kind sync the native
 * region and hand the work to the base class. OperandPair shifts operands toward the origin and
 * may round their coordinates before combining, then shifts the result back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;

internal sealed class PathRegion : RegionBase
{
	/// <summary>
	/// Set after every path change; UpdateRegion rebuilds the native region from the path and
	/// clears it again, and Reset clears it after reading the path back from the region.
	/// </summary>
	private bool pathChanged;

	private GradientKind path = new GradientKind();

	public PathRegion()
		: base()
	{
		// A default region spans the InfiniteBounds rectangle.
		this.path.v(RegionBase.InfiniteBounds.Left, RegionBase.InfiniteBounds.Top, RegionBase.InfiniteBounds.Right, RegionBase.InfiniteBounds.Bottom);
	}

	public PathRegion(RectangleF rect)
		: base(rect)
	{
		this.path.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
	}

	public PathRegion(Rectangle rect)
		: base(rect)
	{
		this.path.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
	}

	public PathRegion(GraphicsPath graphicsPath)
		: base(graphicsPath)
	{
		this.path = new GradientKind(graphicsPath.d());
	}

	public PathRegion(RegionData regionData)
		: base(regionData)
	{
		this.path = PathConverter.mpw(regionData);
	}

	internal PathRegion(NativeRegion region)
		: base(region)
	{
		region.d(ref this.path);
	}

	internal override NativeRegion GetNativeRegion()
	{
		// Syncing first means callers never see a native region that lags behind the path.
		this.UpdateRegion();
		return this.Region;
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override bool EqualsRegion(RegionBase region, Graphics g)
	{
		// Two PathRegions are compared by path alone; any other region kind is compared against
		// this region's synced native region.
		PathRegion other = region as PathRegion;
		if (other == null)
		{
			this.UpdateRegion();
			return this.Region.Equals(region.GetNativeRegion());
		}

		return this.path.Equals(other.path);
	}

	public PathRegion GetInfiniteBounds()
	{
		// The copy takes the native region, a new path built from this one and the same
		// pathChanged flag, so it rebuilds lazily just as the source would.
		return new PathRegion(new NativeRegion(this.Region))
		{
			path = new GradientKind(this.path),
			pathChanged = this.pathChanged,
		};
	}

	public override void MakeInfiniteRegion()
	{
		this.path = new GradientKind();
		// The infinite rectangle path is pushed into the native region before the base call runs.
		this.path.v(RegionBase.InfiniteBounds.Left, RegionBase.InfiniteBounds.Top, RegionBase.InfiniteBounds.Right, RegionBase.InfiniteBounds.Bottom);
		this.UpdateRegion();
		base.MakeInfiniteRegion();
	}

	public override void MakeEmpty()
	{
		this.path = new GradientKind();
		base.MakeEmpty();
	}

	public override void Union(RectangleF rect)
	{
		// Each rectangle overload of Union, Intersect, Xor, Exclude and Complement turns the
		// rectangle into a path and hands it, with its mode, to the private Union, which serves
		// every mode.
		GradientKind rectPath = new GradientKind();
		rectPath.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
		this.Union(rectPath, GradientKind.SearchMode.Union);
	}

	public override void Union(Rectangle rect)
	{
		// Integer rectangles are widened to RectangleF so both forms share one code path.
		RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		this.Union(rectF);
	}

	public override void Union(GraphicsPath graphicsPath)
	{
		this.Union(graphicsPath.d(), GradientKind.SearchMode.Union);
	}

	public override void Union(RegionBase region)
	{
		PathRegion other = region as PathRegion;
		if (other == null)
		{
			this.UpdateRegion();
			base.Union(region);
			return;
		}

		// Another PathRegion's path is wrapped in a GraphicsPath and sent through the GraphicsPath
		// overload.
		GraphicsPath otherPath = new GraphicsPath(other.path);
		this.Union(otherPath);
	}

	public override void Intersect(RectangleF rect)
	{
		GradientKind rectPath = new GradientKind();
		rectPath.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
		this.Union(rectPath, GradientKind.SearchMode.Intersect);
	}

	public override void Intersect(Rectangle rect)
	{
		RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		this.Intersect(rectF);
	}

	public override void Intersect(GraphicsPath graphicsPath)
	{
		this.Union(graphicsPath.d(), GradientKind.SearchMode.Intersect);
	}

	public override void Intersect(RegionBase region)
	{
		PathRegion other = region as PathRegion;
		if (other == null)
		{
			this.UpdateRegion();
			base.Intersect(region);
			return;
		}

		GraphicsPath otherPath = new GraphicsPath(other.path);
		this.Intersect(otherPath);
	}

	public override void Xor(RectangleF rect)
	{
		GradientKind rectPath = new GradientKind();
		rectPath.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
		this.Union(rectPath, GradientKind.SearchMode.Xor);
	}
	 
	public override void Xor(Rectangle rect)
	{
		RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		this.Xor(rectF);
	}

	public override void Xor(GraphicsPath graphicsPath)
	{
		this.Union(graphicsPath.d(), GradientKind.SearchMode.Xor);
	}

	public override void Xor(RegionBase region)
	{
		PathRegion other = region as PathRegion;
		if (other == null)
		{
			this.UpdateRegion();
			base.Xor(region);
			return;
		}

		GraphicsPath otherPath = new GraphicsPath(other.path);
		this.Xor(otherPath);
	}

	public override void Exclude(RectangleF rect)
	{
		GradientKind rectPath = new GradientKind();
		rectPath.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
		this.Union(rectPath, GradientKind.SearchMode.Exclude);
	}

	public override void Exclude(Rectangle rect)
	{
		RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		this.Exclude(rectF);
	}

	public override void Exclude(GraphicsPath graphicsPath)
	{
		this.Union(graphicsPath.d(), GradientKind.SearchMode.Exclude);
	}

	public override void Exclude(RegionBase region)
	{
		PathRegion other = region as PathRegion;
		if (other == null)
		{
			this.UpdateRegion();
			base.Exclude(region);
			return;
		}

		GraphicsPath otherPath = new GraphicsPath(other.path);
		this.Exclude(otherPath);
	}

	public override void Complement(RectangleF rect)
	{
		GradientKind rectPath = new GradientKind();
		rectPath.v(rect.Left, rect.Top, rect.Right, rect.Bottom);
		this.Union(rectPath, GradientKind.SearchMode.Complement);
	}

	public override void Complement(Rectangle rect)
	{
		RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		this.Complement(rectF);
	}

	public override void Complement(GraphicsPath graphicsPath)
	{
		this.Union(graphicsPath.d(), GradientKind.SearchMode.Complement);
	}

	public override void Complement(RegionBase region)
	{
		PathRegion other = region as PathRegion;
		if (other == null)
		{
			this.UpdateRegion();
			base.Complement(region);
			return;
		}

		GraphicsPath otherPath = new GraphicsPath(other.path);
		this.Complement(otherPath);
	}

	public override RegionData GetRegionData()
	{
		this.UpdateRegion();
		// Region data is taken from the synced native region, not from the path.
		return new RegionData(PathConverter.d(this.Region));
	}

	public override void Translate(float dx, float dy)
	{
		// The offset is built as a translation, the path is transformed into a new path, and the
		// native region is rebuilt later on demand.
		LayerState translation = new LayerState();
		translation.d(dx, dy);
		GradientKind translated = new GradientKind();
		this.path.d(translation, translated);
		this.path = translated;
		this.pathChanged = true;
	}

	public override void Translate(int dx, int dy)
	{
		LayerState translation = new LayerState();
		translation.d(dx, dy);
		GradientKind translated = new GradientKind();
		this.path.d(translation, translated);
		this.path = translated;
		this.pathChanged = true;
	}

	public override void Transform(Matrix matrix)
	{
		if (matrix == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405790745));
		}

		// An identity matrix or an infinite region leaves everything unchanged; CheckInfinite
		// syncs the native region as a side effect.
		if (matrix.IsIdentity || this.CheckInfinite())
		{
			return;
		}

		GradientKind transformed = new GradientKind();
		this.path.d(matrix.d(), transformed);
		this.path = transformed;
		this.pathChanged = true;
	}

	public override RectangleF GetBounds(Graphics g)
	{
		// Bounds come straight from the path, so no sync is needed; coc and cod give the position
		// and c() and t() the size.
		BoundingBox bounds = this.path.jnu();
		return new RectangleF(bounds.coc, bounds.cod, bounds.c(), bounds.t());
	}

	public override RectangleF[] GetScans(Matrix matrix)
	{
		// Scans and both containment tests are answered by the base class from the native region,
		// so it is synced first.
		this.UpdateRegion();
		return base.GetScans(matrix);
	}

	public override bool ContainsPoint(Point point, Graphics g)
	{
		this.UpdateRegion();
		return base.ContainsPoint(point, g);
	}

	public override bool ContainsRectangle(Rectangle rect, Graphics g)
	{
		this.UpdateRegion();
		return base.ContainsRectangle(rect, g);
	}

	internal override GradientKind GetPathData()
	{
		// Returns the live path object itself, so callers share it with this region.
		return this.path;
	}

	internal override void Reset()
	{
		// Reads the path back out of the native region, making the two agree, so the flag is
		// cleared.
		GradientKind regionPath = new GradientKind();
		this.Region.d(ref regionPath);
		this.path = regionPath;
		this.pathChanged = false;
	}

	internal static GradientKind CombinePaths(GradientKind first, GradientKind second, GradientKind.SearchMode mode)
	{
		// The pair may round and shift the operands; GradientKind.d runs the boolean operation
		// into result, and only when it reports success is the pair's offset applied to shift the
		// result back.
		PathRegion.OperandPair pair = new PathRegion.OperandPair(first, second);
		GradientKind result = new GradientKind();
		bool combined;
		combined = GradientKind.d(pair.First(), pair.Second(), mode, ref result);
		if (combined)
		{
			pair.ApplyOffset(ref result);
		}

		return result;
	}

	protected override bool CheckInfinite()
	{
		this.UpdateRegion();
		return RegionBase.IsInfiniteRegion(this.Region);
	}

	private void UpdateRegion()
	{
		if (this.pathChanged)
		{
			// The native region is rebuilt from the path together with a NativeRegion made from
			// the path's bounding box.
			this.Region.d(this.path, new NativeRegion(PathConverter.d(this.path.jnu())));
			this.pathChanged = false;
		}
	}

	private void Union(GradientKind other, GradientKind.SearchMode mode)
	{
		// Every path-changing set operation ends here, which is what marks the native region as
		// stale.
		this.path = PathRegion.CombinePaths(this.path, other, mode);
		this.pathChanged = true;
	}

	private sealed class OperandPair
	{
		/// <summary>
		/// Stays null unless the operands were shifted, in which case ApplyOffset does nothing.
		/// </summary>
		private LayerState offset;

		private readonly GradientKind first;

		private readonly GradientKind second;

		public OperandPair(GradientKind first, GradientKind second)
		{
			if (first.d() && second.d())
			{
				// Rounding applies only when both operands' boxes exceed 100 in both c() and t();
				// copies are rounded so the caller's paths stay untouched.
				if (OperandPair.IsLarge(first) && OperandPair.IsLarge(second))
				{
					first = new GradientKind(first);
					second = new GradientKind(second);
					first.d(new PointValue.asq(OperandPair.RoundPoint));
					second.d(new PointValue.asq(OperandPair.RoundPoint));
				}

				BoundingBox firstBounds;
				firstBounds = first.jnu();
				BoundingBox secondBounds;
				secondBounds = second.jnu();

				float minLeft = Math.Min(firstBounds.coc, secondBounds.coc);
				float minTop = Math.Min(firstBounds.cod, secondBounds.cod);

				// Each axis is checked on its own: with lefts 150 and 300 and tops 40 and 60,
				// minLeft is 150 and minTop 40, so the operands move by (-150, 0) and the result
				// later moves by (150, 0). A minimum of exactly 100 gives no shift.
				float offsetX = minLeft > 100.0f ? minLeft : 0.0f;
				float offsetY = minTop > 100.0f ? minTop : 0.0f;

				if (offsetX > 0.0f || offsetY > 0.0f)
				{
					LayerState toOrigin;
					toOrigin = new LayerState();
					toOrigin.d(-offsetX, -offsetY);
					this.offset = new LayerState();
					this.offset.d(offsetX, offsetY);
					this.first = new GradientKind();
					// The shifted operands are written into new paths, leaving the inputs or their
					// rounded copies as they were.
					first.d(toOrigin, this.First());
					this.second = new GradientKind();
					second.d(toOrigin, this.Second());
					return;
				}
			}

			// With no shift, the operands are stored as given, or as their rounded copies if
			// rounding happened above.
			this.first = first;
			this.second = second;
		}

		public GradientKind First()
		{
			return this.first;
		}

		public GradientKind Second()
		{
			return this.second;
		}

		public void ApplyOffset(ref GradientKind result)
		{
			if (this.offset == null)
			{
				return;
			}

			GradientKind shifted = new GradientKind();
			result.d(this.offset, shifted);
			result = shifted;
		}

		private static bool IsLarge(GradientKind operand)
		{
			BoundingBox bounds;
			bounds = operand.jnu();
			return bounds.c() > 100.0f && bounds.t() > 100.0f;
		}

		private static PointValue RoundPoint(PointValue point)
		{
			// Both coordinates are rounded to five decimal places with midpoints away from zero,
			// then cast back to float.
			int digits = 5;
			PointValue rounded;
			rounded = new PointValue((float)System.Math.Round(point.gwe, digits, System.MidpointRounding.AwayFromZero), (float)System.Math.Round(point.gwf, digits, System.MidpointRounding.AwayFromZero));
			return rounded;
		}
	}
}
