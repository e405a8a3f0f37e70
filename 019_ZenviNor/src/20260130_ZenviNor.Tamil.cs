/*
 * Holds several small internal helpers that do not call one another: a degree-1 keyframe curve, a
 * crop-and-indices pair, a cloneable layout sequence, a TIFF data copier, a path-backed region,
 * margin and padding style readers, a format loader base and a visitor that gathers text.
 * RegionGeometry carries most of the logic. It keeps a path geometry next to the Region held by
 * its base class. Every edit changes the path and sets a dirty flag, and each query that reads
 * Region first pushes pending edits into it through UpdateRegion. Its boolean operations move both
 * operands toward the origin before combining them and move the result back afterwards.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Works only as a degree-1 sampler: coefficient and segment queries are refused, and CreateSampler
/// passes the keyframes to CurveSamplerSet together with a factory that wraps each produced sample
/// array in a new set with the same interpolator.
/// </summary>
internal readonly struct SampledCurveSet<T0> : ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0>, ICurveSegments<T0>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IInterpolator<T0> interpolator;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
	private readonly System.Collections.Generic.ICollection<KeyFrame<T0>> keyframes;

	/// <summary>
	/// Gets the maximum degree that the component currently supports.
	/// </summary>
	public int MaxDegree => 1;

	public SampledCurveSet(System.Collections.Generic.ICollection<KeyFrame<T0>> keyframes, IInterpolator<T0> converter)
	{
		this.keyframes = keyframes;
		interpolator = converter;
	}

	public System.Collections.Generic.IReadOnlyDictionary<float, T0> GetCoefficients()
	{
		// Both query methods throw unconditionally, with a message that fvhf builds from MaxDegree
		// (1), so callers have to avoid them on this type.
		throw new System.NotSupportedException(ZenviNor.FileFormats.GLB.Animations.CurveSampler.fvhf(MaxDegree));
	}

	public System.Collections.Generic.IReadOnlyDictionary<float, Triple3<T0>> GetSegments()
	{
		throw new System.NotSupportedException(ZenviNor.FileFormats.GLB.Animations.CurveSampler.fvhf(MaxDegree));
	}

	public ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0> CreateSampler()
	{
		// Build is handed over as a delegate, and the builder instance carries the interpolator,
		// so each set it creates interpolates the same way as this one.
		CurveSetBuilder builder = new CurveSetBuilder();
		builder.interpolator = interpolator;
		return CurveSamplerSet<T0>.bhjz<T0>(keyframes, builder.Build);
	}

	private sealed class CurveSetBuilder
	{
		public IInterpolator<T0> interpolator;

		internal ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0> Build(KeyFrame<T0>[] samples)
		{
			return new SampledCurveSet<T0>(samples, interpolator);
		}
	}

	private sealed class ValueEvaluator
	{
		public IInterpolator<T0> interpolator;

		internal T0 Evaluate(KeyFrame<T0> sample)
		{
			// Returns only the interpolated result for bnkj and drops the sample's bnki.
			return interpolator.Interpolate(sample.bnkj);
		}
	}

	private sealed class KeyframeMapper
	{
		public IInterpolator<T0> interpolator;

		internal KeyFrame<T0> Map(KeyFrame<T0> sample)
		{
			// Keeps bnki unchanged and replaces the value part with the interpolator's result for
			// bnkj.
			return new KeyFrame<T0>(sample.bnki, interpolator.Interpolate(sample.bnkj));
		}
	}

	[System.Serializable]
	private sealed class TimeSelector
	{
		public static readonly SampledCurveSet<T0>.TimeSelector Instance = new SampledCurveSet<T0>.TimeSelector();

		public static Converter2<KeyFrame<T0>, float> selectorCache;

		internal float SelectTime(KeyFrame<T0> a)
		{
			// Returns the bnki part of the keyframe unchanged.
			return a.bnki;
		}
	}
}

/// <summary>
/// Pairs a rectangle with an int array and returns both as stored, so the array is shared with
/// whoever passed it in and edits on either side are seen by both.
/// </summary>
internal sealed class ClipRegion5
{
	private readonly ZenviNor.Rectangle bounds;

	private readonly int[] indices;

	public ClipRegion5(ZenviNor.Rectangle crop, int[] array)
	{
		bounds = crop;
		indices = array;
	}

	public ZenviNor.Rectangle GetBounds()
	{
		return bounds;
	}

	public int[] GetIndices()
	{
		return indices;
	}
}

internal sealed class CloneableSequence : LayoutNode2, System.ICloneable
{
	private readonly FloatPoint padding;

	public CloneableSequence(FloatPoint metrics, Color4 tables, ElementBuilder context)
		: base(metrics.GetX(), tables, context)
	{
		padding = metrics;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override FloatPoint GetPadding()
	{
		return padding;
	}

	/// <summary>
	/// Creates a new object that is a copy of the current instance.
	/// </summary>
	/// <returns>A new object that is a copy of this instance.</returns>
	public object Clone()
	{
		// The copy is built from this instance's padding, border and style, and then each element
		// this sequence enumerates is passed, in order, to __nacdd304cc0797874be2f1408 on the new
		// sequence.
		CloneableSequence val = new CloneableSequence(GetPadding(), GetBorder(), style);
		foreach (PlacedElement command in this)
		{
			val.__nacdd304cc0797874be2f1408(command);
		}
		return val;
	}
}

internal static class TiffDataApplier
{
	/// <summary>
	/// Writes into sourceImage, taking each value from the argument or, when that argument is null,
	/// from image. The two type checks are independent, so an object that is both a decoder and a
	/// tag set receives both updates.
	/// </summary>
	internal static void ApplyTiffData(TiffTileDecoderBase sourceImage, TiffTileDecoderBase image, byte[] buffer, ZenviNor.FileFormats.Tiff.TiffDataType[] extraSamples)
	{
		if ((object)sourceImage is TiffImageDecoder decoder)
		{
			// If buffer is null and image is null or not a TiffImageDecoder, the null-conditional
			// yields null, and null is what SetPayload receives.
			byte[] bytes = buffer ?? (((object)image as TiffImageDecoder)?.GetPayload());
			decoder.SetPayload(bytes);
		}
		if ((object)sourceImage is TiffTagSet tagSet)
		{
			// Same fallback for tags: extraSamples first, then image's entries, otherwise null.
			ZenviNor.FileFormats.Tiff.TiffDataType[] extraSamples2 = extraSamples ?? (((object)image as TiffTagSet)?.GetEntries());
			tagSet.LoadTags(extraSamples2);
		}
	}
}

/// <summary>
/// Describes 2D-rectilinear area geometry.
/// There are two ways of defining 2D-rectilinear area:
/// 1) Set by axis-aligned bounding box;
/// 2) Set by geometry defined as a combination of the finite number of rectangular areas.
/// </summary>
internal sealed class RegionGeometry : GeometryRegion
{
	/// <summary>
	/// True after geometry has been edited without the change being pushed into Region.
	/// UpdateRegion clears it after pushing, and Invalidate clears it after reloading geometry from
	/// Region.
	/// </summary>
	private bool isDirty;

	/// <summary>
	/// The working shape that every boolean operation, move and transform edits. Constructors
	/// either fill this empty path or replace it.
	/// </summary>
	private PathGeometry2 geometry = new PathGeometry2();

	/// <summary>
	/// Initializes a new instance of <see cref="RegionGeometry" /> class.
	/// New instance of area will be default, that means it will represent a  whole 2D plane
	/// </summary>
	public RegionGeometry()
	{
		// A default instance is the MaxBounds rectangle, passed to blxq as left, top, right and
		// bottom.
		geometry.blxq(GeometryRegion.MaxBounds.GetX(), GeometryRegion.MaxBounds.GetY(), GeometryRegion.MaxBounds.GetRight(), GeometryRegion.MaxBounds.GetBottom());
	}

	/// <summary>
	/// Initializes a new instance of <see cref="RegionGeometry" /> class.
	/// </summary>
	/// <param name="rectangle">Area rectangle.</param>
	public RegionGeometry(FloatRect rectangle)
		: base(rectangle)
	{
		geometry.blxq(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetRight(), rectangle.GetBottom());
	}

	/// <summary>
	/// Initializes a new instance of <see cref="RegionGeometry" /> class.
	/// </summary>
	/// <param name="rectangle">Area rectangle.</param>
	public RegionGeometry(IntRectangle rectangle)
		: base(rectangle)
	{
		geometry.blxq(rectangle.GetX(), rectangle.GetY(), rectangle.GetRight(), rectangle.GetBottom());
	}

	/// <summary>
	/// Initializes a new instance of <see cref="RegionGeometry" /> class.
	/// </summary>
	/// <param name="geo">The geometry.</param>
	public RegionGeometry(PathBuilder5 geo)
		: base(geo)
	{
		geometry = new PathGeometry2(geo.GetPath());
	}

	/// <summary>
	/// Initializes a new instance of <see cref="RegionGeometry" /> class.
	/// </summary>
	/// <param name="boundingQuad">Serialized geometry data.</param>
	public RegionGeometry(ByteBuffer boundingQuad)
		: base(boundingQuad)
	{
		geometry = ShapeSerializer8.DeserializeExpression(boundingQuad);
	}

	internal RegionGeometry(Brush5 entity)
		: base(entity)
	{
		// Geometry is loaded from the given entity through bzqm instead of being built from a
		// rectangle.
		entity.bzqm(ref geometry);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override Brush5 GetRegion()
	{
		// Syncs first so that callers never see a Region that lags behind the geometry.
		UpdateRegion();
		return Region;
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override bool __n491795be1a5d34babf136db3(GeometryRegion other, RenderBridge transform)
	{
		// A region of another kind is compared through Regions, after syncing this one. Two
		// RegionGeometry instances compare their paths directly, which needs no sync because the
		// path always holds the latest edits.
		if (!(other is RegionGeometry otherGeometry))
		{
			UpdateRegion();
			return Region.Equals(other.GetRegion());
		}
		return geometry.Equals(otherGeometry.geometry);
	}

	public RegionGeometry Copy()
	{
		// The constructor runs first and loads geometry from a Brush5 built from Region. The
		// initializer then replaces that with a copy of this path and carries over the dirty flag,
		// so edits not yet pushed into Region are kept.
		return new RegionGeometry(new Brush5(Region))
		{
			geometry = new PathGeometry2(geometry),
			isDirty = isDirty
		};
	}

	/// <summary>
	/// Resets the area to the whole 2D plane.
	/// </summary>
	public override void Reset()
	{
		// Geometry becomes the MaxBounds rectangle, but the flag is not set here, so UpdateRegion
		// pushes only edits left pending from earlier; base.Reset then handles Region.
		geometry = new PathGeometry2();
		geometry.blxq(GeometryRegion.MaxBounds.GetX(), GeometryRegion.MaxBounds.GetY(), GeometryRegion.MaxBounds.GetRight(), GeometryRegion.MaxBounds.GetBottom());
		UpdateRegion();
		base.Reset();
	}

	/// <summary>
	/// Removes bounding rectangles from the area.
	/// </summary>
	public override void Refresh()
	{
		// Empties the path without setting the dirty flag and leaves Region to base.Refresh.
		geometry = new PathGeometry2();
		base.Refresh();
	}

	/// <summary>
	/// Each family of overloads sends its shape to the private Combine with one fixed rule: Union
	/// uses OpRight, Intersect OpLeft, Xor OpXOr, __nc6278686d89ddffe750bb3a2 OpUnion and Exclude
	/// OpIntersection.
	/// </summary>
	public override void Union(FloatRect rectangle)
	{
		PathGeometry2 geom = new PathGeometry2();
		geom.blxq(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetRight(), rectangle.GetBottom());
		this.Combine(geom, PathGeometry2.ClassifyRule.OpRight);
	}

	public override void Union(IntRectangle rectangle)
	{
		// Integer rectangles become FloatRect from left, top, width and height, the same argument
		// order GetBounds uses, and then go through the float overload.
		FloatRect rectangle2 = new FloatRect(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetWidth(), rectangle.GetHeight());
		Union(rectangle2);
	}

	public override void Union(PathBuilder5 region)
	{
		this.Combine(region.GetPath(), PathGeometry2.ClassifyRule.OpRight);
	}

	public override void Union(GeometryRegion region)
	{
		// Other region kinds go to the base operation after a sync, so it sees current data. A
		// RegionGeometry is wrapped as a PathBuilder5 and goes through the path overload.
		RegionGeometry otherGeometry = region as RegionGeometry;
		if (otherGeometry == null)
		{
			UpdateRegion();
			base.Union(region);
			return;
		}
		PathBuilder5 region2 = new PathBuilder5(otherGeometry.geometry);
		Union(region2);
	}

	public override void Intersect(FloatRect rectangle)
	{
		PathGeometry2 geom = new PathGeometry2();
		geom.blxq(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetRight(), rectangle.GetBottom());
		this.Combine(geom, PathGeometry2.ClassifyRule.OpLeft);
	}

	public override void Intersect(IntRectangle rectangle)
	{
		FloatRect rectangle2 = new FloatRect(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetWidth(), rectangle.GetHeight());
		Intersect(rectangle2);
	}

	public override void Intersect(PathBuilder5 region)
	{
		this.Combine(region.GetPath(), PathGeometry2.ClassifyRule.OpLeft);
	}

	public override void Intersect(GeometryRegion region)
	{
		RegionGeometry otherGeometry = region as RegionGeometry;
		if (otherGeometry == null)
		{
			UpdateRegion();
			base.Intersect(region);
			return;
		}
		PathBuilder5 region2 = new PathBuilder5(otherGeometry.geometry);
		Intersect(region2);
	}

	public override void Xor(FloatRect rectangle)
	{
		PathGeometry2 geom = new PathGeometry2();
		geom.blxq(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetRight(), rectangle.GetBottom());
		this.Combine(geom, PathGeometry2.ClassifyRule.OpXOr);
	}

	public override void Xor(IntRectangle rectangle)
	{
		FloatRect rectangle2 = new FloatRect(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetWidth(), rectangle.GetHeight());
		Xor(rectangle2);
	}

	public override void Xor(PathBuilder5 region)
	{
		this.Combine(region.GetPath(), PathGeometry2.ClassifyRule.OpXOr);
	}

	public override void Xor(GeometryRegion region)
	{
		RegionGeometry otherGeometry = region as RegionGeometry;
		if (otherGeometry == null)
		{
			UpdateRegion();
			base.Xor(region);
			return;
		}
		PathBuilder5 region2 = new PathBuilder5(otherGeometry.geometry);
		Xor(region2);
	}

	public override void __nc6278686d89ddffe750bb3a2(FloatRect rectangle)
	{
		PathGeometry2 geom = new PathGeometry2();
		geom.blxq(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetRight(), rectangle.GetBottom());
		this.Combine(geom, PathGeometry2.ClassifyRule.OpUnion);
	}

	public override void __nc6278686d89ddffe750bb3a2(IntRectangle rectangle)
	{
		FloatRect rectangle2 = new FloatRect(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetWidth(), rectangle.GetHeight());
		__nc6278686d89ddffe750bb3a2(rectangle2);
	}

	public override void __nc6278686d89ddffe750bb3a2(PathBuilder5 region)
	{
		this.Combine(region.GetPath(), PathGeometry2.ClassifyRule.OpUnion);
	}

	public override void __nc6278686d89ddffe750bb3a2(GeometryRegion region)
	{
		RegionGeometry otherGeometry = region as RegionGeometry;
		if (otherGeometry == null)
		{
			UpdateRegion();
			base.__nc6278686d89ddffe750bb3a2(region);
			return;
		}
		PathBuilder5 region2 = new PathBuilder5(otherGeometry.geometry);
		__nc6278686d89ddffe750bb3a2(region2);
	}

	public override void Exclude(FloatRect rectangle)
	{
		PathGeometry2 geom = new PathGeometry2();
		geom.blxq(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetRight(), rectangle.GetBottom());
		this.Combine(geom, PathGeometry2.ClassifyRule.OpIntersection);
	}

	public override void Exclude(IntRectangle rectangle)
	{
		FloatRect rectangle2 = new FloatRect(rectangle.GetLeft(), rectangle.GetTop(), rectangle.GetWidth(), rectangle.GetHeight());
		Exclude(rectangle2);
	}

	public override void Exclude(PathBuilder5 region)
	{
		this.Combine(region.GetPath(), PathGeometry2.ClassifyRule.OpIntersection);
	}

	public override void Exclude(GeometryRegion region)
	{
		RegionGeometry otherGeometry = region as RegionGeometry;
		if (otherGeometry == null)
		{
			UpdateRegion();
			base.Exclude(region);
			return;
		}
		PathBuilder5 region2 = new PathBuilder5(otherGeometry.geometry);
		Exclude(region2);
	}

	public override ByteBuffer ToPath()
	{
		UpdateRegion();
		return new ByteBuffer(ShapeSerializer8.SerializeBrush(Region));
	}

	public override void MoveTo(float dx, float dy)
	{
		// Builds a translation through cdmk, writes the moved path into a fresh object and marks
		// the region dirty for the next sync.
		AffineMatrix3 system = new AffineMatrix3();
		system.cdmk(dx, dy);
		PathGeometry2 dest = new PathGeometry2();
		geometry.blxv(system, dest);
		geometry = dest;
		isDirty = true;
	}

	public override void MoveTo(int dx, int dy)
	{
		AffineMatrix3 system = new AffineMatrix3();
		system.cdmk(dx, dy);
		PathGeometry2 dest = new PathGeometry2();
		geometry.blxv(system, dest);
		geometry = dest;
		isDirty = true;
	}

	public override void ApplyTransform(AffineMatrix8 transform)
	{
		if (transform == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923559253));
		}
		// An identity transform or an unbounded region returns early, and the dirty flag stays as
		// it was.
		if (transform.IsIdentity() || IsUnbounded())
		{
			return;
		}
		PathGeometry2 geo = new PathGeometry2();
		geometry.blxv(transform.GetMatrix(), geo);
		geometry = geo;
		isDirty = true;
	}

	public override FloatRect GetBounds(RenderBridge transform)
	{
		// Bounds come straight from the path, with dgmo as the left edge, so no sync is needed.
		FloatRect2 bounds = geometry.blxo();
		return new FloatRect(bounds.dgmo, bounds.Top, bounds.Width(), bounds.Height());
	}

	public override FloatRect[] GetRectangles(AffineMatrix8 transform)
	{
		// These queries read Region through the base class, so pending edits are pushed first.
		UpdateRegion();
		return base.GetRectangles(transform);
	}

	public override bool __n3dae910f791eadc813bbcbd1(IntPoint point, RenderBridge transform)
	{
		UpdateRegion();
		return base.Contains(point, transform);
	}

	public override bool __n3dae910f791eadc813bbcbd1(IntRectangle rectangle, RenderBridge transform)
	{
		UpdateRegion();
		return base.Contains(rectangle, transform);
	}

	/// <summary>
	/// Gets the internal geometry.
	/// </summary>
	/// <returns>Internal geometry</returns>
	internal override PathGeometry2 ToRegionData()
	{
		return geometry;
	}

	/// <summary>
	/// Reloads geometry from the region and clears the dirty flag.
	/// </summary>
	internal override void Invalidate()
	{
		// Runs in the opposite direction to UpdateRegion: the path is rebuilt from Region, and
		// Region is treated as current.
		PathGeometry2 geo = new PathGeometry2();
		Region.bzqm(ref geo);
		geometry = geo;
		isDirty = false;
	}

	/// <summary>
	/// Splits two boxed regions to common coordinates space according to chosen boolean operation, returns result of boole operation.
	/// </summary>
	/// <param name="left">Left boxed region.</param>
	/// <param name="right">Right boxed region.</param>
	/// <param name="logicOperation">Logic operation for two boxed regions.</param>
	/// <returns>Combined geometry.</returns>
	internal static PathGeometry2 Combine(PathGeometry2 left, PathGeometry2 right, PathGeometry2.ClassifyRule logicOperation)
	{
		// ClipPair may shift both inputs toward the origin. The shift is undone only when blxd
		// reports success; otherwise dest is returned as blxd left it.
		ClipPair pair = new ClipPair(left, right);
		PathGeometry2 dest = new PathGeometry2();
		if (PathGeometry2.blxd(pair.GetFirst(), pair.GetSecond(), logicOperation, ref dest))
		{
			pair.ApplyOffset(ref dest);
		}
		return dest;
	}

	protected override bool IsEmpty()
	{
		UpdateRegion();
		return GeometryRegion.IsMaxRegion(Region);
	}

	private void UpdateRegion()
	{
		if (isDirty)
		{
			// Pushes the path into Region together with a Brush5 built from ExtractPayload of the
			// path's bounds. This is the only place where the dirty flag is consumed.
			Region.bzqn(geometry, new Brush5(ShapeSerializer8.ExtractPayload(geometry.blxo())));
			isDirty = false;
		}
	}

	private void Combine(PathGeometry2 geom, PathGeometry2.ClassifyRule logicOperation)
	{
		// The combined result replaces the working path, and the flag defers the Region update
		// until something reads it.
		geometry = Combine(geometry, geom, logicOperation);
		isDirty = true;
	}

	/// <summary>
	/// Normalizes coordinates of splited geometries.
	/// </summary>
	private sealed class ClipPair
	{
		/// <summary>
		/// Stays null unless a shift was applied, which is how ApplyOffset knows whether to move
		/// the result back.
		/// </summary>
		private AffineMatrix3 offset;

		private readonly PathGeometry2 first;

		private readonly PathGeometry2 second;

		/// <summary>
		/// Splits geo objects into common space.
		/// Shifts both geometries by their common minimum coordinates when those exceed 100.
		/// </summary>
		/// <param name="left">First geometry.</param>
		/// <param name="right">Second geometry.</param>
		public ClipPair(PathGeometry2 left, PathGeometry2 right)
		{
			// Normalizing happens only when blwn holds for both paths. Rounding to 5 decimals,
			// with midpoints away from zero, happens only when both paths are large, and it works
			// on copies so the callers' paths are left untouched.
			if (left.blwn() && right.blwn())
			{
				if (IsLarge(left) && IsLarge(right))
				{
					left = new PathGeometry2(left);
					right = new PathGeometry2(right);
					left.blwy(RoundPoint);
					right.blwy(RoundPoint);
				}
				FloatRect2 bounds = left.blxo();
				FloatRect2 bounds2 = right.blxo();
				float num = System.Math.Min(bounds.dgmo, bounds2.dgmo);
				float val = System.Math.Min(bounds.Top, bounds2.Top);
				// Each axis shifts only if its smaller minimum is above 100. For example, dgmo
				// values 250 and 300 with tops 40 and 80 give a shift of (-250, 0) and an offset
				// of (250, 0).
				float num2 = ((num > 100f) ? num : 0f);
				float num3 = ((val > 100f) ? val : 0f);
				if (num2 > 0f || num3 > 0f)
				{
					AffineMatrix3 system = new AffineMatrix3();
					system.cdmk(0f - num2, 0f - num3);
					offset = new AffineMatrix3();
					offset.cdmk(num2, num3);
					first = new PathGeometry2();
					// first is assigned before GetFirst is passed as blxv's destination; with the
					// two lines swapped, a null target would be passed.
					left.blxv(system, GetFirst());
					second = new PathGeometry2();
					right.blxv(system, GetSecond());
					return;
				}
			}
			// Reached when blwn fails or no shift is needed. The stored paths may still be the
			// rounded copies.
			first = left;
			second = right;
		}

		/// <summary>
		/// Gets first geometry.
		/// </summary>
		/// <returns>Splitted geometry.</returns>
		public PathGeometry2 GetFirst()
		{
			return first;
		}

		/// <summary>
		/// Gets second geometry.
		/// </summary>
		/// <returns>Splitted geometry.</returns>
		public PathGeometry2 GetSecond()
		{
			return second;
		}

		/// <summary>
		/// Moves resulted geometry to original position by applying the same offsets.
		/// </summary>
		/// <param name="geo">Resulted geometry.</param>
		public void ApplyOffset(ref PathGeometry2 geo)
		{
			if (offset != null)
			{
				PathGeometry2 geo2 = new PathGeometry2();
				geo.blxv(offset, geo2);
				geo = geo2;
			}
		}

		private static bool IsLarge(PathGeometry2 geo)
		{
			FloatRect2 bounds = geo.blxo();
			// Both width and height must be strictly above 100, so a shape exactly 100 wide is not
			// large.
			return bounds.Width() > 100f && bounds.Height() > 100f;
		}

		private static Vector22 RoundPoint(Vector22 point)
		{
			int num = 5;
			return new Vector22((float)System.Math.Round(point.cdkt, num, System.MidpointRounding.AwayFromZero), (float)System.Math.Round(point.cdku, num, System.MidpointRounding.AwayFromZero));
		}
	}
}

internal sealed partial class MarginProperties : StyleBase
{
	internal static MarginProperties Create(ComponentRegistry box)
	{
		return new MarginProperties(box);
	}

	public HandleHolder GetMarginTop()
	{
		// Each margin getter wraps the dpqs value for one side in HandleHolder.Create, whereas the
		// padding getters below return dpqv's result directly.
		return HandleHolder.Create(dpqs(CssProperty.MarginTop));
	}

	public HandleHolder GetMarginRight()
	{
		return HandleHolder.Create(dpqs(CssProperty.MarginRight));
	}

	public HandleHolder GetMarginBottom()
	{
		return HandleHolder.Create(dpqs(CssProperty.MarginBottom));
	}

	public HandleHolder GetMarginLeft()
	{
		return HandleHolder.Create(dpqs(CssProperty.MarginLeft));
	}
}

internal sealed partial class PaddingProperties : StyleBase
{
	internal static PaddingProperties Create(CssStyle box)
	{
		return new PaddingProperties(box);
	}

	public WeightedOwner GetPaddingTop()
	{
		return dpqv(CssProperty.PaddingTop);
	}

	public WeightedOwner GetPaddingRight()
	{
		return dpqv(CssProperty.PaddingRight);
	}

	public WeightedOwner GetPaddingBottom()
	{
		return dpqv(CssProperty.PaddingBottom);
	}

	public WeightedOwner GetPaddingLeft()
	{
		return dpqv(CssProperty.PaddingLeft);
	}
}

internal abstract class FormatLoaderBase : IFormatDetector, ISegmentProvider
{
	[System.Runtime.CompilerServices.SpecialName]
	public abstract ProductEdition[] GetSegments();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract List<ZenviNor.FileFormat> GetFormats();

	public abstract IImageLoader2 GetProbe();

	public bool TryDetect(ZenviNor.StreamContainer streamContainer, ZenviNor.LoadOptions loadOptions)
	{
		// Detection asks the probe returned by GetProbe at the time of the call and returns its
		// CanLoad answer.
		return GetProbe().CanLoad(streamContainer, loadOptions);
	}

	/// <summary>
	/// Determines the supported file format of the specified file
	/// </summary>
	/// <param name="stream">The file stream</param>
	/// <returns>The first supported file format; if there is none, returns FileFormat.Undefined.</returns>
	public virtual ZenviNor.FileFormat DetectFormat(Stream stream)
	{
		// The result comes from GetFormats alone: its first entry, or Undefined when the list is
		// empty.
		if (GetFormats().Count <= 0)
		{
			return ZenviNor.FileFormat.Undefined;
		}
		return GetFormats()[0];
	}
}

internal sealed class UniqueTextCollector : ElementVisitor
{
	/// <summary>
	/// The caller owns this list. Cleaned texts are appended in the order they are first seen.
	/// </summary>
	private List<string> texts;

	internal UniqueTextCollector(List<string> textComponent)
	{
		texts = textComponent;
	}

	internal override void DrawElement(ZenviNor.FileFormats.CF2.CF2Text cf2Text)
	{
		if (cf2Text != null)
		{
			// Markers are removed, envc is applied and trailing null characters are trimmed before
			// the duplicate check, so texts that differ only in those parts are stored once. The
			// check uses List.Contains, a linear scan with case-sensitive string equality.
			string value = cf2Text.Containt;
			value = TextHelpers2.RemoveMarkers(value);
			value = TextHelpers2.envc(value);
			value = value.TrimEnd('\0');
			if (!string.IsNullOrEmpty(value) && !texts.Contains(value))
			{
				texts.Add(value);
			}
		}
	}
}
