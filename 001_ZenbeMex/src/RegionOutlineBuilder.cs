using System.Collections;
using System.Collections.Generic;
using System.Drawing;

/// <summary>Computes the union of two or more polygons, that is the area where any of the polygons overlap.</summary>
internal sealed class RegionOutlineBuilder
{
	/// <summary>The area to process.</summary>
	private Polygon polygon = null;

	/// <summary>
	/// 'The source poly for the calculation of union of two poly's
	/// </summary>
	private int sourceStart = 0;

	/// <summary>
	/// 'The source poly to subtract from the source poly to compute the union of two poly
	/// </summary>
	private int subtractStart = 0;

	/// <summary>
	/// 'Total number of breaks in the path
	/// </summary>
	private int totalBreaks = 0;

	/// <summary>
	/// 'A flag for whether we are adding vertices to the _currentShape, or the _UnionShape
	/// </summary>
	private bool isAddingToSource;

	/// <summary>
	/// 'List of computed unions between two polys
	/// </summary>
	private OutlineRun currentRun = null;

	private List<OutlineRun> runs = null;

	/// <summary>
	/// 'Cached segment from iJ to iJ+1 for iSourcePoly
	/// </summary>
	private LineSegment[] sourceSegments = null;

	/// <summary>
	/// 'Cached segment from iK to iK+1 for iSubtractPoly
	/// </summary>
	private LineSegment[] subtractSegments = null;

	/// <summary>
	/// 'Cached first line for iSourcePoly
	/// </summary>
	private Line2D sourceLine = null;

	/// <summary>
	/// 'Cached first line for iSubtractPoly
	/// </summary>
	private Line2D subtractLine = null;

	public RegionOutlineBuilder()
		: base()
	{
	}


	/// <summary>Creates an instance of this class.</summary>
	internal static void Build(Polygon d)
	{
		// Outlines with fewer than four breaks, or no outline at all, are left unchanged.
		if ((d == null) || d.dqjw() < 4) // Bad shape.
		{
			return;
		}

		RegionOutlineBuilder e = new RegionOutlineBuilder();
		e.polygon = d;
		e.Execute();
	}


	/// <summary>Main method to make union poly.</summary>
	private void Execute()
	{
		// Order matters: the cached segments and lines must exist before crossings are found, and
		// every run is collected before any is applied, since applying changes the polygon's
		// vertices.
		Initialize();
		ComputeIntersections();
		ProcessIntersections();

	}


	/// <summary>
	/// Initialization.
	/// </summary>
	private void Initialize()
	{
		polygon.dqjs(true);
		sourceStart = polygon.dqka();
		subtractStart = polygon.dqkb();
		totalBreaks = polygon.dqjw();

		// Each side gets the segments from its own start up to the other side's start, including
		// the edge that ends there.
		sourceSegments = BuildSegments(sourceStart, subtractStart);
		subtractSegments = BuildSegments(subtractStart, sourceStart);
		// Walking begins on the source side; CloseAtBreak switches to the subtract side.
		isAddingToSource = true;
		currentRun = null;
		runs = new List<OutlineRun>();

		PointF v1 = polygon[polygon.dqjy()].ekhz();
		PointF v2 = polygon[polygon.dqjz()].ekhz();

		sourceLine = Line2D.FromPointAndOrientation(v1, false);
		subtractLine = Line2D.FromPointAndOrientation(v2, false);
	}


	/// <summary>
	/// Compute the union of two arbitrary poly's.
	/// </summary>
	private void ComputeIntersections()
	{
		// Visits totalBreaks - 1 consecutive edges starting at sourceStart.
		for (int i = 0; i < totalBreaks - 1; ++i)
		{
			int iNextJ = WrapIndex(sourceStart + i);
			int iNextK = WrapIndex(iNextJ + 1);

			PointF vJ = polygon[iNextJ].ekhz();
			PointF vK = polygon[iNextK].ekhz();

			// Reaching subtractStart closes any open run and moves on to the other side.
			if (iNextK == subtractStart)
			{
				CloseAtBreak(vK);
			}
			else
			{
				// The last pass (i == totalBreaks - 2) forces any run it opens or extends to
				// close, so no run is left open after the loop.
				ProcessVertex(vK, vJ, iNextJ, iNextK, i == totalBreaks - 2);
			}
		}
	}


	private int WrapIndex(int i)
	{
		return polygon.dqju(i);
	}


	/// <summary>Add a vertex to the union area of two polygons.
	/// If this function is called with the union area polygon not started, we drop this vertex.</summary>
	private void CloseAtBreak(PointF v)
	{
		// An open run is finished with this vertex; with no open run the vertex is dropped.
		if (currentRun != null)
		{
			currentRun.eiuv(v);
			runs.Add(currentRun);
		}
		currentRun = null;
		isAddingToSource = false;
	}


	/// <summary>
	/// Check if the next vertex is inside the other polygon and compute ips.
	/// </summary>
	private void ProcessVertex(PointF v, PointF vLast, int iJ, int iK, bool fIsBeforeClose)
	{
		// Tests against the segments and reference line of the side being walked; the index passed
		// is the position of the edge that starts at iK, so its two neighbouring edges can be
		// skipped.
		if (IsInsideOther(v, isAddingToSource ? (CountBetween(sourceStart, iK) + 1) : (CountBetween(subtractStart, iK) + 1), isAddingToSource ? sourceSegments : subtractSegments, isAddingToSource ? sourceLine : subtractLine))
		{
			if (currentRun == null)
				StartIntersection(v, vLast, iK, iJ, fIsBeforeClose);
			else
				ContinueIntersection(v, iK, fIsBeforeClose);
		}
		else
		{
			if (currentRun != null)
				EndIntersection(v);
		}
	}


	/// <summary>Calculate the initial intersection.</summary>
	private void StartIntersection(PointF vK, PointF vLast, int iK, int iJ, bool fIsBeforeClose)
	{
		currentRun = new OutlineRun();
		currentRun.eius(isAddingToSource);
		currentRun.eius(iJ);
		currentRun.eius(vLast);
		currentRun.eiut(vK);
		currentRun.eiuu(vK);
		currentRun.eiut(currentRun.eiux() + 1);

		// Same closing rule as ContinueIntersection on the final pass.
		if (fIsBeforeClose)
		{
			EndIntersection(polygon[WrapIndex(iK + 1)].ekhz());
		}
	}


	/// <summary>Update intersection.</summary>
	private void ContinueIntersection(PointF v, int iK, bool bIsBeforeClose)
	{
		currentRun.eiuu(v);
		currentRun.eiut(currentRun.eiux() + 1);
		if (bIsBeforeClose)
		{
			EndIntersection(polygon[WrapIndex(iK + 1)].ekhz());
		}
	}

	/// <summary>
	/// Stop - one is not inside the other poly.
	/// </summary>
	private void EndIntersection(PointF v)
	{
		currentRun.eiuv(v);
		runs.Add(currentRun);
		currentRun = null; //Prepare for another one cycle.
	}


	/// <summary>
	/// Compute all segments from [iStart .. iStart + INLen-1] to [iStart+1 ... iStart + INLen].
	/// </summary>
	private LineSegment[] BuildSegments(int iStart, int iEnd)
	{
		// One segment more than the vertices strictly between the ends. Example: from 2 to 5 the
		// inner vertices are 3 and 4, giving three segments 2-3, 3-4 and 4-5.
		int iSegments = CountBetween(iStart, iEnd);
		iSegments += 1;
		LineSegment[] segs = new LineSegment[iSegments];
		for (int i = 0; i < iSegments; ++i)
		{
			int iNextJ = WrapIndex(iStart + i);
			int iNextK = WrapIndex(iStart + i + 1);
			LineSegment r = new LineSegment(polygon[iNextJ].ekhz(), polygon[iNextK].ekhz());
			segs[i] = r;
		}
		return segs;
	}


	/// <summary>Calculated between 2 parts.</summary>
	private int CountBetween(int iStart, int iEnd)
	{
		int cnt = 0;
		// Counts indices after iStart and before iEnd; if iStart + 1 is iEnd the count is 0. iEnd
		// must be reached by stepping, or the loop never ends.
		for (int i = WrapIndex(iStart + 1); i != iEnd; i = WrapIndex(i + 1))
		{
			cnt++;
		}
		return cnt;
	}


	/// <summary>Checks if the given vertex is inside the other poly.</summary>
	/// <returns>True if inside, otherwise false.</returns>
	private static bool IsInsideOther(PointF v, int iSegCurrent, LineSegment[] segs, Line2D lnRef)
	{
		Line2D ln = Line2D.FromPointAndOrientation(v, true);
		PointF[] vInt = new PointF[] { PointF.Empty };
		// No crossing with the reference line counts as outside.
		if (!Line2D.TryFindIntersection(lnRef, ln, vInt, true))
			return false;
		LineSegment s = new LineSegment(v, vInt[0]);

		return IntersectsAny(s, iSegCurrent, segs);
	}



	/// <summary>Checks if any part of the line is in polygon.</summary>
	/// <returns>True or false.</returns>
	private static bool IntersectsAny(LineSegment s, int i, LineSegment[] segs)
	{
		PointF[] vIntercects = new PointF[] { PointF.Empty };

		for (int iSeg = 0; iSeg < segs.Length; ++iSeg)
		{
			// The two edges that meet at the tested vertex are skipped, so the vertex's own edges
			// never count as a hit.
			if (iSeg == i - 1)
				continue;
			if (iSeg == i)
				continue;

			if (LineSegment.Intersects(segs[iSeg], s, vIntercects, true))
				return true;
		}

		return false;
	}


	/// <summary>Create new shapes where we don't have overlapping faces.</summary>
	private void ProcessIntersections()
	{
		List<OutlineRun> listChecked = new List<OutlineRun>();

		// Runs are applied in the order found; each is adjusted only against runs already applied.
		foreach (OutlineRun ins in runs)
		{
			AdjustIndex(ins, (IList<OutlineRun>)listChecked);
			ApplyIntersection(ins);
			listChecked.Add(ins);
		}
	}


	/// <summary>
	/// Compute J for each intersection (we count on intersection vertices only).
	/// </summary>
	private static void AdjustIndex(OutlineRun t, IList<OutlineRun> lst)
	{
		foreach (OutlineRun t0 in lst)
		{
			// Each earlier run at a lower index shifts this one down by its count minus one.
			// Example: an earlier run at 3 with count 4 moves a run at 10 to 7.
			if (t0.eiuw() < t.eiuw())
			{
				t.eius(t.eiuw() - (t0.eiux() - 1));
			}
		}
	}



	/// <summary>
	/// Compute intersection.
	/// </summary>
	private void ApplyIntersection(OutlineRun ins)
	{
		int iJ = WrapIndex(ins.eiuw() + 1);

		for (int nCount = 0; nCount < ins.eiux(); ++nCount)
		{
			polygon.dqjs(iJ);
		}

		PointF v = ins.eius();

		// When start and end share the same Y, no crossing point is computed and only the count is
		// increased.
		if (GeometryHelper2.FloatsAreEqual(v.Y, ins.eiuv().Y)) // Horizontal line.
		{
			ins.eiut(ins.eiux() + 1);
			return;
		}

		PointF vs = ins.eius();
		PointF ve = ins.eiuv();

		// The run's flag flips which end serves as A when start X is not less than end X.
		bool fAtoB = vs.X < ve.X ? ins.eiuy(): !ins.eiuy();
		Line2D lnA = Line2D.FromPointAndOrientation(fAtoB ? ins.eius() : ins.eiuv(), true);
		Line2D lnB = new Line2D(fAtoB ? ins.eiuu() : ins.eiut(),
							  fAtoB ? ins.eiuv() : ins.eius());
		PointF[] v3 = new PointF[] { PointF.Empty };
		Line2D.FindIntersection(lnA, lnB, v3);

		polygon.dqjs(iJ, new udt(v3[0]));

	}

}
