/*
 * Finds chart-like rectangular regions on a page from its ruling lines and returns them as label
 * groups. CollectLines stores the page and turns images, thin shapes and text runs into a
 * horizontal (X) and a vertical (Y) segment list. It then gathers rectangle candidates from
 * several detectors, deduplicates them, and drops candidates that are covered by graphics or lie
 * mostly off the page. DetectCandidates refines the candidates, scores each with the model built
 * in the constructor and keeps scores of at least 0.5. FindFonts wraps the survivors in LabelGroup
 * objects that IsValidGroup accepts. The page and segment lists are instance state, so scoring
 * works only after CollectLines has run for the same page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class ChartLayoutBuilder2 : IFontSearch
{
	/// <summary>
	/// Built once in the constructor; ScoreCandidate runs it in inference mode on features
	/// extracted for a candidate.
	/// </summary>
	private readonly ModelBuilder model;
	/// <summary>
	/// Copies of the axis lists made at the end of PrepareLines without short segments (horizontal
	/// under 10, vertical under 3). Most detectors read these, while ContourMatcher gets the
	/// unfiltered lists.
	/// </summary>
	private EdgeItemList filteredXLines;
	private EdgeItemList filteredYLines;
	/// <summary>
	/// Page of the last CollectLines call; PrepareLines, AddTopLine, RemoveCoveredCandidates and
	/// ScoreCandidate all read it.
	/// </summary>
	private PageLayout2 page;
	/// <summary>
	/// Horizontal segments go here and vertical ones into yAxisLines, because AddLine is always
	/// called with the X list first. RefineCandidates later appends extra vertical lines to
	/// yAxisLines.
	/// </summary>
	private EdgeItemList xAxisLines;
	private EdgeItemList yAxisLines;
	/// <summary>
	/// The layer stack is fixed here, and the configuration text from StringTable2 is passed to
	/// VisitLayers only after the layers exist.
	/// </summary>
	internal ChartLayoutBuilder2()
	{
		this.model = new ModelBuilder();
		this.model.AddDropout(15).AddReluActivation().AddDropout(2);
		ConfigSource config = new ConfigSource(StringTable2.Lookup(-2077000975));
		this.model.VisitLayers(config);
	}
	internal EdgeItemList GetXAxisLines()
	{
		return this.xAxisLines;
	}
	private void SetXAxisLines(EdgeItemList d)
	{
		this.xAxisLines = d;
	}
	internal EdgeItemList GetYAxisLines()
	{
		return this.yAxisLines;
	}
	private void SetYAxisLines(EdgeItemList d)
	{
		this.yAxisLines = d;
	}
	/// <summary>
	/// Each candidate's edge items are filtered through EntryHolder.Accepts, which reaches the
	/// candidate through the holder's Line field. The resulting group, built with line-box settings
	/// 5, 5 and 3, is kept only if IsValidGroup accepts it. No candidates give an empty result.
	/// </summary>
	public IReadOnlyCollection<LabelGroup> FindFonts(PageLayout2 d)
	{
		CellBoxList @do = this.DetectCandidates(d);
		List<LabelGroup> x = new List<LabelGroup>();
		foreach (ShapeBorderLayout candidate in @do)
		{
			EntryHolder e = new EntryHolder();
			e.Line = candidate;
			LineBoxBuilder builder = new LineBoxBuilder(e.Line.GetBounds(), 5f, 5f, 3f);
			LabelGroup y = new LabelGroup(e.Line.GetBounds(), e.Line.GetEdgeItems().Where(e.Accepts), builder);
			if (IsValidGroup(y, d))
			{
				x.Add(y);
			}
		}
		return x;
	}
	internal CellBoxList CollectLines(PageLayout2 d, bool e)
	{
		// page must be set before PrepareLines, which reads its width and height.
		this.page = d;
		this.PrepareLines();
		ConnectorRouter2 x = new ConnectorRouter2(this.filteredXLines, this.filteredYLines, this.page);
		CellBoxList y = x.CollectBridges(50f, 2000f, 3f);
		// The first dedupe covers bridge candidates alone; ac then records their count, and
		// DeduplicateFrom receives it as the boundary between these and the later detectors'
		// candidates.
		y.Deduplicate(3f, true, true);
		CellBoxList z;
		ContourMatcher aa;
		TableRowDetector ab;
		int ac = y.Count;
		RunFinder ad = new RunFinder(this.filteredXLines, this.filteredYLines, this.page);
		z = ad.FindRunCandidates(50f, 2000f, 3f);
		y.AddRange(z);
		// ContourMatcher uses the unfiltered axis lists and is run once for each value of its
		// flag.
		aa = new ContourMatcher(this.GetXAxisLines(), this.GetYAxisLines(), this.page);
		z = aa.FindMatches(true, 50f, 2000f, 3f);
		y.AddRange(z);
		z = aa.FindMatches(false, 50f, 2000f, 3f);
		y.AddRange(z);
		ab = new TableRowDetector(this.filteredXLines, this.filteredYLines, this.page);
		z = ab.FindRowGroups(50f, 2000f, 3f);
		y.AddRange(z);
		GridCellFinder ae = new GridCellFinder(this.filteredXLines, this.filteredYLines, this.page);
		z = ae.FindCellBoxes(6f, 50f, 2000f, 3f);
		y.AddRange(z);
		// Optional second grid pass with -3 instead of 6 as the first argument; DetectCandidates
		// passes false, so it skips this pass.
		if (e)
		{
			z = ae.FindCellBoxes(-3f, 50f, 2000f, 3f);
			y.AddRange(z);
		}
		y.Deduplicate(3f, true, false);
		y.DeduplicateFrom(ac);
		// Removal runs after deduplication: candidates covered by graphics go first, then any
		// whose overlap ratio with the page bounds is below 0.6.
		this.RemoveCoveredCandidates(y);
		this.RemoveOutsideCandidates(y, d.GetPageBounds());
		return y;
	}
	/// <summary>
	/// True for a fully transparent color or for pure white RGB at any alpha; for example, (255,
	/// 255, 255, 255) is true and (255, 254, 255, 255) is false.
	/// </summary>
	private static bool IsTransparentOrWhite(Color d)
	{
		return d.A == 0 || d.R == 255 && d.G == 255 && d.B == 255;
	}
	/// <summary>
	/// Only a zero-length d can match; the holder hands d to SegmentHolder.Matches, which Any tests
	/// against the elements of e until one succeeds.
	/// </summary>
	private static bool HasMatchingSegment(Segment3 d, IEnumerable<Segment3> e)
	{
		SegmentHolder x = new SegmentHolder();
		x.Segment = d;
		return x.Segment.GetLength() == 0f && e.Any(x.Matches);
	}
	/// <summary>
	/// Two-value softmax returning the weight of the second value, e^e / (e^d + e^e). With d = 0
	/// and e = 0 it gives 0.5; with d = 0 and e = ln 3 it gives 3 / 4 = 0.75.
	/// </summary>
	private static double Softmax(double d, double e)
	{
		d = Math.Pow(2.7182818284590451, d);
		e = Math.Pow(2.7182818284590451, e);
		double x = d + e;
		return e / x;
	}
	/// <summary>
	/// Endpoints are ordered so the segment runs from the smaller to the larger coordinate. The
	/// vertical test reuses the horizontal test with X and Y swapped. A pair that fails both tests
	/// adds nothing, so slanted edges never become segments.
	/// </summary>
	private static void AddLine(PointF d, PointF e, float x, Color y, EdgeItemList @do, EdgeItemList em, ShapeItem id)
	{
		if (GeometryHelpers.IsHorizontalPair(d, e))
		{
			if (e.X < d.X)
			{
				@do.Add(Segment3.Create(d.Y, e.X, d.X, x, AxisKind3.Horizontal, y, id));
				return;
			}
			@do.Add(Segment3.Create(e.Y, d.X, e.X, x, AxisKind3.Horizontal, y, id));
			return;
		}
		if (GeometryHelpers.IsHorizontalPair(new PointF(e.Y, e.X), new PointF(d.Y, d.X)))
		{
			if (e.Y < d.Y)
			{
				em.Add(Segment3.Create(d.X, e.Y, d.Y, x, AxisKind3.Vertical, y, id));
				return;
			}
			em.Add(Segment3.Create(d.X, d.Y, e.Y, x, AxisKind3.Vertical, y, id));
		}
	}
	/// <summary>
	/// A group needs at least one interval, and every interval must pass MatchesInterval. If no
	/// interval is rejected and the bounds reach 75% of the page in both directions (for example,
	/// 600×450 on an 800×600 page), every interval must also lie inside the chart; otherwise the
	/// group is accepted.
	/// </summary>
	private static bool IsValidGroup(LabelGroup d, PageLayout2 e)
	{
		ContextHolder x = new ContextHolder();
		x.Chart = e;
		if (d.GetIntervals().Any() && d.GetIntervals().All(DelegateCache.AllCbpPredicate ?? (DelegateCache.AllCbpPredicate = DelegateCache.Instance.MatchesInterval)))
		{
			if (!d.GetIntervals().Any(DelegateCache.AnyCbpPredicate ?? (DelegateCache.AnyCbpPredicate = DelegateCache.Instance.RejectsInterval)) && d.GetBounds().Width >= x.Chart.GetWidth() * 0.75f && d.GetBounds().Height >= x.Chart.GetHeight() * 0.75f)
			{
				return d.GetIntervals().All(x.IsInsideChart);
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Refinement comes before scoring because it can replace candidates and add vertical lines
	/// that the feature extractor reads. Removal walks backwards so each index still matches its
	/// entry in the score array.
	/// </summary>
	private CellBoxList DetectCandidates(PageLayout2 d)
	{
		CellBoxList e = this.CollectLines(d, false);
		if (!e.Any())
		{
			return e;
		}
		this.RefineCandidates(e, d);
		float[] x = e.Select(new Func<ShapeBorderLayout, float>(this.ScoreCandidate)).ToArray();
		for (int y = e.Count - 1; y >= 0; y--)
		{
			if (x[y] < 0.5f)
			{
				e.RemoveAt(y);
			}
		}
		return e;
	}
	/// <summary>
	/// One builder is reused, so Initialize must run before each TryGetExtraLines. A candidate is
	/// replaced in place only when extra lines are reported, and those lines join the shared
	/// vertical list.
	/// </summary>
	private void RefineCandidates(CellBoxList d, PageLayout2 e)
	{
		PlotLayoutBuilder x = new PlotLayoutBuilder();
		for (int y = 0; y < d.Count; y++)
		{
			x.Initialize(d[y], e);
			Segment3[] @do;
			if (x.TryGetExtraLines(out @do))
			{
				ShapeBorderLayout em = x.Build();
				d[y] = em;
				this.GetYAxisLines().AddRange(@do);
			}
		}
	}
	/// <summary>
	/// A stored tolerance of at least 0.7 returns 1 without running the model. NaN or lower values
	/// go to feature extraction with tolerance 3, and the model's two outputs become the softmax
	/// weight of the second output.
	/// </summary>
	private float ScoreCandidate(ShapeBorderLayout d)
	{
		if (!float.IsNaN(d.GetTolerance()) && d.GetTolerance() >= 0.7f)
		{
			return 1f;
		}
		Tensor<float> e = new PageFeatureExtractor().ExtractFeatures(d, this.GetXAxisLines(), this.GetYAxisLines(), this.page, 3f);
		Tensor<float> x = this.model.Forward(e, Context4.Inference);
		return (float)Softmax((double)x[0], (double)x[1]);
	}
	/// <summary>
	/// Order matters: extraction, a length cap at 1.5 times the page size (900 for a 600-wide
	/// page), a collinear merge with tolerance 1.6, the synthetic top line, and only then the
	/// filtered copies, so they can include the top line.
	/// </summary>
	private void PrepareLines()
	{
		this.ExtractLines(this.page);
		float d = this.page.GetWidth() * 1.5f;
		float e = this.page.GetHeight() * 1.5f;
		this.SetXAxisLines(this.GetXAxisLines().FilterByLength(0f, d));
		this.SetYAxisLines(this.GetYAxisLines().FilterByLength(0f, e));
		this.GetXAxisLines().MergeCollinear(1.6f);
		this.GetYAxisLines().MergeCollinear(1.6f);
		this.AddTopLine();
		this.filteredXLines = this.GetXAxisLines().FilterByLength(10f, d);
		this.filteredYLines = this.GetYAxisLines().FilterByLength(3f, e);
	}
	/// <summary>
	/// Colors lose their alpha. A missing solid fill defaults to white, a missing stroke color to
	/// the fill color, and a missing stroke to width 0. An image passes if either side reaches the
	/// minimum size. Text-run bounds feed only the horizontal list.
	/// </summary>
	private void ExtractLines(PageLayout2 d)
	{
		this.SetXAxisLines(new EdgeItemList());
		this.SetYAxisLines(new EdgeItemList());
		SizeF minSize = this.GetMinimumImageSize(d);
		foreach (ShapeItem e in d.GetImages())
		{
			RectangleF @if = e.GetBounds();
			if (@if.Width >= minSize.Width || @if.Height >= minSize.Height)
			{
				SolidFill x = e.GetDrawing().GetFill() as SolidFill;
				Color y = x != null ? Color.FromArgb(x.GetColor().GetRed(), x.GetColor().GetGreen(), x.GetColor().GetBlue()) : Color.White;
				SolidFill @is = e.GetDrawing().GetStroke()?.GetFill() as SolidFill;
				float z = e.GetDrawing().GetStroke()?.GetWidth() ?? 0f;
				Color id = @is != null ? Color.FromArgb(@is.GetColor().GetRed(), @is.GetColor().GetGreen(), @is.GetColor().GetBlue()) : y;
				this.AddImageLines(e, z, id, x, y);
			}
		}
		foreach (Shape2 @in in d.GetShapes())
		{
			this.AddShapeLine(@in);
		}
		foreach (Item2 @on in d.GetTextRuns())
		{
			GridCalculatorBase.AddTextLines(this.GetXAxisLines(), d.GetPageBounds(), @on.GetBounds());
		}
	}
	/// <summary>
	/// More images raise the cutoff: under 10000 images the minimum size is 0.1, under 70000 it is
	/// 1, otherwise 2; for example, 50000 images use 1×1.
	/// </summary>
	private SizeF GetMinimumImageSize(PageLayout2 d)
	{
		int e = d.GetImages().Count;
		if (e < 10000)
		{
			return new SizeF(0.1f, 0.1f);
		}
		return e < 70000 ? new SizeF(1f, 1f) : new SizeF(2f, 2f);
	}
	/// <summary>
	/// Needs at least 3 vertical and 2 horizontal lines. Vertical lines at x 50, 300 and 550
	/// starting at y 100, 120 and 100, with the first horizontal line at y 140 (above 103), insert
	/// a zero-width line at y 100 from 50 to 550. The starting values clamp the results to the page
	/// size.
	/// </summary>
	private void AddTopLine()
	{
		if (this.GetYAxisLines().Count < 3 || this.GetXAxisLines().Count < 2)
		{
			return;
		}
		float d = this.page.GetWidth();
		float e = 0f;
		float x = this.page.GetHeight();
		for (int y = 0; y < this.GetYAxisLines().Count; y++)
		{
			Segment3 z = this.GetYAxisLines()[y];
			d = d > z.GetPosition() ? z.GetPosition() : d;
			e = e < z.GetPosition() ? z.GetPosition() : e;
			x = x > z.GetStart() ? z.GetStart() : x;
		}
		if (this.GetXAxisLines()[0].GetPosition() > x + 3f)
		{
			Segment3 aa = Segment3.CreateHorizontal(d, e, x, 0f);
			this.GetXAxisLines().Insert(0, aa);
		}
	}
	/// <summary>
	/// True when one side is below e and the other side is more than x times as long. With e = 3
	/// and x = 50, a 200×2 shape qualifies (2 &lt; 3 and 100 &lt; 200), but a 90×2 shape does not.
	/// </summary>
	private bool IsThinLine(SizeF d, float e, float x)
	{
		return d.Height < e && d.Height * x < d.Width || d.Width < e && d.Width * x < d.Height;
	}
	private void AddShapeLine(Shape2 d)
	{
		// Only shapes with a rotation of at most 1e-10 in absolute value count; they enter as
		// black lines with no source item.
		if (Math.Abs(d.GetRotation()) <= 1e-010f && this.IsThinLine(d.GetSize(), 3f, 50f))
		{
			this.AddRectangleLine(new RectangleF(d.GetLocation(), d.GetSize()), Color.Black, null);
		}
	}
	/// <summary>
	/// RectangleF is a value type, so inflating e by 3 on each side leaves the caller's rectangle
	/// unchanged. Fewer than two points return false.
	/// </summary>
	private bool AllPointsInside(List<PointF> d, RectangleF e)
	{
		if (d.Count < 2)
		{
			return false;
		}
		int x = 0;
		e.Inflate(3f, 3f);
		foreach (PointF y in d)
		{
			if (e.Contains(y))
			{
				x++;
			}
		}
		return x == d.Count;
	}
	/// <summary>
	/// A rectangle at most 5 thick collapses to its center line along the longer side, with the
	/// short side as thickness: 100×4 at (10, 20) becomes a horizontal line at y 22 from x 10 to
	/// 110, 4 thick. Thicker rectangles add nothing and return false, which lets AddImageLines fall
	/// back to per-edge lines.
	/// </summary>
	private bool AddRectangleLine(RectangleF d, Color e, ShapeItem x)
	{
		if (d.Width <= 5f || d.Height <= 5f)
		{
			if (d.Width > d.Height)
			{
				PointF y = new PointF(d.Left, d.Top + d.Height / 2f);
				PointF z = new PointF(d.Right, d.Top + d.Height / 2f);
				AddLine(y, z, d.Height, e, this.GetXAxisLines(), this.GetYAxisLines(), x);
			}
			else
			{
				PointF aa = new PointF(d.Left + d.Width / 2f, d.Top);
				PointF ab = new PointF(d.Left + d.Width / 2f, d.Bottom);
				AddLine(aa, ab, d.Width, e, this.GetXAxisLines(), this.GetYAxisLines(), x);
			}
			return true;
		}
		return false;
	}
	private void AddImageLines(ShapeItem d, float e, Color x, SolidFill y, Color blr)
	{
		for (int by = 0; by < d.GetDrawing().GetPath().GetCount(); by++)
		{
			PathFigure bl = d.GetDrawing().GetPath().GetFigures()[by];
			List<PointF> dm = GeometryHelpers.CollectDistinctPoints(bl);
			if (dm.Count >= 2)
			{
				// A figure reaching more than 3 beyond the item's bounds is not traced. If the
				// item is stroked and larger than 5 on some side, its bounds are tried as a single
				// thin line instead.
				if (!(this.AllPointsInside(dm, d.GetBounds())))
				{
					if (e > 0f && (d.GetBounds().Height > 5f || d.GetBounds().Width > 5f))
					{
						this.AddRectangleLine(d.GetBounds(), x, d);
					}
					continue;
				}
				// An unstroked, solid-filled figure is first tried as one thin bar built from its
				// padded point bounds; if that adds a line, the edges are skipped.
				if ((d.GetDrawing().GetStroke() == null && y != null))
				{
					RectangleF tl = GeometryHelpers.GetBoundsWithPadding(dm.ToArray(), e);
					if (!tl.IsEmpty && this.AddRectangleLine(tl, blr, d))
					{
						continue;
					}
				}
				for (int op = 1; op < dm.Count; op++)
				{
					AddLine(dm[op - 1], dm[op], e, x, this.GetXAxisLines(), this.GetYAxisLines(), d);
				}
				// A closed figure also gets the edge from its last point back to the first.
				if (bl.IsClosed())
				{
					AddLine(dm[0], dm[dm.Count - 1], e, x, this.GetXAxisLines(), this.GetYAxisLines(), d);
				}
			}
		}
	}
	/// <summary>
	/// Obstacles are the images accepted by MatchesImage plus the bounds of every shape; Union
	/// drops duplicate rectangles.
	/// </summary>
	private void RemoveCoveredCandidates(CellBoxList d)
	{
		RectangleF[] e = this.page.GetImages().Where(DelegateCache.VisibleRectPredicate ?? (DelegateCache.VisibleRectPredicate = DelegateCache.Instance.MatchesImage)).Select(DelegateCache.VisibleRectSelector ?? (DelegateCache.VisibleRectSelector = DelegateCache.Instance.GetImageBounds)).Union(this.page.GetShapes().Select(DelegateCache.BaselineRectSelector ?? (DelegateCache.BaselineRectSelector = DelegateCache.Instance.GetShapeBounds))).ToArray();
		for (int f = d.Count - 1; f >= 0; f--)
		{
			if (this.IsCoveredByImages(d[f], e))
			{
				d.RemoveAt(f);
			}
		}
	}
	private void RemoveOutsideCandidates(CellBoxList d, RectangleF e)
	{
		for (int f = d.Count - 1; f >= 0; f--)
		{
			if (RectangleExtensions.GetOverlapRatio(e, d[f].GetBounds()) < 0.6f)
			{
				d.RemoveAt(f);
			}
		}
	}
	/// <summary>
	/// The combined obstacle rectangle is used only when its area over the summed obstacle areas
	/// exceeds 0.75 (for example, 90 over 100). A true result needs every edge item to pass
	/// MatchesSegment, no mostly-overlap with that combined rectangle, and IsClear to hold for
	/// every obstacle.
	/// </summary>
	private bool IsCoveredByImages(ShapeBorderLayout d, RectangleF[] e)
	{
		ItemHolder holder = new ItemHolder();
		holder.Candidate = d;
		RectangleF f = RectangleF.Empty;
		if (e.Length != 0)
		{
			float g = e.Sum(DelegateCache.RectAreaSelector ?? (DelegateCache.RectAreaSelector = DelegateCache.Instance.GetArea));
			RectangleF h = RectangleExtensions.UnionAll(e, DelegateCache.UnionRectSelector ?? (DelegateCache.UnionRectSelector = DelegateCache.Instance.SelectBounds));
			f = GeometryHelpers.GetArea(h) / g > 0.75f ? h : RectangleF.Empty;
		}
		if (holder.Candidate.GetEdgeItems().TrueForAll(DelegateCache.SegmentPredicate ?? (DelegateCache.SegmentPredicate = DelegateCache.Instance.MatchesSegment)))
		{
			if (f.IsEmpty || !(GeometryHelpers.OverlapsWithOptions(f, holder.Candidate.GetBounds(), Opacity.GetMostly(), true)))
			{
				return e.All(holder.IsClear);
			}
		}
		return false;
	}
	[Serializable]
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Each delegate is created from Instance on first use through the ?? assignments in the
		/// methods above, then shared by all builders.
		/// </summary>
		public static Func<FloatInterval, bool> AllCbpPredicate;
		public static Func<FloatInterval, bool> AnyCbpPredicate;
		public static Func<ShapeItem, bool> VisibleRectPredicate;
		public static Func<ShapeItem, RectangleF> VisibleRectSelector;
		public static Func<Shape2, RectangleF> BaselineRectSelector;
		public static Func<RectangleF, float> RectAreaSelector;
		public static Func<RectangleF, RectangleF> UnionRectSelector;
		public static Predicate<Segment3> SegmentPredicate;
		public static readonly DelegateCache Instance = new DelegateCache();
	}

	private sealed partial class ItemHolder
	{
		/// <summary>
		/// Lets IsClear, passed as a delegate once per obstacle, see the candidate being tested.
		/// </summary>
		public ShapeBorderLayout Candidate;
	}

	private sealed partial class SegmentHolder
	{
		public Segment3 Segment;
	}

	private sealed partial class ContextHolder
	{
		public PageLayout2 Chart;
	}
	private sealed partial class EntryHolder
	{
		public ShapeBorderLayout Line;
	}
}
