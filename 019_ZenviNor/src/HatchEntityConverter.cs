/*
 * Turns a CAD hatch into renderable groups: a filled boundary shape, plus hatch pattern lines
 * clipped to the hatch boundaries. Boundary loops are collected per boundary path container. Each
 * pattern definition becomes a PatternLine, which describes an infinite family of parallel copies.
 * Every boundary edge is tested against that family: TryIntersectLine and GetScanRange find which
 * copies cross the edge, and FindIntersection computes the crossing points. The points are grouped
 * by copy index. ComputeFillSegments then sorts each copy's points and picks inside spans by a
 * depth walk chosen by the hatch style, and CreateFillSegment cuts those spans into dashes. Dash
 * pieces share one pen group, while tails after a dash-period reset go into groups keyed by their
 * dash offset array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class HatchEntityConverter : EntityRendererBase
{
	public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType()
	{
		return ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.HATCH;
	}

	/// <summary>
	/// Any exception, including a cast failure for a non-hatch entity, is swallowed and an empty
	/// node is returned. Null is returned only when BuildHatchFills rejects the hatch.
	/// </summary>
	public override NodeBase5 Convert(
		ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity,
		CadRenderer renderer,
		TransformEntry transform)
	{
		VisitableNode2 result = new VisitableNode2();
		try
		{
			ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch = (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch)entity;
			ShapeGroup extendedData;
			// The renderer's own transform is the matrix used to project output points.
			// BuildHatchFills separately builds the extrusion matrix used while collecting
			// boundary points.
			NodeBase5[] fills = BuildHatchFills(hatch, renderer, transform, renderer.GetTransform(), out extendedData);
			if (fills == null)
			{
				return null;
			}

			result.AddChildren(fills);
			if (extendedData != null)
			{
				result.SetNestedEntity(extendedData);
			}
		}
		catch (Exception)
		{
		}

		return result;
	}

	/// <summary>
	/// Flattens every boundary loop into a single list in boundary order. The points stay in the
	/// extrusion space used for collection and are not projected by the renderer transform. If
	/// collecting the loops throws, the result is empty.
	/// </summary>
	public override List<Vector3D2> GetPoints(
		ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity,
		CadRenderer renderer)
	{
		List<Vector3D2> result = new List<Vector3D2>();
		try
		{
			// Built the same way as in BuildHatchFills and GetPointLoops, so all three read
			// boundary points in the same coordinate space.
			Matrix4 normalVector = Matrix4.Translation(1d, -1d, 1d) * ViewTransformBuilder.CreateExtrusionMatrix(((ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch)entity).ExtrusionDirection);
			foreach (KeyValuePair<int, List<List<Vector3D2>>> boundary in GetBoundaryLoops((ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch)entity, renderer, normalVector))
			{
				foreach (List<Vector3D2> loop in boundary.Value)
				{
					result.AddRange(loop);
				}
			}
		}
		catch (Exception)
		{
		}

		return result;
	}

	/// <summary>
	/// Produces up to three kinds of children. The first is a boundary group carrying a fill. The
	/// second is one group of pattern pieces drawn with a plain pen. The third is one group per
	/// distinct dash offset array, holding the dashed tails. Returns null only for the
	/// pattern-definition limit below. An empty array is possible when neither the boundary fill
	/// nor any pattern line applies.
	/// </summary>
	internal NodeBase5[] BuildHatchFills(
		ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch,
		CadRenderer renderer,
		TransformEntry transform,
		Matrix4 normalVector,
		out ShapeGroup extendedData)
	{
		// Hatches declaring more than 1000 pattern definitions are rejected, and Convert turns
		// this null into a null node.
		if (hatch.NumberOfPatternDefinitions > 1000)
		{
			extendedData = null;
			return null;
		}

		extendedData = null;

		Matrix4 extrusion = Matrix4.Translation(1d, -1d, 1d) * ViewTransformBuilder.CreateExtrusionMatrix(hatch.ExtrusionDirection);
		// Gradient output requires all three flags at once. It is further restricted below to the
		// vector backend with the UseObjectColor draw type.
		bool isGradient = hatch.SolidOrGradient == 1 && hatch.GradientType == 0 && hatch.GradientColorsType == 2;
		// Solid hatches take their color from the transform's owner. Other hatches use
		// GetHatchColor, which falls back to the background color.
		ArgbColor3 color = hatch.SolidFillFlag == 1 ? transform.GetOwner() : GetHatchColor(hatch, renderer);
		Dictionary<int, List<List<Vector3D2>>> boundaryLoops = GetBoundaryLoops(hatch, renderer, extrusion);
		List<ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData> patternDefinitions = hatch.PatternDefinitions;
		List<ContainerElement> fills = new List<ContainerElement>();
		// Without rasterization options the hatch quality counts as Low, which forces the simple
		// pattern path below.
		ZenviNor.ImageOptions.RasterizationQualityValue quality = renderer.GetRasterizationOptions() == null
			? ZenviNor.ImageOptions.RasterizationQualityValue.Low
			: renderer.GetRasterizationOptions().Quality.Hatch;
		// The half-tone mode applies only to the pattern whose name matches this resource string.
		// It also needs either low hatch quality or the vector backend.
		bool useHalfTone = hatch.PatternName == ResourceStrings2.GetString(-923308610)
			&& (quality == ZenviNor.ImageOptions.RasterizationQualityValue.Low || renderer.renderBackend == FillMode.Vector);
		// A hatch with no pattern definitions, or any hatch at low quality, is drawn with a single
		// pattern fill from HatchFactory instead of relying only on computed pattern lines.
		bool useSimplePattern = hatch.PatternDefinitions.Count == 0 || quality == ZenviNor.ImageOptions.RasterizationQualityValue.Low;
		// The boundary shape is emitted when it would be visible or when a simplified mode needs
		// it. For example, a patterned hatch whose color equals the background, at high quality on
		// a raster backend, gets no boundary group; only its pattern lines are drawn.
		if ((color != renderer.GetBackgroundColor() || hatch.SolidFillFlag == 1) || useSimplePattern || useHalfTone)
		{
			ShapeGroup boundaryGroup = new ShapeGroup();
			List<Vector3D2> boundaryPoints;
			// boundaryPoints receives every projected boundary point so the gradient branch can
			// take their bounding box.
			PathGeometry3[] boundaryPaths = BuildBoundaryPaths(boundaryLoops, normalVector, renderer.GetRasterizationQuality(), out boundaryPoints, false);
			boundaryGroup.AddChildren(boundaryPaths);

			if (isGradient
				&& renderer.renderBackend == FillMode.Vector
				&& renderer.GetRasterizationOptions() != null
				&& renderer.GetRasterizationOptions().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseObjectColor)
			{
				boundaryGroup.SetFill(
					HatchFactory.CreateHatchFromBoundary(
						hatch,
						renderer.GetZoom(),
						CadLayoutRenderer.GetMinMaxBounds(boundaryPoints),
						color
					)
				);
			}
			else if (!(useSimplePattern || useHalfTone))
			{
				// Plain color fill: reached when neither simplified mode applies, such as a solid
				// hatch or a non-background color at normal quality.
				boundaryGroup.SetFill(new SolidFill(color));
			}
			else
			{
				// When both modes hold, SetFill is called twice and the HatchFactory pattern is
				// set last.
				if (useHalfTone)
				{
					boundaryGroup.SetFill(new HatchEntityAdapter(HatchStyle2.Percent50, transform.GetOwner(), color));
				}

				if (useSimplePattern)
				{
					boundaryGroup.SetFill(HatchFactory.CreateHatchPattern(hatch.PatternName, hatch.HatchAngle, transform.GetOwner(), color, hatch.SolidFillFlag == 1));
				}
			}

			fills.Add(boundaryGroup);
		}

		// lines collects every dash piece and continuous span under one pen. dashedGroups collects
		// dashed tails, one group per dash offset array.
		ShapeGroup lines = new ShapeGroup();
		Dictionary<HatchColorKey, ShapeGroup> dashedGroups = new Dictionary<HatchColorKey, ShapeGroup>();
		// The centroid is the centre of the boundary bounding box. It is null when no boundary
		// point exists, and then no pattern lines are computed.
		Vector3D2 centroid = GetCentroid(boundaryLoops);
		if (centroid != null)
		{
			// Crossing points are keyed by the index of the parallel copy they lie on. The
			// dictionary is reused for each pattern definition and cleared after it.
			Dictionary<int, List<IntersectionPoint>> intersections = new Dictionary<int, List<IntersectionPoint>>();
			// BuildPatternLines may move every base point by whole line spacings toward the
			// centroid, which keeps the pattern the same but shortens the numbers involved.
			List<PatternLine> patternLines = BuildPatternLines(patternDefinitions, centroid);
			TransformEntry lineTransform = transform;
			for (int patternIndex = 0; patternIndex < patternLines.Count; patternIndex++)
			{
				PatternLine patternLine = patternLines[patternIndex];
				// The dash lengths are scaled into output space. The result is null when the
				// pattern line is continuous.
				float[] dashOffsets = ComputeDashOffsets(patternLine, normalVector);
				// The transform is replaced only for the named pattern; for every other pattern it
				// stays the caller's transform.
				lineTransform = AdjustPatternColor(dashOffsets, transform, hatch);

				foreach (KeyValuePair<int, List<List<Vector3D2>>> boundary in boundaryLoops)
				{
					for (int loopIndex = 0; loopIndex < boundary.Value.Count; loopIndex++)
					{
						List<Vector3D2> loop = boundary.Value[loopIndex];
						if (loop != null)
						{
							// Edges join consecutive points only. A closing edge exists only when
							// the loop repeats its first point, as closed polyline paths do.
							for (int pointIndex = 0; pointIndex < loop.Count - 1; pointIndex++)
							{
								// The boundary key becomes PatternIndex, and ComputeFillSegments
								// later uses it to index hatch.BoundaryPaths. The point index
								// becomes LineIndex.
								LineEquation edge = CreateLineEquation(
									loop[pointIndex],
									loop[pointIndex + 1],
									boundary.Key,
									pointIndex
								);

								double start;
								double end;
								// start and end are the fractional copy indices at the two edge
								// endpoints, and GetScanRange turns them into the whole indices of
								// the copies that cross. For example, 2.3 and 5.7 give copies 3 to
								// 5.
								if (TryIntersectLine(patternLine, edge, out start, out end))
								{
									int firstLine;
									int lastLine;
									GetScanRange(start, end, out firstLine, out lastLine);
									for (int lineIndex = firstLine; lineIndex <= lastLine; lineIndex++)
									{
										// Clipping to the segment drops crossings that lie on the
										// edge's infinite extension.
										AddIntersection(FindIntersection(patternLine, edge, lineIndex, true), intersections, lineIndex);
									}
								}
							}
						}
					}
				}

				// Each parallel copy is resolved on its own, from only the points found on it.
				foreach (KeyValuePair<int, List<IntersectionPoint>> linePoints in intersections)
				{
					AddBoundaryEdges(
						ComputeFillSegments(
							linePoints.Value, hatch.BoundaryPaths, hatch.HatchStyle,
							patternLine.Dashes, patternLine.DashPatternLength, normalVector, renderer.GetRasterizationQuality()
						),
						lines,
						dashedGroups,
						lineTransform,
						dashOffsets
					);
				}

				// Clearing prevents the next pattern definition's copies from mixing with points
				// of this one that share a copy index.
				intersections.Clear();
			}

			if (lines.ChildCount() > 0)
			{
				fills.Add(lines);
			}

			foreach (ShapeGroup dashedGroup in dashedGroups.Values)
			{
				if (dashedGroup.ChildCount() > 0)
				{
					fills.Add(dashedGroup);
				}
			}
		}

		return fills.ToArray();
	}

	/// <summary>
	/// For the named pattern with a non-empty dash array, returns a new TransformEntry built from
	/// the owner and one third of the summed dash offsets. For example, offsets {3, 1, 2} sum to 6
	/// and pass 2. Otherwise the given transform is returned unchanged.
	/// </summary>
	public TransformEntry AdjustPatternColor(float[] dashes, TransformEntry transform, ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch)
	{
		if (hatch.PatternName == ResourceStrings2.GetString(-923308610) && dashes != null && dashes.Length != 0)
		{
			float total = 0f;
			foreach (float dash in dashes)
			{
				total += dash;
			}
			transform = new TransformEntry(transform.GetOwner(), total / 3f);
		}
		return transform;
	}

	/// <summary>
	/// The pen of lines is set on the first call only, from that call's transform; later pattern
	/// definitions reuse it. Dash groups are looked up by array content, so pattern lines with
	/// equal offsets share one group and pen. When dashOffsets is null, CreateFillSegment produces
	/// no remainders, so nothing is lost by skipping the dashed group.
	/// </summary>
	public static void AddBoundaryEdges(
		List<FillSegment> segments,
		ShapeGroup lines,
		Dictionary<HatchColorKey, ShapeGroup> dashedGroups,
		TransformEntry transform,
		float[] dashOffsets)
	{
		if (lines.GetPen() == null)
		{
			lines.SetPen(DashPatternHelper.CreatePenForLine(transform));
		}

		// A null segment list, which ComputeFillSegments returns when nothing is filled, adds no
		// geometry, but the pen above has still been set.
		if (segments != null && segments.Count > 0)
		{
			ShapeGroup dashedGroup = null;
			if (dashOffsets != null)
			{
				HatchColorKey key = new HatchColorKey();
				key.Values = dashOffsets;
				if (!dashedGroups.TryGetValue(key, out dashedGroup))
				{
					dashedGroup = new ShapeGroup();
					dashedGroup.SetPen(DashPatternHelper.CreatePenForLine(transform));
					dashedGroup.GetPen().SetDashPattern(dashOffsets);
					dashedGroups.Add(key, dashedGroup);
				}
			}

			foreach (FillSegment segment in segments)
			{
				foreach (PathGeometry3 part in segment.Parts)
				{
					if (part != null)
					{
						lines.AddChild(part);
					}
				}

				if (segment.Remainder != null && dashedGroup != null)
				{
					dashedGroup.AddChild(segment.Remainder);
				}
			}
		}
	}

	/// <summary>
	/// Ignores a missing crossing. Otherwise appends the point to the list for its parallel copy
	/// index, creating that list on first use.
	/// </summary>
	public static void AddIntersection(IntersectionPoint? point, Dictionary<int, List<IntersectionPoint>> intersections, int lineIndex)
	{
		if (!point.HasValue)
		{
			return;
		}

		List<IntersectionPoint> points;
		if (!intersections.TryGetValue(lineIndex, out points))
		{
			points = new List<IntersectionPoint>();
			intersections.Add(lineIndex, points);
		}

		points.Add(point.Value);
	}

	/// <summary>
	/// Converts CAD dash lengths into an alternating on/off array that starts with an on length. In
	/// the input, positive values are dashes, negative values are gaps, and zero is a dot.
	/// Consecutive values of the same sign merge, and each dot becomes 1% of the total absolute
	/// length. Example: {0.5, -0.25, 0, -0.25} has total 1.0 and dot 0.01, giving {0.5, 0.25, 0.01,
	/// 0.25}. The extra 0.01 gives a scale of 1.01. dashPatternLength stays the unscaled total of
	/// 1.0.
	/// </summary>
	public static void ComputeDashPattern(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData pattern, out float[] dashes, out double dashPatternLength)
	{
		if (pattern.DashLengths.Count == 0)
		{
			// Without dash lengths the pattern line is drawn continuous
			dashes = null;
			dashPatternLength = 0d;
			return;
		}

		float dash;
		float extraLength;
		float lastDashLength;
		List<float> dashLengths = new List<float>();

		float patternLength = 0f;
		for (int i = 0; i < pattern.DashLengths.Count; i++)
		{
			patternLength += (float)Math.Abs(pattern.DashLengths[i]);
		}

		float dotLength = patternLength / 100f;
		lastDashLength = 0f;
		extraLength = 0f;
		for (int i = 0; i < pattern.DashLengths.Count; i++)
		{
			dash = (float)pattern.DashLengths[i];
			// A dot needs a visible length, and that added length is tracked so the scale below
			// can compensate.
			if (dash == 0f)
			{
				dash = dotLength;
				extraLength += dash;
			}

			// A pattern that opens with a gap gets a tiny leading dash, so the even positions of
			// the array are always the drawn parts.
			if (i == 0 && dash < 0f)
			{
				// Create an initial space
				dashLengths.Add(dotLength / 10f);
				extraLength += dotLength / 10f;
			}

			// A sign change closes the current run of dashes or gaps and starts the next one.
			if (lastDashLength > 0f && dash < 0f || lastDashLength < 0f && dash > 0f)
			{
				dashLengths.Add(Math.Abs(lastDashLength));
				lastDashLength = 0f;
			}

			lastDashLength += dash;
		}

		if (lastDashLength != 0f)
		{
			dashLengths.Add(Math.Abs(lastDashLength));
		}

		// An odd count would break the on/off pairing, so a tiny gap is appended.
		if (dashLengths.Count % 2 == 1)
		{
			dashLengths.Add(dotLength / 10f);
			extraLength += dotLength / 10f;
		}

		// The dash array is scaled by the ratio of the padded length to the original length, using
		// DashPatternHelper.ScaleDashes.
		float scale = (patternLength + extraLength) / patternLength;
		float[] dashArray = dashLengths.ToArray();
		dashArray = DashPatternHelper.ScaleDashes(dashArray, scale);
		dashPatternLength = patternLength;
		dashes = dashArray;
	}

	/// <summary>
	/// Scales each dash length by how much the transform stretches the pattern direction. For
	/// example, a uniform scale of 2 turns {0.5, 0.25} into {1.0, 0.5}.
	/// </summary>
	public static float[] ComputeDashOffsets(PatternLine patternLine, Matrix4 transform)
	{
		if (patternLine.Dashes == null)
		{
			return null;
		}

		float[] result = new float[patternLine.Dashes.Length];
		Vector3D2 direction = new Vector3D2(patternLine.DirectionX, patternLine.DirectionY);
		Matrix4 scaling = (Matrix4)transform.Clone();
		double[,] elements = scaling.GetElements();
		// The translation entries are cleared so that only the linear part acts on the direction
		// vector. Its transformed length is then the scale factor.
		elements[0, 3] = 0d;
		scaling.GetElements()[1, 3] = 0d;
		double scale = GeometryMath.Distance(PointExtensions2.Transform(direction, scaling), new Vector3D2());
		for (int i = 0; i < patternLine.Dashes.Length; i++)
		{
			result[i] = (float)(scale * patternLine.Dashes[i]);
		}

		return result;
	}

	/// <summary>
	/// Returns the centre of the bounding box of all non-null loops, not an area centroid. Bounds
	/// from (0,0) to (10,4) give (5,2). Returns null when there are no points.
	/// </summary>
	public static Vector3D2 GetCentroid(Dictionary<int, List<List<Vector3D2>>> boundaryLoops)
	{
		List<Vector3D2> points = new List<Vector3D2>();
		foreach (KeyValuePair<int, List<List<Vector3D2>>> boundary in boundaryLoops)
		{
			foreach (List<Vector3D2> loop in boundary.Value)
			{
				if (loop != null)
				{
					points.AddRange(loop);
				}
			}
		}

		if (points.Count > 0)
		{
			List<Vector3D2> bounds = CadLayoutRenderer.GetMinMaxBounds(points);
			Vector3D2 size = new Vector3D2(bounds[1].GetX() - bounds[0].GetX(), bounds[1].GetY() - bounds[0].GetY());
			return new Vector3D2(bounds[0].GetX() + size.GetX() / 2d, bounds[0].GetY() + size.GetY() / 2d);
		}

		return null;
	}

	/// <summary>
	/// Casts a line from the centroid along the offset vector and meets it with copy 0 without
	/// clipping. Rounding the result to whole line spacings, and to whole dash periods along the
	/// direction, gives a shift that moves the base near the centroid. Because the shift is in
	/// whole steps, the drawn pattern is unchanged. For continuous lines the exact distance is used
	/// instead. When the two lines are parallel, a default-constructed point is returned.
	/// </summary>
	public ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint ComputeHatchOffset(PatternLine patternLine, Vector3D2 centroid)
	{
		LineEquation offsetLine = CreateLineFromPattern(patternLine, centroid);
		IntersectionPoint? intersection = FindIntersection(patternLine, offsetLine, 0, false);
		if (intersection.HasValue)
		{
			// Parameter divided by the offset length counts line spacings. For example, 25.2
			// rounds to 25.
			double lineCount = Math.Round(intersection.Value.Parameter / offsetLine.Length);
			double shiftX;
			double shiftY;
			if (patternLine.DashPatternLength != 0d)
			{
				double patternCount = Math.Round(intersection.Value.Distance / patternLine.DashPatternLength);
				shiftX = patternCount * patternLine.DashPatternLength * patternLine.DirectionX;
				shiftY = patternCount * patternLine.DashPatternLength * patternLine.DirectionY;
			}
			else
			{
				shiftX = patternLine.DirectionX * intersection.Value.Distance;
				shiftY = patternLine.DirectionY * intersection.Value.Distance;
			}

			double offsetX = lineCount * patternLine.OffsetX - shiftX;
			double offsetY = lineCount * patternLine.OffsetY - shiftY;
			return new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(-offsetX, -offsetY);
		}

		return new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint();
	}

	/// <summary>
	/// Creates one PatternLine per non-null definition. A shift is applied to all of them only when
	/// some definition's centroid distance, compared with its offset vector's length, is more than
	/// 1000 times larger. For example, offset length 0.1 with a distance of 500 gives a ratio of
	/// 5000.
	/// </summary>
	public List<PatternLine> BuildPatternLines(List<ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData> patternDefinitions, Vector3D2 centroid)
	{
		bool needsShift = false;
		foreach (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData definition in patternDefinitions)
		{
			if (definition == null)
			{
				continue;
			}

			double centroidDistance = GeometryMath.Distance(centroid, new Vector3D2(definition.LineOffset.X, definition.LineOffset.Y));
			double offsetLength = GeometryMath.Distance(new Vector3D2(), new Vector3D2(definition.LineOffset.X, definition.LineOffset.Y));
			if (!(centroidDistance / offsetLength > 1000d))
			{
				continue;
			}

			needsShift = true;
			break;
		}

		ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint shift = null;
		List<PatternLine> result = new List<PatternLine>();
		foreach (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData definition in patternDefinitions)
		{
			if (definition != null)
			{
				result.Add(CreatePatternLine(definition));
			}
		}

		// needsShift can only be set by a non-null definition, so result is non-empty here and
		// result[0] exists.
		if (needsShift)
		{
			PatternLine? reference = null;
			foreach (PatternLine line in result)
			{
				if (line.DashPatternLength != 0d)
				{
					reference = line;
					break;
				}
			}

			// With no dashed line available, the code looks for a pair of lines where one's offset
			// has a non-zero component along the other's direction. That component then serves as
			// the repeat length for the shift.
			if (!reference.HasValue)
			{
				bool found = false;
				for (int i = 0; i < result.Count; i++)
				{
					for (int j = 0; j < result.Count; j++)
					{
						if (i != j)
						{
							PatternLine first = result[i];
							PatternLine second = result[j];
							double projection = GeometryMath.ProjectOntoVector(
								new Vector3D2(second.OffsetX, second.OffsetY),
								new Vector3D2(first.DirectionX, first.DirectionY));
							// Adding 100 on both sides turns the tolerance comparison into a test
							// for a projection near zero.
							if (!GeometryUtils.AreApproximatelyEqual(projection + 100d, 100d, 1e-05))
							{
								PatternLine candidate = default(PatternLine);
								candidate.Index = first.Index;
								candidate.BaseX = first.BaseX;
								candidate.BaseY = first.BaseY;
								candidate.DirectionY = first.DirectionY;
								candidate.DirectionX = first.DirectionX;
								candidate.OffsetX = first.OffsetX;
								candidate.OffsetY = first.OffsetY;
								candidate.DashPatternLength = projection;
								reference = candidate;
								found = true;
								break;
							}
						}
					}

					if (found)
					{
						break;
					}
				}
			}

			if (!reference.HasValue)
			{
				reference = result[0];
			}

			shift = ComputeHatchOffset(reference.Value, centroid);
			if (shift != null)
			{
				for (int i = 0; i < result.Count; i++)
				{
					PatternLine line = result[i];
					// Every line is moved by the same vector, so the definitions keep their
					// alignment relative to each other.
					line.BaseX += shift.X;
					line.BaseY += shift.Y;
					result[i] = line;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Takes the crossings on one parallel copy and returns the spans to draw, or null when there
	/// are none. Points are sorted by distance along the pattern line. Each boundary's crossing
	/// count on the line is recorded. Where several points share a distance, the code keeps only
	/// the points from boundaries crossed more than once, unless no boundary in that group is.
	/// </summary>
	public static List<FillSegment> ComputeFillSegments(
		List<IntersectionPoint> points,
		List<ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchBoundaryPathContainer> contourPaths,
		short hatchStyle,
		float[] dashes,
		double dashPatternLength,
		Matrix4 normalVector,
		ZenviNor.ImageOptions.RasterizationQualityValue quality
	)
	{
		List<FillSegment> segments = new List<FillSegment>();
		IntersectionPoint[] sorted = points.OrderBy(point => point.Distance).ToArray();

		Dictionary<int, IndexRange> ranges = new Dictionary<int, IndexRange>();
		IndexRange range;
		for (int index = 0; index < sorted.Length; index++)
		{
			IntersectionPoint point = sorted[index];
			if (!ranges.TryGetValue(point.PatternIndex, out range))
			{
				range = new IndexRange();
				range.First = index;
				range.Count = 1;
				ranges[point.PatternIndex] = range;
			}
			else
			{
				range.Last = index;
				range.Count++;
			}
		}

		List<IntersectionPoint> filteredPoints = new List<IntersectionPoint>();
		for (int index = 0; index < sorted.Length; index++)
		{
			IntersectionPoint current = sorted[index];
			if (index == sorted.Length - 1)
			{
				filteredPoints.Add(current);
			}
			else if (sorted[index + 1].Distance != current.Distance)
			{
				// Single point at this distance
				filteredPoints.Add(current);
			}
			else
			{
				List<IntersectionPoint> sequence = new List<IntersectionPoint>();
				sequence.Add(current);
				index++;
				while (index < sorted.Length && sorted[index].Distance == current.Distance)
				{
					current = sorted[index];
					sequence.Add(current);
					index++;
				}

				bool hasRepeatedBoundary = false;
				foreach (IntersectionPoint point in sequence)
				{
					if (ranges[point.PatternIndex].Count > 1)
					{
						hasRepeatedBoundary = true;
						break;
					}
				}

				if (!hasRepeatedBoundary)
				{
					filteredPoints.AddRange(sequence);
				}
				else
				{
					foreach (IntersectionPoint point in sequence)
					{
						if (ranges[point.PatternIndex].Count > 1)
						{
							filteredPoints.Add(point);
						}
					}
				}

				// The inner while already moved past the group, so this undoes the for-loop's
				// increment.
				index--;
			}
		}

		sorted = filteredPoints.ToArray();
		// Fewer than two points cannot bound a span.
		if (sorted.Length < 2)
		{
			return null;
		}

		// An odd count cannot be paired, so one span from the first point to the last is drawn and
		// the inner points are ignored.
		if (sorted.Length % 2 != 0)
		{
			FillSegment segment = CreateFillSegment(sorted[0], sorted[sorted.Length - 1], dashes, dashPatternLength, normalVector, quality);
			if (segment != null)
			{
				segments.Add(segment);
			}
		}
		else
		{
			// Each point toggles whether the line is inside its boundary, and depth counts the
			// boundaries currently entered. While inside a boundary whose PathType has the 8 bit
			// set, nothing is filled. Style 0 fills at odd depth, style 1 only at depth 1, style 2
			// at any depth, and other style values fill nothing. For example, with an outer loop
			// and one island, style 0 fills the outer-to-island span and the island-to-outer span.
			bool[] insideBoundary = new bool[contourPaths.Count];
			int depth = 0;
			bool insideOuter = false;
			for (int index = 0; index < sorted.Length - 1; index++)
			{
				IntersectionPoint current = sorted[index];
				IntersectionPoint next = sorted[index + 1];
				// PatternIndex is the boundary key from GetBoundaryLoops, which is the position in
				// hatch.BoundaryPaths, so the index matches this list.
				ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchBoundaryPathContainer contourPath = contourPaths[current.PatternIndex];
				bool fill = false;
				insideBoundary[current.PatternIndex] = !insideBoundary[current.PatternIndex];
				if (insideBoundary[current.PatternIndex])
				{
					depth++;
					if ((contourPath.PathType & 8) == 8)
					{
						insideOuter = true;
					}
				}
				else
				{
					depth--;
					if ((contourPath.PathType & 8) == 8)
					{
						insideOuter = false;
					}
				}

				if (!insideOuter && depth > 0)
				{
					switch (hatchStyle)
					{
						case 0:
							if (depth % 2 != 0)
							{
								fill = true;
							}
							break;
						case 1:
							if (depth == 1)
							{
								fill = true;
							}
							break;
						case 2:
							if (depth >= 1)
							{
								fill = true;
							}
							break;
					}
				}

				if (fill)
				{
					FillSegment segment = CreateFillSegment(current, next, dashes, dashPatternLength, normalVector, quality);
					if (segment != null)
					{
						segments.Add(segment);
					}
				}
			}
		}

		if (segments.Count > 0)
		{
			return segments;
		}

		return null;
	}

	/// <summary>
	/// Builds the drawable pieces for a span from startPoint to endPoint, or returns null when the
	/// span has zero length. Without at least two dash entries, the span becomes one continuous
	/// line. Otherwise the dash phase is taken from the start distance. Dash pieces are emitted up
	/// to the next period boundary, and the rest of the span becomes Remainder for the dashed pen.
	/// </summary>
	public static FillSegment CreateFillSegment(IntersectionPoint startPoint, IntersectionPoint endPoint, float[] dashArray,
		double dashPatternLength, Matrix4 normalVector, ZenviNor.ImageOptions.RasterizationQualityValue precision)
	{
		double height = endPoint.Distance - startPoint.Distance;
		if (height == 0d)
		{
			return null;
		}

		Vector3D2 point1 = new Vector3D2(startPoint.X, startPoint.Y);
		Vector3D2 point = new Vector3D2(endPoint.X, endPoint.Y);

		FillSegment result = new FillSegment();
		if (dashArray == null || dashArray.Length < 2)
		{
			// Create a line as continuous
			point1 = ProjectTo2D(point1, normalVector, precision);
			point = ProjectTo2D(point, normalVector, precision);
			PointSequence3 sequence = new PointSequence3(point1, point);
			PathGeometry3 path = new PathGeometry3();
			path.AddChild(sequence);
			List<PathGeometry3> parts = new List<PathGeometry3>();
			parts.Add(path);
			result.Parts = parts;
			return result;
		}

		List<PathGeometry3> dashParts = new List<PathGeometry3>();
		result.Parts = dashParts;

		// Example: with a period of 10, a start distance of -23 gives -3, which is normalised to
		// 7.
		double lineEntityDashPatternStart = startPoint.Distance % dashPatternLength;
		if (lineEntityDashPatternStart < 0d)
		{
			// Reverse index occurrence - start from pattern end
			lineEntityDashPatternStart = dashPatternLength + lineEntityDashPatternStart;
		}

		// Length to trim until dash pattern reset
		double dashPatternModulusLength = dashPatternLength - lineEntityDashPatternStart;

		// With a phase of 7, the first period boundary is 3 units in. A longer span hands
		// everything past that point to Remainder; otherwise the whole span is handled here.
		if (dashPatternModulusLength < height)
		{
			Vector3D2 offset = ProjectTo2D(
				GeometryMath.PointAlongLine(point1, point, dashPatternModulusLength), normalVector, precision
			);

			Vector3D2 endProjected = ProjectTo2D(point, normalVector, precision);
			PointSequence3 preOffset = new PointSequence3(offset, endProjected);
			PathGeometry3 remainder = new PathGeometry3();
			remainder.AddChild(preOffset);
			result.Remainder = remainder;
		}
		else
		{
			dashPatternModulusLength = height;
		}

		// Restore modulus shift for full length counting
		dashPatternModulusLength += lineEntityDashPatternStart;

		// The loop walks dash boundaries in pattern coordinates. Pieces ending before the phase
		// are skipped, and drawn pieces are clipped at the limit. Example: dashes {4, 6}, phase 2,
		// span height 5 gives a limit of 7. The first dash yields one piece from 0 to 2 along the
		// span; the gap then reaches 10 and ends the walk.
		double lineDashPatternIterationStart = 0d;
		double lineDashPatternIterationEnd = lineEntityDashPatternStart;
		for (int i = 0; i < dashArray.Length; i++)
		{
			lineDashPatternIterationStart += dashArray[i];
			if (lineDashPatternIterationStart > lineDashPatternIterationEnd)
			{
				if (i % 2 == 0)
				{
					// Dashed pattern
					Vector3D2 dashStart = GeometryMath.PointAlongLine(point1, point, lineDashPatternIterationEnd - lineEntityDashPatternStart);
					double modulusEndShifted =
						lineDashPatternIterationStart >= dashPatternModulusLength
							? dashPatternModulusLength
							: lineDashPatternIterationStart;

					Vector3D2 dashEnd = GeometryMath.PointAlongLine(point1, point, modulusEndShifted - lineEntityDashPatternStart);

					dashStart = ProjectTo2D(dashStart, normalVector, precision);
					dashEnd = ProjectTo2D(dashEnd, normalVector, precision);
					PointSequence3 dashSequence = new PointSequence3(dashStart, dashEnd);
					PathGeometry3 dash = new PathGeometry3();
					dash.AddChild(dashSequence);
					result.Parts.Add(dash);
				}

				lineDashPatternIterationEnd = lineDashPatternIterationStart;
			}

			if (lineDashPatternIterationEnd >= dashPatternModulusLength)
			{
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Projects with ProjectPoint and then sets Z to zero.
	/// </summary>
	private static Vector3D2 ProjectTo2D(
		Vector3D2 point,
		Matrix4 transform,
		ZenviNor.ImageOptions.RasterizationQualityValue quality
	)
	{
		Vector3D2 result = ProjectPoint(point, transform, quality);
		result.SetZ(0d);
		return result;
	}

	/// <summary>
	/// Groups crossings two levels deep: first by boundary index, then by line index. A missing
	/// point is ignored.
	/// </summary>
	public static void AddIntersectionByLine(
		IntersectionPoint? point,
		Dictionary<
			int,
			Dictionary<int, List<IntersectionPoint>>
		> intersections,
		int lineIndex
	)
	{
		if (!point.HasValue)
		{
			return;
		}

		Dictionary<int, List<IntersectionPoint>> dictionary;
		if (!intersections.TryGetValue(point.Value.PatternIndex, out dictionary))
		{
			dictionary = new Dictionary<int, List<IntersectionPoint>>();
			intersections.Add(point.Value.PatternIndex, dictionary);
		}

		List<IntersectionPoint> list;
		if (!dictionary.TryGetValue(lineIndex, out list))
		{
			list = new List<IntersectionPoint>();
			dictionary.Add(lineIndex, list);
		}

		list.Add(point.Value);
	}

	/// <summary>
	/// Обчислення діапазону цілих чисел
	/// </summary>
	public void GetScanRange(double a, double b, out int first, out int last)
	{
		// Both values are NaN only when the copies coincide and the edge straddles the line. Only
		// copy 0 is then scanned.
		if (double.IsNaN(a) && double.IsNaN(b))
		{
			first = 0;
			last = 0;
			return;
		}

		if (a > b)
		{
			double previousA = a;
			double previousB = b;
			a = previousB;
			b = previousA;
		}

		// Ceiling and floor keep only whole copy indices inside the interval. For example, 2.3 to
		// 2.8 gives 3 and 2, an empty loop.
		first = (int)Math.Ceiling(a);
		last = (int)Math.Floor(b);
	}

	/// <summary>
	/// The direction is the difference between the base point and the point GeometryMath.Offset
	/// gives at distance 1 along the line angle. The dash data comes from ComputeDashPattern. Index
	/// is left at its default.
	/// </summary>
	public static PatternLine CreatePatternLine(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchPatternData pattern)
	{
		Vector3D2 basePoint = new Vector3D2(pattern.LineBasePoint.X, pattern.LineBasePoint.Y);
		double angle = pattern.LineAngle;

		Vector3D2 directionPoint = GeometryMath.Offset(basePoint, angle, true, 1d);
		double directionX = directionPoint.GetX() - basePoint.GetX();
		double directionY = directionPoint.GetY() - basePoint.GetY();

		float[] dashPatternLengths;
		double dashPatternAmount;
		ComputeDashPattern(pattern, out dashPatternLengths, out dashPatternAmount);
		PatternLine dashedPatternInfo = default(PatternLine);
		dashedPatternInfo.DirectionX = directionX;
		dashedPatternInfo.DirectionY = directionY;
		dashedPatternInfo.BaseX = basePoint.GetX();
		dashedPatternInfo.BaseY = basePoint.GetY();
		dashedPatternInfo.OffsetX = pattern.LineOffset.X;
		dashedPatternInfo.OffsetY = pattern.LineOffset.Y;
		dashedPatternInfo.DashPatternLength = dashPatternAmount;
		dashedPatternInfo.Dashes = dashPatternLengths;
		return dashedPatternInfo;
	}

	/// <summary>
	/// The direction is divided by the edge length, so a zero-length edge from repeated points
	/// gives non-finite direction components.
	/// </summary>
	public static LineEquation CreateLineEquation(Vector3D2 start, Vector3D2 end, int patternIndex, int lineIndex)
	{
		double length = GeometryMath.Distance(start, end);
		double directionX = end.GetX() / length - start.GetX() / length;
		double directionY = end.GetY() / length - start.GetY() / length;
		LineEquation result = default(LineEquation);
		result.DirectionX = directionX;
		result.DirectionY = directionY;
		result.StartX = start.GetX();
		result.StartY = start.GetY();
		result.EndX = end.GetX();
		result.EndY = end.GetY();
		result.Length = length;
		result.PatternIndex = patternIndex;
		result.LineIndex = lineIndex;

		return result;
	}

	/// <summary>
	/// Builds a line from start along the pattern's offset vector, with the offset length as its
	/// length. PatternIndex and LineIndex are zero.
	/// </summary>
	public static LineEquation CreateLineFromPattern(
		PatternLine patternLine,
		Vector3D2 start
	)
	{
		double length = GeometryMath.Distance(new Vector3D2(patternLine.OffsetX, patternLine.OffsetY), new Vector3D2());
		double directionX = patternLine.OffsetX / length;
		double directionY = patternLine.OffsetY / length;
		LineEquation result = default(LineEquation);
		result.DirectionX = directionX;
		result.DirectionY = directionY;
		result.StartX = start.GetX();
		result.StartY = start.GetY();
		result.EndX = start.GetX() + patternLine.OffsetX;
		result.EndY = start.GetY() + patternLine.OffsetY;
		result.Length = length;
		result.PatternIndex = 0;

		return result;
	}

	/// <summary>
	/// For each edge endpoint, solves for the fractional copy index k at which the point lies on
	/// Base + k·Offset + t·Direction. Example: direction (1,0), base y 0, offset (0,2) and an edge
	/// from y 1 to y 7 give 0.5 and 3.5, so copies 1 to 3 at y 2, 4 and 6. Returns false for
	/// parallel edges and when a non-repeating line misses the edge.
	/// </summary>
	public bool TryIntersectLine(
		PatternLine patternLine,
		LineEquation edge,
		out double start,
		out double end
	)
	{
		start = 0d;
		end = 0d;
		if (IsParallel(patternLine, edge))
		{
			return false;
		}

		double slope, denominator;
		if (patternLine.DirectionX == 0d)
		{
			// Vertical pattern line
			if (patternLine.OffsetX != 0d)
			{
				start = (edge.StartX - patternLine.BaseX) / patternLine.OffsetX;
				end = (edge.EndX - patternLine.BaseX) / patternLine.OffsetX;
				return true;
			}

			double edgeStartX = edge.StartX;
			double edgeEndX = edge.EndX;
			if (Math.Min(edgeStartX, edgeEndX) <= patternLine.BaseX && patternLine.BaseX <= Math.Max(edgeStartX, edgeEndX))
			{
				start = double.NaN;
				end = double.NaN;
				return true;
			}

			return false;
		}

		if (patternLine.DirectionY == 0d)
		{
			// Horizontal pattern line
			if (patternLine.OffsetY != 0d)
			{
				start = (edge.StartY - patternLine.BaseY) / patternLine.OffsetY;
				end = (edge.EndY - patternLine.BaseY) / patternLine.OffsetY;
				return true;
			}

			double edgeStartY = edge.StartY;
			double edgeEndY = edge.EndY;
			if (Math.Min(edgeStartY, edgeEndY) <= patternLine.BaseY && patternLine.BaseY <= Math.Max(edgeStartY, edgeEndY))
			{
				start = double.NaN;
				end = double.NaN;
				return true;
			}

			return false;
		}

		// When every copy coincides, start and end stay 0, so only copy 0 is scanned if the single
		// line meets the edge.
		if (patternLine.OffsetX == 0d && patternLine.OffsetY == 0d)
		{
			return IntersectsSegment(patternLine, edge);
		}

		if (patternLine.OffsetX == 0d)
		{
			double startShift = (edge.StartX - patternLine.BaseX) / patternLine.DirectionX;
			start = (edge.StartY - patternLine.BaseY - startShift * patternLine.DirectionY) / patternLine.OffsetY;

			double endShift = (edge.EndX - patternLine.BaseX) / patternLine.DirectionX;
			end = (edge.EndY - patternLine.BaseY - endShift * patternLine.DirectionY) / patternLine.OffsetY;
			return true;
		}

		if (patternLine.OffsetY == 0d)
		{
			double startShift = (edge.StartY - patternLine.BaseY) / patternLine.DirectionY;
			start = (edge.StartX - patternLine.BaseX - startShift * patternLine.DirectionX) / patternLine.OffsetX;

			double endShift = (edge.EndY - patternLine.BaseY) / patternLine.DirectionY;
			end = (edge.EndX - patternLine.BaseX - endShift * patternLine.DirectionX) / patternLine.OffsetX;
			return true;
		}

		// The denominator is zero when the offset lies along the direction, which makes all copies
		// collapse onto one line.
		denominator = patternLine.OffsetY - patternLine.DirectionY * patternLine.OffsetX / patternLine.DirectionX;
		if (denominator == 0d)
		{
			return IntersectsSegment(patternLine, edge);
		}

		slope = patternLine.DirectionY / patternLine.DirectionX;
		start = (edge.StartY - slope * edge.StartX + slope * patternLine.BaseX - patternLine.BaseY) / denominator;
		end = (edge.EndY - slope * edge.EndX + slope * patternLine.BaseX - patternLine.BaseY) / denominator;

		return true;
	}

	/// <summary>
	/// Treats unit directions as parallel when they match in the same or the opposite sense within
	/// 1e-5. A component counts as matching when both values are near zero.
	/// </summary>
	internal bool IsParallel(
		PatternLine patternLine,
		LineEquation edge
	)
	{
		bool isCollinearOverX = false;
		bool isCollinearOverY = false;
		if (GeometryUtils.AreApproximatelyEqual(patternLine.DirectionX + 100d, 100d, 1e-05)
			&& GeometryUtils.AreApproximatelyEqual(edge.DirectionX + 100d, 100d, 1e-05))
		{
			isCollinearOverX = true;
		}

		if (GeometryUtils.AreApproximatelyEqual(patternLine.DirectionY + 100d, 100d, 1e-05)
			&& GeometryUtils.AreApproximatelyEqual(edge.DirectionY + 100d, 100d, 1e-05))
		{
			isCollinearOverY = true;
		}

		if
		(
			(isCollinearOverX || GeometryUtils.AreApproximatelyEqual(patternLine.DirectionX, edge.DirectionX, 1e-05))
			&&
			(isCollinearOverY || GeometryUtils.AreApproximatelyEqual(patternLine.DirectionY, edge.DirectionY, 1e-05))
		)
		{
			return true;
		}

		if
		(
			(isCollinearOverX || GeometryUtils.AreApproximatelyEqual(patternLine.DirectionX, -edge.DirectionX, 1e-05))
			&&
			(isCollinearOverY || GeometryUtils.AreApproximatelyEqual(patternLine.DirectionY, -edge.DirectionY, 1e-05))
		)
		{
			// Check inverted direction
			return true;
		}

		return false;
	}

	/// <summary>
	/// Reports whether the single pattern line crosses the edge within [0, length] along the edge.
	/// Callers reach this only after the vertical and horizontal cases, so DirectionX is non-zero.
	/// </summary>
	internal bool IntersectsSegment(
		PatternLine patternLine,
		LineEquation edge
	)
	{
		double length = GeometryMath.Distance(
			new Vector3D2(edge.StartX, edge.StartY),
			new Vector3D2(edge.EndX, edge.EndY)
		);
		double denominator = patternLine.DirectionY * edge.DirectionX / patternLine.DirectionX - edge.DirectionY;
		if (denominator == 0d)
		{
			return false;
		}

		double position = (edge.StartY - patternLine.BaseY - patternLine.DirectionY / patternLine.DirectionX * (edge.StartX - patternLine.BaseX)) / denominator;
		if (position >= 0d && position <= length)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Meets copy lineIndex with the edge. Distance is the position along the copy's direction from
	/// its shifted base, and x and y give the crossing point. Parameter is the signed distance from
	/// the edge start. Returns null for parallel lines, and also outside the edge when clipping is
	/// requested.
	/// </summary>
	internal IntersectionPoint? FindIntersection(
		PatternLine patternLine,
		LineEquation edge,
		int lineIndex,
		bool clipToSegment
	)
	{
		// Check straight lines, parallel
		if (IsParallel(patternLine, edge))
		{
			return null;
		}

		double distanceOnEdge, distance, x, y, denominator;
		// A vertical or horizontal edge lets the crossing be solved from a single coordinate.
		if (edge.DirectionX == 0d)
		{
			distance = (edge.StartX - (patternLine.BaseX + lineIndex * patternLine.OffsetX)) / patternLine.DirectionX;
		}
		else if (edge.DirectionY == 0d)
		{
			distance = (edge.StartY - (patternLine.BaseY + lineIndex * patternLine.OffsetY)) / patternLine.DirectionY;
		}
		else
		{
			denominator = edge.DirectionY * patternLine.DirectionX / edge.DirectionX - patternLine.DirectionY;
			if (denominator == 0d)
			{
				return null;
			}

			distance = (patternLine.BaseY + lineIndex * patternLine.OffsetY - edge.StartY + edge.DirectionY / edge.DirectionX * (edge.StartX - patternLine.BaseX - lineIndex * patternLine.OffsetX)) / denominator;
		}

		x = patternLine.DirectionX * distance + patternLine.BaseX + lineIndex * patternLine.OffsetX;
		y = patternLine.DirectionY * distance + patternLine.BaseY + lineIndex * patternLine.OffsetY;

		distanceOnEdge = GeometryMath.Distance(new Vector3D2(edge.StartX, edge.StartY), new Vector3D2(x, y));
		double checkX = distanceOnEdge * edge.DirectionX + edge.StartX;
		double checkY = distanceOnEdge * edge.DirectionY + edge.StartY;
		// The crossing distance is unsigned. If stepping forward along the edge does not land on
		// the point, the point lies behind the start and the sign is flipped.
		if (!GeometryUtils.AreApproximatelyEqual(GeometryMath.Distance(new Vector3D2(checkX, checkY), new Vector3D2(x, y)) + 100d, 100d, 1e-05))
		{
			distanceOnEdge = -distanceOnEdge;
		}

		if (clipToSegment)
		{
			if (distanceOnEdge < 0d || distanceOnEdge > edge.Length)
			{
				return null;
			}
		}

		IntersectionPoint result = default(IntersectionPoint);
		result.X = x;
		result.Y = y;
		result.Distance = distance;
		result.Parameter = distanceOnEdge;
		result.PatternIndex = edge.PatternIndex;
		result.LineIndex = edge.LineIndex;

		return result;
	}

	/// <summary>
	/// Keys are positions in hatch.BoundaryPaths. Each value holds one point sequence per boundary
	/// entity that has a collector. A container with no such entity still gets a key with an empty
	/// list. Cancellation is checked after each path.
	/// </summary>
	internal static Dictionary<int, List<List<Vector3D2>>> GetBoundaryLoops(
		ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch,
		CadRenderer renderer,
		Matrix4 normalVector
	)
	{
		Dictionary<int, List<List<Vector3D2>>> result = new Dictionary<int, List<List<Vector3D2>>>();
		int boundaryPathIndex = 0;
		foreach (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatchBoundaryPathContainer boundaryPath in hatch.BoundaryPaths)
		{
			List<List<Vector3D2>> pointSequences = new List<List<Vector3D2>>();
			foreach (ZenviNor.FileFormats.Cad.CadObjects.Hatch.ICadBoundaryPath path in boundaryPath.BoundaryPath)
			{
				CollectBoundaryPoints(path, pointSequences, renderer, normalVector);
				renderer.GetCancellationToken().ThrowIfCancellationRequested();
			}

			result.Add(boundaryPathIndex++, pointSequences);
		}

		return result;
	}

	/// <summary>
	/// Reads the first 1071 code value from the extended data stored under a resource-named
	/// application. A colour is built from it only with the UseObjectColor draw type and a
	/// decodable value; otherwise the background colour is returned.
	/// </summary>
	private static ArgbColor3 GetHatchColor(
		ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch,
		CadRenderer renderer
	)
	{
		ZenviNor.FileFormats.Cad.CadCodeValue extendedDataValue =
			ZenviNor.FileFormats.Cad.CadObjects.CadXdata.GetFirstValue(
				hatch.XdataContainer.GetData(ResourceStrings2.GetString(-923311927)),
				ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad1071);

		ArgbColor3 result = renderer.GetBackgroundColor();
		if (extendedDataValue != null)
		{
			short aciColor;
			int? trueColor;
			if (renderer.GetRasterizationOptions() != null &&
				renderer.GetRasterizationOptions().DrawType ==
				ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseObjectColor &&
				CadColorResolver.TryDecodeColorIndex(extendedDataValue.GetIntValue(), out aciColor, out trueColor))
			{
				return CadColorResolver.CreateCircleColor(aciColor, hatch.Transparency, trueColor, hatch.LayerName, renderer, null);
			}
		}

		return result;
	}

	/// <summary>
	/// Builds one closed path per boundary container by joining the projected points of all its
	/// loops, so all loops in a container form a single path. Containers without points are
	/// skipped.
	/// </summary>
	private static PathGeometry3[] BuildBoundaryPaths(
		Dictionary<int, List<List<Vector3D2>>> points,
		Matrix4 normalVector,
		ZenviNor.ImageOptions.RasterizationQualityValue quality,
		out List<Vector3D2> pointsSequence,
		bool optimize
	)
	{
		List<PathGeometry3> paths = new List<PathGeometry3>();
		pointsSequence = new List<Vector3D2>();
		foreach (List<List<Vector3D2>> pointCollection in points.Values)
		{
			List<Vector3D2> pointCache = new List<Vector3D2>();

			foreach (List<Vector3D2> loop in pointCollection)
			{
				if (loop != null)
				{
					foreach (Vector3D2 p in loop)
					{
						pointCache.Add(ProjectPoint(p, normalVector, quality));
					}
				}
			}

			if (pointCache.Count > 0)
			{
				paths.Add(PathGeometry3.FromPointsAndClosed(pointCache.ToArray(), optimize));
				pointsSequence.AddRange(pointCache);
			}
		}
		return paths.ToArray();
	}

	/// <summary>
	/// Boundary entities whose handler is not an IEntityCollector add no points.
	/// </summary>
	private static void CollectBoundaryPoints(
		ZenviNor.FileFormats.Cad.CadObjects.Hatch.ICadBoundaryPath path,
		List<List<Vector3D2>> pointSequences,
		CadRenderer renderer,
		Matrix4 normalVector
	)
	{
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase boundaryEntity in GetBoundaryEntities(path))
		{
			IEntityCollector collector = EntityHandlerRegistry.GetHandler(boundaryEntity.TypeName) as IEntityCollector;
			if (collector == null)
			{
				continue;
			}

			pointSequences.Add(collector.CollectEntities(boundaryEntity, renderer, normalVector, false));
		}
	}

	/// <summary>
	/// A polyline path becomes a temporary CadPolyline of vertices, with bulges when present. An
	/// edge path contributes each edge converted to an entity. Any other path type throws
	/// NotSupportedException, which the public entry points catch.
	/// </summary>
	private static List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> GetBoundaryEntities(
		ZenviNor.FileFormats.Cad.CadObjects.Hatch.ICadBoundaryPath path
	)
	{
		List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> result = new List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>();
		if (path is ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadPolylineBoundaryPath)
		{
			ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadPolylineBoundaryPath polylinePath = (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadPolylineBoundaryPath)path;
			ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline polyline = new ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline()
			{ ChildObjects = new List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>(polylinePath.MaxArrayLen) };
			bool isClosed = polylinePath.IsClosed && polylinePath.Vertices.Count > 0;
			for (int i = 0; i < polylinePath.MaxArrayLen; i++)
			{
				ZenviNor.Primitives.Point2D vertexPoint = polylinePath.Vertices[i];
				ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad3DVertex vertex = new ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad3DVertex()
				{ LocationPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(vertexPoint.X, vertexPoint.Y) };
				if (polylinePath.HasBugle)
				{
					vertex.Bugle = polylinePath.Bugles[i];
				}

				polyline.ChildObjects.Add(vertex);
			}

			// Repeating the first vertex provides the closing edge, since edges join consecutive
			// points only.
			if (isClosed)
			{
				// Closed shape, repeat the first vertex at the end
				polyline.ChildObjects.Add(polyline.ChildObjects[0]);
			}

			result.Add(polyline);
		}
		else if (path is ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadEdgeBoundaryPath)
		{
			ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadEdgeBoundaryPath edgePath = (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadEdgeBoundaryPath)path;
			foreach (ZenviNor.FileFormats.Cad.CadObjects.Hatch.ICadBoundaryPathEntity edge in edgePath.Objects)
			{
				result.Add(edge.ToCadBaseEntity());
			}
		}
		else
		{
			throw new NotSupportedException();
		}

		return result;
	}

	/// <summary>
	/// Returns one array per boundary loop and drops the grouping by boundary container. Errors
	/// leave the list partial or empty.
	/// </summary>
	public override List<Vector3D2[]> GetPointLoops(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer)
	{
		List<Vector3D2[]> result = new List<Vector3D2[]>();
		try
		{
			Matrix4 normalVector = Matrix4.Translation(1d, -1d, 1d) * ViewTransformBuilder.CreateExtrusionMatrix(((ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch)entity).ExtrusionDirection);
			foreach (KeyValuePair<int, List<List<Vector3D2>>> boundary in
				GetBoundaryLoops((ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch)entity, renderer, normalVector))
			{
				foreach (List<Vector3D2> loop in boundary.Value)
				{
					result.Add(loop.ToArray());
				}
			}
		}
		catch
		{
		}

		return result;
	}

	/// <summary>
	/// Compares dash offset arrays by content, so equal patterns share one dashed group. The hash
	/// XORs the element hashes with the length, and Equals compares the arrays element by element.
	/// </summary>
	public sealed class HatchColorKey
	{
		public float[] Values;

		public override int GetHashCode()
		{
			int result = 0;
			foreach (float v in Values)
			{
				double value = v;
				result ^= value.GetHashCode();
			}

			int length = Values.Length;
			result ^= length.GetHashCode();
			return result;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (!(obj is HatchEntityConverter.HatchColorKey))
			{
				return false;
			}

			HatchEntityConverter.HatchColorKey other = (HatchEntityConverter.HatchColorKey)obj;

			if (other.Values == null)
			{
				return false;
			}

			if (Values.Length != other.Values.Length)
			{
				return false;
			}

			for (int i = 0; i < Values.Length; i++)
			{
				if (Values[i] != other.Values[i])
				{
					return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Counts the crossings a boundary has on one pattern line; the duplicate-point filter in
	/// ComputeFillSegments reads only Count.
	/// </summary>
	private sealed class IndexRange
	{
		public int Count;
		public int First = -1;
		public int Last = -1;
	}

	/// <summary>
	/// Distance is the position along the pattern line. Parameter is the signed position along the
	/// edge. PatternIndex is the boundary key, and LineIndex is the edge's point index, not the
	/// copy index.
	/// </summary>
	public struct IntersectionPoint
	{
		public double X;
		public double Y;
		public double Distance;
		public double Parameter;
		public int PatternIndex;
		public int LineIndex;
	}

	public struct LineEquation
	{
		public double DirectionX;
		public double DirectionY;
		public double StartX;
		public double StartY;
		public double EndX;
		public double EndY;
		public double Length;
		public int PatternIndex;
		public int LineIndex;
	}

	/// <summary>
	/// Parts are drawn with the shared line pen; Remainder goes to the dashed group for its offset
	/// array.
	/// </summary>
	public sealed class FillSegment
	{
		public List<PathGeometry3> Parts;
		public PathGeometry3 Remainder;
	}

	/// <summary>
	/// Copy k of the family is Base + k·Offset + t·Direction. DashPatternLength is the unscaled
	/// period; Dashes is null for continuous lines.
	/// </summary>
	public struct PatternLine
	{
		public double DirectionX;
		public double DirectionY;
		public double BaseX;
		public double BaseY;
		public double OffsetX;
		public double OffsetY;
		public double DashPatternLength;
		public float[] Dashes;
		public int Index;
	}
}
