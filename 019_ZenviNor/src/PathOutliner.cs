/*
 * Builds a stroke outline around lines, quadratics and cubics by laying an outer and an inner copy
 * of each segment halfWidth to either side. Segments are joined with joinDrawer, and open strokes
 * are finished with capDrawer plus optional transformed cap shapes. Call BeginStroke, then LineTo,
 * AddSegment or AddCornerSegment. For a closed outline call EndStroke and then CopyOutlineTo; for
 * an open one call CopyOutlineTo alone. Curves are halved recursively until their direction
 * changes pass a threshold, and outerPath collects every finished subpath until CopyOutlineTo
 * hands it on.
 */
using System;

internal sealed class PathOutliner
{
	private float halfWidth;

	/// <summary>
	/// Stays zero unless the join style is babv with a limit above 1; it is passed to every join
	/// drawer call.
	/// </summary>
	private float inverseMiterLimit;

	private Vector22 startOffset;

	private Vector22 endOffset;

	private Vector22 startDirection;

	private Vector22 endDirection;

	private Vector22 startPoint;

	private Vector22 currentPoint;

	private Vector22 startOuterPoint;

	/// <summary>
	/// -1 means no stroke is open, and 0 means BeginStroke ran but no segment has been added;
	/// FinishOutline emits geometry only when the count is above 0.
	/// </summary>
	private int segmentCount;

	private bool lastIsLine;

	private CurveDrawing.SegmentDrawer capDrawer;

	private CurveDrawing.StrokeJoinDrawer joinDrawer;

	private PathGeometry2 innerPath;

	private PathGeometry2 outerPath;

	private PathGeometry2 extraPath;

	private PathGeometry2 startCap;

	private PathGeometry2 endCap;

	private float capScale;

	private bool capsClosed;

	public PathOutliner(PathGeometry2 path, float width, float miterLimit, CapStyle capStyle, PathGeometry2 startCapShape, PathGeometry2 endCapShape, float scale, JoinStyle joinStyle, bool closedCaps)
	{
		halfWidth = width;
		inverseMiterLimit = 0f;
		// A babv join with a miter limit of 1 or less falls back to babx, so inverseMiterLimit is
		// never above 1.
		if (joinStyle == JoinStyle.babv)
		{
			if (miterLimit <= 1f)
			{
				joinStyle = JoinStyle.babx;
			}
			else
			{
				inverseMiterLimit = 1f / miterLimit;
			}
		}
		capDrawer = CurveDrawing.CreateSegmentDrawer(capStyle);
		joinDrawer = CurveDrawing.CreateJoinDrawer(joinStyle);
		startCap = startCapShape;
		endCap = endCapShape;
		capScale = scale;
		capsClosed = closedCaps;
		segmentCount = -1;
		lastIsLine = false;
		innerPath = new PathGeometry2();
		outerPath = new PathGeometry2();
		extraPath = new PathGeometry2();
	}

	public void BeginStroke(Vector22 point)
	{
		// A new stroke started while the old one has segments finishes the old one as open with
		// caps, so subpaths are never joined to each other.
		if (segmentCount > 0)
		{
			FinishOutline(false, false);
		}
		currentPoint = point;
		startPoint = point;
		segmentCount = 0;
	}

	public void LineTo(Vector22 point)
	{
		// When blxc holds for the current and new point, the call returns without touching any
		// state, so no join or offset is emitted.
		if (PathGeometry2.blxc(currentPoint, point))
		{
			return;
		}
		StartSegment(point, out var offset, out var direction, true);
		AddLineOffsets(point, offset);
		EndSegment(point, offset, direction);
	}

	public void AddSegment(Vector22 control, Vector22 end)
	{
		bool startDegenerate = PathGeometry2.blxc(currentPoint, control);
		bool endDegenerate = PathGeometry2.blxc(control, end);
		// A quadratic with exactly one matching pair is drawn as a line to end; when both pairs
		// match, it is dropped.
		if (startDegenerate || endDegenerate)
		{
			if (startDegenerate ^ endDegenerate)
			{
				LineTo(end);
			}
			return;
		}
		StartSegment(control, out var offset, out var direction, false);
		Vector22[] points = new Vector22[3] { currentPoint, control, end };
		Vector22[] pieces = new Vector22[5];
		Vector22 lastOffset;
		Vector22 lastDirection;
		// When albg returns 2, pieces holds two halves that share pieces[2], and the second half's
		// control-to-end tangent is tested against the start direction.
		if (CurveSubdivider.albg(points, pieces) == 2)
		{
			Vector22 tangent = default(Vector22);
			tangent.cdlf(points[2].cdkt - points[1].cdkt, points[2].cdku - points[1].cdku);
			tangent.cdlj();
			// On a reversal, straight offsets run to the split point and then along the reversed
			// tangent to pieces[4], and a blxs shape of halfWidth is left at the split point in
			// extraPath.
			if (IsReversed(direction, tangent))
			{
				Vector22 tangentOffset = tangent;
				tangentOffset.cdlh(halfWidth);
				outerPath.blxk(pieces[2].cdkt + offset.cdkt, pieces[2].cdku + offset.cdku);
				outerPath.blxk(pieces[2].cdkt + tangentOffset.cdkt, pieces[2].cdku + tangentOffset.cdku);
				outerPath.blxk(pieces[4].cdkt + tangentOffset.cdkt, pieces[4].cdku + tangentOffset.cdku);
				innerPath.blxk(pieces[2].cdkt - offset.cdkt, pieces[2].cdku - offset.cdku);
				innerPath.blxk(pieces[2].cdkt - tangentOffset.cdkt, pieces[2].cdku - tangentOffset.cdku);
				innerPath.blxk(pieces[4].cdkt - tangentOffset.cdkt, pieces[4].cdku - tangentOffset.cdku);
				extraPath.blxs(pieces[2].cdkt, pieces[2].cdku, halfWidth, nvl.bljp);
				lastOffset = tangentOffset;
				lastDirection = tangent;
			}
			else
			{
				// The second half starts from the first half's end offset and direction, so the
				// two halves meet.
				AddQuadraticOffset(new ArraySlice<Vector22>(pieces, 0, 3), offset, direction, out lastOffset, out lastDirection, 5);
				Vector22 middleOffset = lastOffset;
				Vector22 middleDirection = lastDirection;
				AddQuadraticOffset(new ArraySlice<Vector22>(pieces, 2, 3), middleOffset, middleDirection, out lastOffset, out lastDirection, 5);
			}
		}
		else
		{
			AddQuadraticOffset(new ArraySlice<Vector22>(points, 0, 3), offset, direction, out lastOffset, out lastDirection, 5);
		}
		EndSegment(end, lastOffset, lastDirection);
	}

	public void AddCornerSegment(Vector22 firstControl, Vector22 secondControl, Vector22 end)
	{
		bool firstDegenerate = PathGeometry2.blxc(currentPoint, firstControl);
		bool middleDegenerate = PathGeometry2.blxc(firstControl, secondControl);
		bool lastDegenerate = PathGeometry2.blxc(secondControl, end);
		// When two or more of the three control legs match under blxc, the cubic is drawn as a
		// plain line to end.
		if (Convert.ToInt32(firstDegenerate) + Convert.ToInt32(middleDegenerate) + Convert.ToInt32(lastDegenerate) >= 2)
		{
			LineTo(end);
			return;
		}
		Vector22 lastOffset = default(Vector22);
		Vector22 lastDirection = default(Vector22);
		Vector22 tangentPoint = firstControl;
		if (firstDegenerate)
		{
			tangentPoint = secondControl;
		}
		StartSegment(tangentPoint, out var offset, out var direction, false);
		Vector22[] points = new Vector22[4] { currentPoint, firstControl, secondControl, end };
		// pieceCount pieces are read from this array; piece i occupies indices 3i to 3i+3 and
		// shares its end with the next piece, which gives room for four pieces in 13 slots.
		Vector22[] pieces = new Vector22[13];
		float[] parameters = new float[3];
		int pieceCount = CurveSubdivider.albm(points, pieces, parameters);
		Vector22 pieceOffset = offset;
		Vector22 pieceDirection = direction;
		// Each piece starts from the previous piece's end offset and direction. If pieceCount is
		// 0, the defaults set above reach EndSegment.
		for (int i = 0; i < pieceCount; i++)
		{
			AddCubicOffset(new ArraySlice<Vector22>(pieces, i * 3, 4), pieceOffset, pieceDirection, out lastOffset, out lastDirection, 7);
			if (i == pieceCount - 1)
			{
				break;
			}
			pieceOffset = lastOffset;
			pieceDirection = lastDirection;
		}
		EndSegment(end, lastOffset, lastDirection);
	}

	/// <summary>
	/// After this call, CopyOutlineTo only resets the inner path and passes on the closed outline.
	/// </summary>
	public void EndStroke(bool isLine)
	{
		FinishOutline(true, isLine);
	}

	public void CopyOutlineTo(PathGeometry2 target, bool isLine)
	{
		FinishOutline(false, isLine);
		// Shapes left by quadratic reversals are added after the stroke figures.
		if (!extraPath.blwo())
		{
			outerPath.blxt(extraPath);
		}
		target.blxh(outerPath);
	}

	private static bool IsDegenerate(Vector22 vector)
	{
		return !Vector22.cdkx(vector.cdkt, vector.cdku);
	}

	/// <summary>
	/// The offset helpers keep halving a curve while cdla of two directions is at or below
	/// 0.8071068 and depth remains.
	/// </summary>
	private static bool NeedsSubdivision(Vector22 first, Vector22 second)
	{
		return Vector22.cdla(first, second) <= 0.8071068f;
	}

	private static bool IsReversed(Vector22 first, Vector22 second)
	{
		return Vector22.cdla(first, second) <= -0.9999695f;
	}

	private static bool TryGetOffset(Vector22 from, Vector22 to, float width, out Vector22 offset, out Vector22 direction)
	{
		offset = default(Vector22);
		direction = default(Vector22);
		if (!direction.cdlf(to.cdkt - from.cdkt, to.cdku - from.cdku))
		{
			return false;
		}
		direction.cdlj();
		direction.cdlh(width, ref offset);
		return true;
	}

	private static bool TryGetOffset(Vector22 vector, float width, out Vector22 offset, out Vector22 direction)
	{
		offset = default(Vector22);
		direction = default(Vector22);
		if (!direction.cdlf(vector.cdkt, vector.cdku))
		{
			return false;
		}
		direction.cdlj();
		direction.cdlh(width, ref offset);
		return true;
	}

	private void FinishOutline(bool closePath, bool isLine)
	{
		// Whether or not anything is emitted, the inner path is reset and segmentCount returns to
		// -1 at the end.
		if (segmentCount > 0)
		{
			if (closePath)
			{
				// Closed: the end is joined back to the start direction and the outer ring is
				// closed, then the inner ring is added as a second figure starting at the inner
				// end.
				joinDrawer(outerPath, innerPath, endDirection, currentPoint, startDirection, halfWidth, inverseMiterLimit, lastIsLine, isLine);
				outerPath.blxn();
				innerPath.blxw(out var innerEnd);
				outerPath.blxj(innerEnd.cdkt, innerEnd.cdku);
				outerPath.blxy(innerPath);
				outerPath.blxn();
			}
			else
			{
				innerPath.blxw(out var innerEnd);
				// Open: the end cap runs from the outer end to the inner end, the inner path is
				// appended, and the start cap uses the negated start offset to return to
				// startOuterPoint.
				capDrawer(outerPath, currentPoint, endOffset, innerEnd, isLine ? innerPath : null);
				PathGeometry2 endCapPath = TransformCap(endCap, currentPoint, endOffset);
				outerPath.blxy(innerPath);
				capDrawer(outerPath, startPoint, -startOffset, startOuterPoint, lastIsLine ? innerPath : null);
				PathGeometry2 startCapPath = TransformCap(startCap, startPoint, -startOffset);
				outerPath.blxn();
				if (capsClosed)
				{
					outerPath.blxf();
				}
				if (endCapPath != null)
				{
					outerPath.blxt(endCapPath);
				}
				if (startCapPath != null)
				{
					outerPath.blxt(startCapPath);
				}
			}
		}
		innerPath.blxg();
		segmentCount = -1;
	}

	private PathGeometry2 TransformCap(PathGeometry2 cap, Vector22 point, Vector22 direction)
	{
		if (cap == null)
		{
			return null;
		}
		AffineMatrix3 matrix = new AffineMatrix3();
		float top = cap.blxo().dgmp;
		// An open cap whose dgmp is negative is first shifted by its negation, so -2 moves it by
		// 2; scaling, rotation by the direction's angle and the move to point then follow in that
		// order.
		if (top < 0f && !capsClosed)
		{
			matrix.cdmk(0f, 0f - top);
		}
		matrix.cdmt(capScale, capScale);
		matrix.cdmv(MathUtil2.bzoj((float)Math.Atan2(direction.cdku, direction.cdkt)));
		matrix.cdms(point.cdkt, point.cdku);
		PathGeometry2 result = new PathGeometry2();
		cap.blxv(matrix, result);
		return result;
	}

	private void StartSegment(Vector22 nextPoint, out Vector22 offset, out Vector22 direction, bool isLine)
	{
		float x = currentPoint.cdkt;
		float y = currentPoint.cdku;
		TryGetOffset(currentPoint, nextPoint, halfWidth, out offset, out direction);
		// The first segment fixes the start offset and direction used later by the start cap or
		// the closing join, and opens both paths at the start point plus and minus the offset.
		if (segmentCount == 0)
		{
			startOffset = offset;
			startDirection = direction;
			startOuterPoint.cdlm(x + offset.cdkt, y + offset.cdku);
			outerPath.blxj(startOuterPoint.cdkt, startOuterPoint.cdku);
			innerPath.blxj(x - offset.cdkt, y - offset.cdku);
		}
		else
		{
			// Later segments are joined from the previous end direction before lastIsLine is
			// overwritten, so the drawer sees both segment kinds.
			joinDrawer(outerPath, innerPath, endDirection, currentPoint, direction, halfWidth, inverseMiterLimit, lastIsLine, isLine);
		}
		lastIsLine = isLine;
	}

	private void EndSegment(Vector22 point, Vector22 offset, Vector22 direction)
	{
		currentPoint = point;
		endDirection = direction;
		endOffset = offset;
		segmentCount++;
	}

	private void AddLineOffsets(Vector22 point, Vector22 offset)
	{
		outerPath.blxk(point.cdkt + offset.cdkt, point.cdku + offset.cdku);
		innerPath.blxk(point.cdkt - offset.cdkt, point.cdku - offset.cdku);
	}

	private void AddQuadraticOffset(ArraySlice<Vector22> points, Vector22 offset, Vector22 direction, out Vector22 lastOffset, out Vector22 lastDirection, int depth)
	{
		// When the control and end points match, the piece becomes a line and the incoming offset
		// and direction are passed on.
		if (!TryGetOffset(points[1], points[2], halfWidth, out lastOffset, out lastDirection))
		{
			AddLineOffsets(points[2], offset);
			lastOffset = offset;
			lastDirection = direction;
			return;
		}
		int remainingDepth = depth - 1;
		// Starting at depth 5, a curve can be halved at most five times, so one call emits up to
		// 32 quadratics per side.
		if (remainingDepth >= 0 && NeedsSubdivision(direction, lastDirection))
		{
			Vector22[] halves = new Vector22[5];
			CurveSubdivider.albb(points, halves);
			AddQuadraticOffset(new ArraySlice<Vector22>(halves, 0, 3), offset, direction, out var middleOffset, out var middleDirection, remainingDepth);
			AddQuadraticOffset(new ArraySlice<Vector22>(halves, 2, 3), middleOffset, middleDirection, out lastOffset, out lastDirection, remainingDepth);
			return;
		}
		Vector22 controlOffset = points[2] - points[0];
		controlOffset.cdlj();
		float cosine = Vector22.cdla(direction, lastDirection);
		// The scale is halfWidth / sqrt((1 + c) / 2): c = 1 gives halfWidth, and c = 0 gives about
		// 1.414 × halfWidth.
		controlOffset.cdlg(halfWidth / (float)Math.Sqrt((1f + cosine) / 2f));
		outerPath.blxl(points[1].cdkt + controlOffset.cdkt, points[1].cdku + controlOffset.cdku, points[2].cdkt + lastOffset.cdkt, points[2].cdku + lastOffset.cdku);
		innerPath.blxl(points[1].cdkt - controlOffset.cdkt, points[1].cdku - controlOffset.cdku, points[2].cdkt - lastOffset.cdkt, points[2].cdku - lastOffset.cdku);
	}

	private void AddCubicOffset(ArraySlice<Vector22> points, Vector22 offset, Vector22 direction, out Vector22 lastOffset, out Vector22 lastDirection, int depth)
	{
		Vector22 startTangent = points[1] - points[0];
		Vector22 endTangent = points[3] - points[2];
		bool startDegenerate = IsDegenerate(startTangent);
		bool endDegenerate = IsDegenerate(endTangent);
		if (startDegenerate && endDegenerate)
		{
			AddLineOffsets(points[3], offset);
			lastOffset = offset;
			lastDirection = direction;
			return;
		}
		// A degenerate start leg is retested against the second control, and a degenerate end leg
		// is replaced by the leg from the first control to the end; if either stays degenerate,
		// the piece becomes a line.
		if (startDegenerate)
		{
			startDegenerate = IsDegenerate(points[2] - points[0]);
		}
		if (endDegenerate)
		{
			endTangent = points[3] - points[1];
			endDegenerate = IsDegenerate(endTangent);
		}
		if (startDegenerate || endDegenerate)
		{
			AddLineOffsets(points[3], offset);
			lastOffset = offset;
			lastDirection = direction;
			return;
		}
		TryGetOffset(endTangent, halfWidth, out lastOffset, out lastDirection);
		bool middleDegenerate = !TryGetOffset(points[1], points[2], halfWidth, out _, out var middleDirection);
		int remainingDepth = depth - 1;
		// Starting at depth 7, a curve can be halved at most seven times, and any depth-0 piece is
		// drawn as a line with the incoming offset, unlike the quadratic version.
		if (remainingDepth < 0)
		{
			AddLineOffsets(points[3], offset);
			lastOffset = offset;
			lastDirection = direction;
			return;
		}
		if (middleDegenerate || NeedsSubdivision(direction, middleDirection) || NeedsSubdivision(middleDirection, lastDirection))
		{
			Vector22[] halves = new Vector22[7];
			CurveSubdivider.albj(points, halves);
			AddCubicOffset(new ArraySlice<Vector22>(halves, 0, 4), offset, direction, out var splitOffset, out var splitDirection, remainingDepth);
			// The second half's end values are returned so they match the drawn end point.
			AddCubicOffset(new ArraySlice<Vector22>(halves, 3, 4), splitOffset, splitDirection, out lastOffset, out lastDirection, remainingDepth);
			return;
		}
		Vector22 normal = points[2] - points[1];
		normal.cdle();
		normal.cdlj();
		// Each control offset adds an end direction to the cdle/cdlj-processed middle leg and is
		// scaled as in the quadratic case, using cdla of that direction and the middle vector.
		Vector22 firstControlOffset = direction + normal;
		Vector22 secondControlOffset = lastDirection + normal;
		float cosine = Vector22.cdla(direction, normal);
		firstControlOffset.cdlg(halfWidth / (float)Math.Sqrt((1f + cosine) / 2f));
		cosine = Vector22.cdla(lastDirection, normal);
		secondControlOffset.cdlg(halfWidth / (float)Math.Sqrt((1f + cosine) / 2f));
		outerPath.blxm(points[1].cdkt + firstControlOffset.cdkt, points[1].cdku + firstControlOffset.cdku, points[2].cdkt + secondControlOffset.cdkt, points[2].cdku + secondControlOffset.cdku, points[3].cdkt + lastOffset.cdkt, points[3].cdku + lastOffset.cdku);
		innerPath.blxm(points[1].cdkt - firstControlOffset.cdkt, points[1].cdku - firstControlOffset.cdku, points[2].cdkt - secondControlOffset.cdkt, points[2].cdku - secondControlOffset.cdku, points[3].cdkt - lastOffset.cdkt, points[3].cdku - lastOffset.cdku);
	}
}
