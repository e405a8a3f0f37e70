/// <summary>
/// Builds the line geometry of a hatch fill from pattern data and a list of boundary points, and
/// stores it as the value GetGeometry returns. Callers set the inputs through the setters and then
/// call Generate. Generate takes a continuous path when there are no dash lengths and a dashed path
/// otherwise. Both paths rotate the boundary so hatch lines run horizontally, step a scan line
/// across its Y range by the line spacing, cut each line against the boundary, and map the pieces
/// back through a rotation and the transformation matrix. The cancellation token is checked per
/// segment and per line, and the stop-at-first flag ends work once any segment exists.
/// </summary>
internal sealed class HatchPatternBuilder
{
	/// <summary>
	/// Result of the last successful Generate. Only Generate writes it, and it keeps its old value
	/// when pattern data is null or an exception is caught.
	/// </summary>
	private HatchFill geometry;
	private ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData patternData;
	private CadBlockRecord block;
	private ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix transform;
	/// <summary>
	/// Boundary points of the hatch. Both paths rotate a copy of them into the line frame and
	/// intersect scan lines with that copy.
	/// </summary>
	private System.Collections.Generic.List<PointD> points;
	/// <summary>
	/// Quality passed to fcea whenever a computed point is mapped to output space.
	/// </summary>
	private ZenviNor.ImageOptions.RasterizationQualityValue quality;
	private System.Threading.CancellationToken cancelToken;
	/// <summary>
	/// When set, the builders return as soon as the fill holds at least one segment, so only the
	/// first line that hits the boundary is built.
	/// </summary>
	private bool stopAtFirst;
	/// <summary>
	/// Base points by key. Generate adds the pattern's LineBasePoint under pointKey only if the key
	/// is absent, so later runs with the same key reuse the first stored point even if the pattern
	/// data has changed.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint> originPoints;
	private int pointKey;
	/// <summary>
	/// Angle in degrees. Generate folds it into a range before use; see there.
	/// </summary>
	private double rotationAngle;
	/// <summary>
	/// Medium detail quality, unless useFullDensity is set, cuts the dashed line budget to a third.
	/// </summary>
	private ZenviNor.ImageOptions.RasterizationQualityValue detailQuality;
	private bool useFullDensity;
	/// <summary>
	/// Centre about which the dashed path rotates the boundary and the base point, and about which
	/// the return rotation is built.
	/// </summary>
	private PointD patternOrigin;
	/// <summary>
	/// Passed on as the descriptor flag that lets EnumerateSegments emit one dashed polyline per
	/// span instead of separate segments.
	/// </summary>
	private bool isClipped;
	/// <summary>
	/// Only FillStyle.Segments is tested. It forces separate segments even when the polyline flag
	/// is set.
	/// </summary>
	private FillStyle fillMode;
	internal HatchFill GetGeometry()
	{
		return geometry;
	}
	private void SetGeometry(HatchFill value)
	{
		geometry = value;
	}
	internal ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData GetPatternData()
	{
		return patternData;
	}
	internal void SetPatternData(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData value)
	{
		patternData = value;
	}
	internal CadBlockRecord GetBlock()
	{
		return block;
	}
	internal void SetBlock(CadBlockRecord value)
	{
		block = value;
	}
	internal ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix GetTransform()
	{
		return transform;
	}
	internal void SetTransform(ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix value)
	{
		transform = value;
	}
	internal System.Collections.Generic.List<PointD> GetPoints()
	{
		return points;
	}
	internal void SetPoints(System.Collections.Generic.List<PointD> value)
	{
		points = value;
	}
	internal ZenviNor.ImageOptions.RasterizationQualityValue GetQuality()
	{
		return quality;
	}
	internal void SetQuality(ZenviNor.ImageOptions.RasterizationQualityValue value)
	{
		quality = value;
	}
	internal System.Threading.CancellationToken GetCancelToken()
	{
		return cancelToken;
	}
	internal void SetCancelToken(System.Threading.CancellationToken value)
	{
		cancelToken = value;
	}
	internal bool GetStopAtFirst()
	{
		return stopAtFirst;
	}
	internal void SetStopAtFirst(bool value)
	{
		stopAtFirst = value;
	}
	internal System.Collections.Generic.Dictionary<int, ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint> GetOriginPoints()
	{
		return originPoints;
	}
	internal void SetOriginPoints(System.Collections.Generic.Dictionary<int, ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint> value)
	{
		originPoints = value;
	}
	internal int GetPointKey()
	{
		return pointKey;
	}
	internal void SetPointKey(int value)
	{
		pointKey = value;
	}
	internal double GetRotationAngle()
	{
		return rotationAngle;
	}
	internal void SetRotationAngle(double value)
	{
		rotationAngle = value;
	}
	internal ZenviNor.ImageOptions.RasterizationQualityValue GetDetailQuality()
	{
		return detailQuality;
	}
	internal void SetDetailQuality(ZenviNor.ImageOptions.RasterizationQualityValue value)
	{
		detailQuality = value;
	}
	internal bool GetUseFullDensity()
	{
		return useFullDensity;
	}
	internal void SetUseFullDensity(bool value)
	{
		useFullDensity = value;
	}
	internal PointD GetPatternOrigin()
	{
		return patternOrigin;
	}
	internal void SetPatternOrigin(PointD value)
	{
		patternOrigin = value;
	}
	internal bool GetIsClipped()
	{
		return isClipped;
	}
	internal void SetIsClipped(bool value)
	{
		isClipped = value;
	}
	internal FillStyle GetFillMode()
	{
		return fillMode;
	}
	internal void SetFillMode(FillStyle value)
	{
		fillMode = value;
	}
	internal void Generate()
	{
		try
		{
			// Without pattern data nothing is built and the previous geometry is kept.
			if (GetPatternData() == null)
			{
				return;
			}
			ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData data = GetPatternData();
			// An empty dash list means solid lines, which need no dash phase and no line budget.
			if (data.DashLengths.Count == 0)
			{
				SetGeometry(BuildContinuousPattern(GetBlock(), data, GetTransform(), GetPoints(), GetStopAtFirst()));
			}
			else
			{
				// The first use of this key records the pattern base point; see originPoints.
				if (!GetOriginPoints().ContainsKey(GetPointKey()))
				{
					GetOriginPoints().Add(GetPointKey(), data.LineBasePoint);
				}
				double angle;
				double lineSpacing;
				PointD lineStart;
				PointD lineEnd;
				int index;
				PointD rotatedBase;
				PointD pivot;
				double patternLength = 0d;
				// Sum of absolute dash lengths, the length of one pattern repeat; for example, 5
				// and -3 give 8.
				for (index = 0; index < data.DashLengths.Count; index++)
				{
					patternLength += System.Math.Abs(data.DashLengths[index]);
				}
				PointD basePoint = new PointD(GetOriginPoints()[GetPointKey()].X, GetOriginPoints()[GetPointKey()].Y);
				rotatedBase = new PointD(GetOriginPoints()[GetPointKey()].X, GetOriginPoints()[GetPointKey()].Y);
				double relativeAngle;
				PointD rotatedOffset;
				int lineCount;
				int dashCount;
				double baseY = GetOriginPoints()[GetPointKey()].Y;
				angle = GetRotationAngle();
				// Negative angles get 360 added, and angles strictly between 90 and 270 get 180
				// added, so -30 becomes 330 and 200 becomes 380. A line turned by 180 degrees is
				// the same line, only with its direction vector flipped.
				if (angle < 0d)
				{
					angle += 360d;
				}
				if (angle > 90d && angle < 270d)
				{
					angle += 180d;
				}
				// Pattern angle measured from the line angle. The offset vector rotated by it
				// gives the step between neighbouring lines.
				relativeAngle = angle - data.LineAngle;
				rotatedOffset = GeometryMath.dhqw(new PointD(data.LineOffset.X, data.LineOffset.Y), relativeAngle, new PointD(0d, 0d), true);
				double extent;
				double shiftX;
				double shiftY;
				double spacing;
				PointD minPoint;
				PointD maxPoint;
				// Only the rotated bounding box is used here; the value fcdo returns from it
				// (extent) sizes the line budget.
				HatchGeometryHelper.fcei(GetPoints(), relativeAngle, basePoint, false, out minPoint, out maxPoint);
				extent = HatchGeometryHelper.fcdo(basePoint, minPoint, maxPoint);
				rotatedBase = GeometryMath.dhqw(rotatedBase, relativeAngle, basePoint, true);
				pivot = new PointD(rotatedBase.cnzq(), rotatedBase.cnzs());
				// A horizontal line at the base Y spanning the box's X range is rotated by the
				// angle about the pivot, then shifted so its start lies on the pivot.
				lineStart = new PointD(minPoint.cnzq(), baseY);
				lineEnd = new PointD(maxPoint.cnzq(), baseY);
				lineStart = GeometryMath.dhqw(lineStart, angle, pivot, true);
				lineEnd = GeometryMath.dhqw(lineEnd, angle, pivot, true);
				shiftX = pivot.cnzq() - lineStart.cnzq();
				shiftY = pivot.cnzs() - lineStart.cnzs();
				lineStart.cnzr(lineStart.cnzq() + shiftX);
				lineStart.cnzt(lineStart.cnzs() + shiftY);
				lineEnd.cnzr(lineEnd.cnzq() + shiftX);
				lineEnd.cnzt(lineEnd.cnzs() + shiftY);
				// Spacing is the Y part of the rotated offset, pushed to at least 0.0001 in
				// magnitude with its sign kept; for example, -0.00002 becomes -0.0001.
				lineSpacing = rotatedOffset.cnzs();
				bool isNegative = lineSpacing < 0d;
				lineSpacing = System.Math.Max(System.Math.Abs(lineSpacing), (double)System.Math.Abs(0.0001f));
				if (isNegative)
				{
					lineSpacing = -lineSpacing;
				}
				// When the angle plus the line angle is 90, the raw Y offset replaces the clamped
				// value; when it is 270, the raw X offset does.
				if (System.Math.Abs(angle - 90d + data.LineAngle) < 9.999999747378752E-05)
				{
					lineSpacing = data.LineOffset.Y;
				}
				if (System.Math.Abs(angle - 270d + data.LineAngle) < 9.999999747378752E-05)
				{
					lineSpacing = data.LineOffset.X;
				}
				// Line budget is the extent divided by the spacing fcej derives from the line and
				// its offset copy, rounded to nearest and capped at 500000. For example, extent 10
				// and spacing 0.3 give 33. A spacing of zero or less gives 0, and a near-zero
				// lineSpacing gives a fixed 20000.
				lineCount = 0;
				if (System.Math.Abs(lineSpacing) > 1E-05)
				{
					spacing = HatchGeometryHelper.fcej(lineStart, lineEnd, new PointD(lineEnd.cnzq() + rotatedOffset.cnzq(), lineEnd.cnzs() + rotatedOffset.cnzs()));
					if (spacing > 0d)
					{
						lineCount = (int)System.Math.Min(extent / spacing + 0.5, 500000d);
					}
				}
				else
				{
					lineCount = 20000;
				}
				// Dash repeats, at least 100, are added to the line count. For example, extent 50,
				// pattern length 8 and 33 lines give max(100, 6.25) + 33 = 133.
				dashCount = (int)(System.Math.Max(100d, extent / patternLength) + lineCount + 0.5);
				// Integer division, so 133 becomes 44.
				if (GetDetailQuality() == ZenviNor.ImageOptions.RasterizationQualityValue.Medium && !GetUseFullDensity())
				{
					dashCount /= 3;
				}
				// BuildDashedPattern uses this count as the number of lines to step, and
				// multiplies it by the pattern length to get the length it hands to the
				// descriptor.
				SetGeometry(BuildDashedPattern(angle, GetBlock(), data, GetPatternOrigin(), dashCount, GetTransform(), GetPoints(), GetIsClipped(), GetStopAtFirst(), GetOriginPoints()[GetPointKey()]));
			}
		}
		catch (System.Exception ex)
		{
			// Any failure, including cancellation through the token, is written to the console and
			// swallowed, so callers see no exception and the geometry keeps its previous value.
			System.Console.WriteLine(((object)ex).ToString());
		}
	}
	/// <summary>
	/// Solid hatch. The boundary is rotated by minus the line angle about the base point so that
	/// lines are horizontal. Scan lines are walked across the rotated Y range, and every inside
	/// span becomes a segment mapped back through the rotation built for the line angle.
	/// </summary>
	private HatchFill BuildContinuousPattern(CadBlockRecord blockRecord, ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData data, ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix matrix, System.Collections.Generic.List<PointD> boundary, bool stopOnFirst)
	{
		double spacing;
		HatchFill fill;
		PointD minPoint;
		PointD maxPoint;
		PointD basePoint = new PointD(data.LineBasePoint.X, data.LineBasePoint.Y);
		fill = new HatchFill(EntityConverter2.bcyn(blockRecord));
		RotationMatrix rotation = new RotationMatrix();
		rotation.atvm(data.LineAngle, basePoint);
		double upY;
		double downY;
		System.Collections.Generic.List<PointD> rotatedBoundary = HatchGeometryHelper.fcei(boundary, -data.LineAngle, basePoint, true, out minPoint, out maxPoint);
		// Spacing is the Y part of the offset in the line frame, clamped to a magnitude of at
		// least 0.0001 with its sign kept. At line angles of 90 and 270 the X offset (negated at
		// 90) is used instead.
		spacing = GeometryMath.dhqw(new PointD(data.LineOffset.X, data.LineOffset.Y), -data.LineAngle, new PointD(0d, 0d), true).cnzs();
		bool isNegative = spacing < 0d;
		spacing = System.Math.Max(System.Math.Abs(spacing), (double)System.Math.Abs(0.0001f));
		if (isNegative)
		{
			spacing = -spacing;
		}
		if (System.Math.Abs(data.LineAngle - 90d) < 1.0000000116860974E-07)
		{
			spacing = -data.LineOffset.X;
		}
		if (System.Math.Abs(data.LineAngle - 270d) < 1.0000000116860974E-07)
		{
			spacing = data.LineOffset.X;
		}
		bool reversed;
		double forwardY;
		double backwardY;
		// Caps the work at about 20000 lines. For example, a height of 100 with spacing 0.001
		// gives a ratio of 100000, a scale of 5 and a spacing of 0.005.
		double lineRatio = System.Math.Abs(maxPoint.cnzs() - minPoint.cnzs()) / System.Math.Abs(spacing);
		double stepsUp;
		double startUp;
		double stepsDown;
		double startDown;
		if (lineRatio > 20000d)
		{
			double scale = lineRatio / 20000d;
			spacing *= scale;
		}
		reversed = false;
		// Base at or below the box. The first line is the first step from the base above minY:
		// base 0, minY 10 and spacing 3 give 3.33 steps and a start of 10 + 3 × 0.67 = 12. A whole
		// number of steps puts the start one spacing above minY.
		if (basePoint.cnzs() <= minPoint.cnzs())
		{
			stepsUp = (minPoint.cnzs() - basePoint.cnzs()) / spacing;
			startUp = minPoint.cnzs() + spacing * (1d - (stepsUp - (long)stepsUp));
			double startDistance = System.Math.Abs(maxPoint.cnzs() - startUp);
			upY = startUp;
			while (upY < maxPoint.cnzs() - 1E-05)
			{
				// Once the distance to maxY grows past the starting distance, the walk is heading
				// away, so the spacing sign flips. The reversed flag lets this happen at most once
				// per call and is shared with the downward loop.
				if (System.Math.Abs(maxPoint.cnzs() - upY) > startDistance && !reversed)
				{
					spacing *= -1d;
					reversed = true;
				}
				// fcee gives this line's crossings with the rotated boundary, and
				// CreateLineSegments turns each pair of crossings into a segment.
				GeometryResult[] segmentsUp = CreateLineSegments(rotation, matrix, HatchGeometryHelper.fcee(rotatedBoundary, upY, minPoint.cnzq(), maxPoint.cnzq(), GetCancelToken()));
				fill.avdz(segmentsUp);
				if (stopOnFirst && fill.__nf43e68959c89af6f2caac4a3() > 0)
				{
					return fill;
				}
				upY += spacing;
			}
		}
		// Base at or above the box mirrors the case above, stepping down from the first step below
		// maxY.
		if (basePoint.cnzs() >= maxPoint.cnzs())
		{
			stepsDown = (basePoint.cnzs() - maxPoint.cnzs()) / spacing;
			startDown = maxPoint.cnzs() - spacing * (1d - (stepsDown - (long)stepsDown));
			double startDistanceDown = System.Math.Abs(minPoint.cnzs() - startDown);
			downY = startDown;
			while (downY > minPoint.cnzs() + 1E-05)
			{
				if (System.Math.Abs(minPoint.cnzs() - downY) > startDistanceDown && !reversed)
				{
					spacing *= -1d;
					reversed = true;
				}
				GeometryResult[] segmentsDown = CreateLineSegments(rotation, matrix, HatchGeometryHelper.fcee(rotatedBoundary, downY, minPoint.cnzq(), maxPoint.cnzq(), GetCancelToken()));
				fill.avdz(segmentsDown);
				if (stopOnFirst && fill.__nf43e68959c89af6f2caac4a3() > 0)
				{
					return fill;
				}
				downY -= spacing;
			}
		}
		// Base strictly inside. After spacing is made positive, lines run from the base up to maxY
		// and from one spacing below the base down to minY, so the base line is drawn once.
		if (basePoint.cnzs() > minPoint.cnzs() && basePoint.cnzs() < maxPoint.cnzs())
		{
			spacing = System.Math.Abs(spacing);
			forwardY = basePoint.cnzs();
			while (forwardY < maxPoint.cnzs() - 1E-05)
			{
				GeometryResult[] segmentsForward = CreateLineSegments(rotation, matrix, HatchGeometryHelper.fcee(rotatedBoundary, forwardY, minPoint.cnzq(), maxPoint.cnzq(), GetCancelToken()));
				fill.avdz(segmentsForward);
				if (stopOnFirst && fill.__nf43e68959c89af6f2caac4a3() > 0)
				{
					return fill;
				}
				forwardY += spacing;
			}
			backwardY = basePoint.cnzs() - spacing;
			while (backwardY > minPoint.cnzs() + 1E-05)
			{
				GeometryResult[] segmentsBackward = CreateLineSegments(rotation, matrix, HatchGeometryHelper.fcee(rotatedBoundary, backwardY, minPoint.cnzq(), maxPoint.cnzq(), GetCancelToken()));
				fill.avdz(segmentsBackward);
				if (stopOnFirst && fill.__nf43e68959c89af6f2caac4a3() > 0)
				{
					return fill;
				}
				backwardY -= spacing;
			}
		}
		return fill;
	}
	/// <summary>
	/// Treats the points as pairs (0-1, 2-3, ...) and ignores an odd last point. Both ends of each
	/// pair are mapped through fcea with the rotation, matrix and quality before being stored in a
	/// new segment, and cancellation is checked after each pair.
	/// </summary>
	private GeometryResult[] CreateLineSegments(RotationMatrix rotation, ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix matrix, System.Collections.Generic.List<PointD> linePoints)
	{
		System.Collections.Generic.List<GeometryResult> results = new System.Collections.Generic.List<GeometryResult>();
		for (int index = 0; index < linePoints.Count - 1; index += 2)
		{
			GeometryHelper segment = new GeometryHelper();
			results.Add((GeometryResult)segment);
			PointD start = HatchGeometryHelper.fcea(linePoints[index], rotation, matrix, GetQuality());
			PointD end = HatchGeometryHelper.fcea(linePoints[index + 1], rotation, matrix, GetQuality());
			segment.csip(start, end);
			GetCancelToken().ThrowIfCancellationRequested();
		}
		return results.ToArray();
	}
	/// <summary>
	/// Dashed hatch. It normalizes the dash list, works out the spacing and start point, fills a
	/// descriptor with all per-line state, and runs BuildDashedLines forward. If that pass reports
	/// that the other side may still hold lines, it runs again backward.
	/// </summary>
	internal HatchFill BuildDashedPattern(double angle, CadBlockRecord blockRecord, ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData data, PointD origin, double dashCount, ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix matrix, System.Collections.Generic.List<PointD> boundary, bool clipped, bool stopOnFirst, ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint basePoint)
	{
		double spacing;
		double[] dashes;
		double relativeAngle = angle - data.LineAngle;
		dashes = new double[System.Math.Max(2, data.DashLengths.Count)];
		int index;
		PointD rotatedOffset;
		PointD rotatedBase;
		HatchGeometryHelper.PatternDescriptor descriptor;
		double patternLength = 0d;
		double leadingGap = 0d;
		int skip = 0;
		// A leading gap is moved to the end so the list starts with a dash, and all stored lengths
		// are absolute. For example, -2, 5, -3 becomes 5, 3, 2 with pattern length 10; the gap is
		// also kept as the phase offset.
		if (data.DashLengths[0] < 0d)
		{
			leadingGap = -data.DashLengths[0];
			skip = 1;
			dashes[data.DashLengths.Count - 1] = leadingGap;
			patternLength = leadingGap;
		}
		for (index = 0; index < data.DashLengths.Count - skip; index++)
		{
			dashes[index] = System.Math.Abs(data.DashLengths[index + skip]);
			patternLength += dashes[index];
		}
		// With a leading gap and DashLengthCount of 3 or 5, the last two entries (both gaps) are
		// merged, leaving two or four entries. For example, 5, 3, 2 becomes 5, 5.
		if (data.DashLengths[0] < 0d)
		{
			if (data.DashLengthCount == 3 || data.DashLengthCount == 5)
			{
				dashes[data.DashLengthCount - 2] += dashes[data.DashLengthCount - 1];
				System.Array.Resize<double>(ref dashes, data.DashLengthCount - 1);
			}
		}
		// Spacing is the Y part of the offset rotated by the relative angle, clamped as in
		// Generate. At relative angles of -90 and -270, the raw Y or X part of the rotated offset
		// is used instead.
		rotatedOffset = GeometryMath.dhqw(new PointD(data.LineOffset.X, data.LineOffset.Y), relativeAngle, new PointD(0d, 0d), true);
		spacing = rotatedOffset.cnzs();
		bool isNegative = spacing < 0d;
		spacing = System.Math.Max(System.Math.Abs(spacing), (double)System.Math.Abs(0.0001f));
		if (isNegative)
		{
			spacing = -spacing;
		}
		if (System.Math.Abs(relativeAngle + 90d) < 9.999999747378752E-05)
		{
			spacing = rotatedOffset.cnzs();
		}
		if (System.Math.Abs(relativeAngle + 270d) < 9.999999747378752E-05)
		{
			spacing = rotatedOffset.cnzq();
		}
		// The base point rotated by the relative angle about the pattern origin is the start of
		// the first line.
		rotatedBase = new PointD(basePoint.X, basePoint.Y);
		if (dashes.Length != 0)
		{
			rotatedBase = GeometryMath.dhqw(rotatedBase, relativeAngle, origin, true);
		}
		PointD start = new PointD(rotatedBase.cnzq(), rotatedBase.cnzs());
		HatchFill fill;
		RotationMatrix rotation;
		int count = (int)dashCount;
		double totalLength = dashCount * patternLength;
		fill = new HatchFill(EntityConverter2.bcyn(blockRecord));
		rotation = new RotationMatrix();
		// Built from the negated relative angle about the same origin the boundary is rotated
		// around below, so it maps line-frame points back.
		rotation.atvm(-relativeAngle, origin);
		System.Collections.Generic.List<PointD> rotatedBoundary;
		PointD minPoint;
		PointD maxPoint;
		rotatedBoundary = HatchGeometryHelper.fcei(boundary, relativeAngle, origin, true, out minPoint, out maxPoint);
		// Holds block, rotated boundary, angle, box X range, current line Y, start, total length,
		// dashes, leading gap, rotation, matrix, offset, spacing, line count, direction 1 and the
		// polyline flag. BuildDashedLines advances the Y as it goes.
		HatchGeometryHelper.PatternDescriptor newDescriptor = new HatchGeometryHelper.PatternDescriptor();
		newDescriptor.fcgm(blockRecord);
		newDescriptor.fcgo(rotatedBoundary);
		newDescriptor.fcgq(angle);
		newDescriptor.fcgs(minPoint.cnzq());
		newDescriptor.fcgu(basePoint.Y);
		newDescriptor.fcgw(maxPoint.cnzq());
		newDescriptor.fcgy(start);
		newDescriptor.fcha(totalLength);
		newDescriptor.fchc(dashes);
		newDescriptor.fche(leadingGap);
		newDescriptor.fchg(rotation);
		newDescriptor.fchi(matrix);
		newDescriptor.fchk(rotatedOffset);
		newDescriptor.fchm(spacing);
		newDescriptor.fcho(count);
		newDescriptor.fchq(1);
		newDescriptor.fchs(clipped);
		descriptor = newDescriptor;
		bool needsReverse;
		fill.avdz(BuildDashedLines(descriptor, stopOnFirst, out needsReverse));
		// The second pass starts one offset behind the first line and one spacing lower, with
		// direction -1, so it covers the side the first pass did not. Its own reverse result is
		// ignored.
		if (needsReverse)
		{
			start = new PointD(rotatedBase.cnzq() - rotatedOffset.cnzq(), rotatedBase.cnzs() - rotatedOffset.cnzs());
			descriptor.fcgu(descriptor.fcgt() - spacing);
			descriptor.fcgy(start);
			descriptor.fchq(-1);
			fill.avdz(BuildDashedLines(descriptor, stopOnFirst, out needsReverse));
		}
		return fill;
	}
	/// <summary>
	/// Steps up to the descriptor's line count, moving by the offset times the direction each time,
	/// and collects dash geometry for every line that crosses the boundary. The reverse output
	/// tells the caller whether a pass in the other direction is worth running.
	/// </summary>
	private GeometryResult[] BuildDashedLines(HatchGeometryHelper.PatternDescriptor descriptor, bool stopOnFirst, out bool reverse)
	{
		PointD lineEnd;
		PointD lineStart;
		int index;
		double originX;
		double originY;
		System.Collections.Generic.List<GeometryResult> results;
		double distance;
		bool hasIntersections = false;
		results = new System.Collections.Generic.List<GeometryResult>();
		double radians = GeometryUtils.ayiw(descriptor.fcgp());
		double firstDistance;
		int direction;
		int firstEmpty;
		double sin = System.Math.Sin(radians);
		double cos = System.Math.Cos(radians);
		double[] xs;
		double[] ys;
		double centerX;
		double centerY;
		System.Collections.Generic.List<PointD> intersections;
		int sign = HatchGeometryHelper.fcdz(descriptor.fcgp());
		double dashScale = HatchGeometryHelper.fcdy(descriptor.fchb());
		double sumX = 0d;
		double sumY = 0d;
		// fcdw returns the boundary's X and Y arrays and reports coordinates to the callback. The
		// callback's sums give the centre used for the direction test.
		System.Collections.Generic.KeyValuePair<double[], double[]> bounds = HatchGeometryHelper.fcdw(descriptor.fcgn(), new DoublePairAction<double, double>((addX, addY) =>
		{
			sumX += addX;
			sumY += addY;
		}));
		xs = bounds.Key;
		ys = bounds.Value;
		centerX = sumX / xs.Length;
		centerY = sumY / ys.Length;
		originX = descriptor.fcgx().cnzq();
		originY = descriptor.fcgx().cnzs();
		firstDistance = 0d;
		direction = descriptor.fchp();
		// Ends up as the index after the first line that hit the boundary, or stays int.MaxValue
		// if no line did.
		firstEmpty = int.MaxValue;
		index = 0;
		for (; index < descriptor.fchn(); index++)
		{
			// Each line runs from the box's min X to max X at the current Y, turned by the angle's
			// sine and cosine about the moving origin, then shifted so its start sits on the
			// origin. fced then places both ends using the negated total length, the second end
			// also scaled by the sign from fcdz.
			lineStart = GeometryMath.dhqw(descriptor.fcgr(), descriptor.fcgt(), sin, cos, originX, originY);
			lineEnd = GeometryMath.dhqw(descriptor.fcgv(), descriptor.fcgt(), sin, cos, originX, originY);
			lineEnd.cnzr(lineEnd.cnzq() + (originX - lineStart.cnzq()));
			lineEnd.cnzt(lineEnd.cnzs() + (originY - lineStart.cnzs()));
			lineStart = HatchGeometryHelper.fced(originX, originY, lineEnd.cnzq(), lineEnd.cnzs(), -descriptor.fcgz());
			lineEnd = HatchGeometryHelper.fced(lineEnd.cnzq(), lineEnd.cnzs(), lineStart.cnzq(), lineStart.cnzs(), -descriptor.fcgz() * sign);
			if (index == 0)
			{
				distance = GeometryUtils.ayje(centerX, centerY, lineStart.cnzq(), lineStart.cnzs(), lineEnd.cnzq(), lineEnd.cnzs());
				firstDistance = distance;
			}
			else if (index == 1)
			{
				distance = GeometryUtils.ayje(centerX, centerY, lineStart.cnzq(), lineStart.cnzs(), lineEnd.cnzq(), lineEnd.cnzs());
				if (System.Math.Abs(distance) > System.Math.Abs(firstDistance) && !hasIntersections && System.Math.Sign(distance) == System.Math.Sign(firstDistance))
				{
					reverse = true;
					return results.ToArray();
				}
			}
			intersections = HatchGeometryHelper.fcef(xs, ys, lineStart.cnzq(), lineStart.cnzs(), lineEnd.cnzq(), lineEnd.cnzs(), GetCancelToken());
			// Once a line has hit, the first line that misses ends the pass, because the lines
			// have left the boundary.
			if (hasIntersections)
			{
				firstEmpty = System.Math.Min(firstEmpty, index);
				if (intersections.Count == 0)
				{
					break;
				}
			}
			// Moves to the next line: the origin by the offset and the Y by the spacing, both
			// times the direction.
			hasIntersections = AppendSegments(descriptor, intersections, lineStart, lineEnd, results, dashScale);
			originX += direction * descriptor.fchj().cnzq();
			originY += direction * descriptor.fchj().cnzs();
			descriptor.fcgu(descriptor.fcgt() + direction * descriptor.fchl());
			if (stopOnFirst && results.Count > 0)
			{
				reverse = false;
				return results.ToArray();
			}
			ThrowIfCancelled();
		}
		reverse = firstEmpty == 1 || index == descriptor.fchn();
		return results.ToArray();
	}
	/// <summary>
	/// Returns true when the line crossed the boundary at all, even if no dash lands inside. The
	/// dash phase origin is the point fced gives along the line for the leading gap, and crossings
	/// are taken in pairs as inside spans.
	/// </summary>
	private bool AppendSegments(HatchGeometryHelper.PatternDescriptor descriptor, System.Collections.Generic.List<PointD> intersections, PointD lineStart, PointD lineEnd, System.Collections.Generic.List<GeometryResult> results, double dashScale)
	{
		bool appended = false;
		if (intersections.Count > 0)
		{
			appended = true;
			PointD origin = HatchGeometryHelper.fced(lineStart.cnzq(), lineStart.cnzs(), lineEnd.cnzq(), lineEnd.cnzs(), descriptor.fchd());
			for (int index = 0; index < intersections.Count - 1; index += 2)
			{
				results.AddRange(EnumerateSegments(descriptor, descriptor.fchr(), lineStart, lineEnd, intersections[index], intersections[index + 1], dashScale, origin));
				ThrowIfCancelled();
			}
		}
		return appended;
	}
	/// <summary>
	/// fceb lays the dash pattern over one span and returns dash end points. The iterator is lazy,
	/// but AppendSegments consumes it at once through AddRange. With the polyline flag set, and
	/// unless the fill mode is Segments, the span becomes one dashed polyline; otherwise each point
	/// pair becomes a segment.
	/// </summary>
	private System.Collections.Generic.IEnumerable<GeometryResult> EnumerateSegments(HatchGeometryHelper.PatternDescriptor descriptor, bool asPolyline, PointD lineStart, PointD lineEnd, PointD segmentStart, PointD segmentEnd, double dashScale, PointD origin)
	{
		System.Collections.Generic.List<PointD> dashPoints = HatchGeometryHelper.fceb(lineStart, lineEnd, segmentStart, segmentEnd, descriptor.fchb(), dashScale, descriptor.fchd(), origin, GetCancelToken());
		if (dashPoints.Count <= 0)
		{
			yield break;
		}
		if (asPolyline && GetFillMode() != FillStyle.Segments)
		{
			yield return CreateDashedPolyline(descriptor.fchf(), dashPoints, descriptor.fcgl(), descriptor.fchh(), descriptor.fchb(), GetQuality());
			yield break;
		}
		foreach (GeometryResult segment in CreateLineSegments(descriptor.fchf(), descriptor.fchh(), dashPoints))
		{
			yield return segment;
		}
	}
	/// <summary>
	/// Draws a span as one two-point polyline whose pen carries the dash pattern, instead of one
	/// segment per dash.
	/// </summary>
	private HatchFill CreateDashedPolyline(RotationMatrix rotation, System.Collections.Generic.List<PointD> dashPoints, CadBlockRecord blockRecord, ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix matrix, double[] dashes, ZenviNor.ImageOptions.RasterizationQualityValue rasterQuality)
	{
		HatchFill fill = new HatchFill();
		fill.__n6e22efb9a50a07d6295eda87(EntityConverter2.bcyn(blockRecord));
		float dashLength;
		float firstLength;
		int index;
		int patternIndex;
		GeometryHelper polyline = new GeometryHelper();
		fill.__nec252819bd07980090cbd87f(polyline);
		float gapLength;
		float[] pattern;
		bool dashFound;
		bool gapFound;
		bool isScaled = false;
		firstLength = 0f;
		double scaledLength;
		PointD firstPoint;
		// Compares the first piece's length with and without the matrix. A difference over 0.0001
		// means the matrix scales lengths, so the pattern must be converted too.
		if (dashPoints.Count > 1)
		{
			PointD first = HatchGeometryHelper.fcea(dashPoints[0], rotation, matrix, rasterQuality);
			PointD second = HatchGeometryHelper.fcea(dashPoints[1], rotation, matrix, rasterQuality);
			firstLength = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(first), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(second));
			PointD firstUnscaled = HatchGeometryHelper.fcea(dashPoints[0], rotation, null, rasterQuality);
			PointD secondUnscaled = HatchGeometryHelper.fcea(dashPoints[1], rotation, null, rasterQuality);
			if (System.Math.Abs((float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(firstUnscaled), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(secondUnscaled)) - firstLength) > 0.0001f)
			{
				isScaled = true;
			}
		}
		dashLength = (float)dashes[0];
		gapLength = (float)dashes[1];
		// Finds the first piece whose unscaled length matches the dash within 0.0001, and
		// separately the gap, and takes its scaled length. For example, a dash of 5 drawn as 10
		// becomes 10. A value with no match stays unscaled.
		if (isScaled)
		{
			dashFound = false;
			gapFound = false;
			for (index = 0; index < dashPoints.Count - 1; index++)
			{
				PointD current = HatchGeometryHelper.fcea(dashPoints[index], rotation, matrix, rasterQuality);
				PointD next = HatchGeometryHelper.fcea(dashPoints[index + 1], rotation, matrix, rasterQuality);
				PointD currentUnscaled = HatchGeometryHelper.fcea(dashPoints[index], rotation, null, rasterQuality);
				PointD nextUnscaled = HatchGeometryHelper.fcea(dashPoints[index + 1], rotation, null, rasterQuality);
				scaledLength = ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(current), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(next));
				double unscaledLength = ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(currentUnscaled), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(nextUnscaled));
				if (System.Math.Abs(unscaledLength - dashLength) < 9.999999747378752E-05 && !dashFound)
				{
					dashLength = (float)scaledLength;
					dashFound = true;
				}
				if (System.Math.Abs(unscaledLength - gapLength) < 9.999999747378752E-05 && !gapFound)
				{
					gapLength = (float)scaledLength;
					gapFound = true;
				}
				if (dashFound & gapFound)
				{
					break;
				}
			}
		}
		// The pen pattern is set only when there are more than two points.
		if (dashPoints.Count > 2)
		{
			// With round caps, lengths are divided by the pen width (at least 1), the dash is
			// shortened by one unit and the gap lengthened by one.
			if (fill.__n6cbb902164d4a2e6d8c9a2df().arfc() == EndCapStyle.Round || fill.__n6cbb902164d4a2e6d8c9a2df().arfe() == EndCapStyle.Round)
			{
				pattern = new float[] { dashLength, gapLength };
				float width = System.Math.Max(fill.__n6cbb902164d4a2e6d8c9a2df().arey(), 1f);
				for (patternIndex = 0; patternIndex < pattern.Length; patternIndex++)
				{
					// Example: a dash of 5 and a gap of 3 at width 2 become 1.5 and 2.5.
					pattern[patternIndex] = pattern[patternIndex] / width + (patternIndex % 2 != 0 ? 1 : -1);
				}
				fill.__n6cbb902164d4a2e6d8c9a2df().arft(pattern);
			}
			else
			{
				fill.__n6cbb902164d4a2e6d8c9a2df().arft(new float[] { dashLength, gapLength });
			}
		}
		// Sorting with fcel finds the span's end points, and the polyline runs between them. If
		// the first two sorted points share an X within 0.0001, the direction follows whichever
		// end lies nearer in Y to the original first point, and firstLength is re-measured from
		// that end's first piece.
		if (dashLength > 0f)
		{
			firstPoint = new PointD(dashPoints[0].cnzq(), dashPoints[0].cnzs());
			dashPoints.Sort(new System.Comparison<PointD>(HatchGeometryHelper.fcel));
			if (System.Math.Abs(dashPoints[0].cnzq() - dashPoints[1].cnzq()) < 9.999999747378752E-05)
			{
				if (System.Math.Abs(firstPoint.cnzs() - dashPoints[0].cnzs()) > System.Math.Abs(firstPoint.cnzs() - dashPoints[dashPoints.Count - 1].cnzs()))
				{
					polyline.csip(HatchGeometryHelper.fcea(dashPoints[dashPoints.Count - 1], rotation, matrix, rasterQuality), HatchGeometryHelper.fcea(dashPoints[0], rotation, matrix, rasterQuality));
					PointD last = HatchGeometryHelper.fcea(dashPoints[dashPoints.Count - 1], rotation, matrix, rasterQuality);
					PointD beforeLast = HatchGeometryHelper.fcea(dashPoints[dashPoints.Count - 2], rotation, matrix, rasterQuality);
					firstLength = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(last), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(beforeLast));
					// Passes to arfn the part of a full dash that the first piece lacks; for
					// example, dash 5 and a first piece of 2 give 3.
					fill.__n6cbb902164d4a2e6d8c9a2df().arfn(dashLength - firstLength);
				}
				else
				{
					polyline.csip(HatchGeometryHelper.fcea(dashPoints[0], rotation, matrix, rasterQuality), HatchGeometryHelper.fcea(dashPoints[dashPoints.Count - 1], rotation, matrix, rasterQuality));
					PointD first = HatchGeometryHelper.fcea(dashPoints[0], rotation, matrix, rasterQuality);
					PointD second = HatchGeometryHelper.fcea(dashPoints[1], rotation, matrix, rasterQuality);
					firstLength = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(first), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(second));
					fill.__n6cbb902164d4a2e6d8c9a2df().arfn(dashLength - firstLength);
				}
			}
			else
			{
				// Here firstLength stays as measured from the unsorted first two points.
				polyline.csip(HatchGeometryHelper.fcea(dashPoints[0], rotation, matrix, rasterQuality), HatchGeometryHelper.fcea(dashPoints[dashPoints.Count - 1], rotation, matrix, rasterQuality));
				fill.__n6cbb902164d4a2e6d8c9a2df().arfn(dashLength - firstLength);
			}
		}
		return fill;
	}
	/// <summary>
	/// Throws OperationCanceledException when the builder's token is cancelled; inside Generate
	/// this is caught and written to the console.
	/// </summary>
	internal void ThrowIfCancelled()
	{
		GetCancelToken().ThrowIfCancellationRequested();
	}
}
