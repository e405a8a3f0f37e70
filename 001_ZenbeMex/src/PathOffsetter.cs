/// <summary>
/// Grows or shrinks polygons and polylines by a distance. AddPath stores each input as a
/// deduplicated contour with its join and end kind, and tracks the lowest vertex among closed
/// polygons. Execute fixes contour orientation, lets DoOffset build raw offset outlines into
/// destPaths, and unions them with Clipper. DoOffset, OffsetPoint, DoSquare, DoMiter and DoRound
/// share per-run fields (delta, sinA, the rotation sin and cos, normals, sourcePath, destPath), so
/// the helpers depend on DoOffset having set them. Stored contours stay until ClearLoops, so one
/// set can be offset repeatedly.
/// </summary>
internal sealed class PathOffsetter {
	private PathGroup destPaths;
	private Path2 sourcePath;
	private Path2 destPath;
	private NormalList normals = new NormalList();
	private double delta;
	/// <summary>
	/// sinA holds the cross product of the previous and current edge normals, which is the sine of
	/// the turn at a vertex; end caps set it to zero.
	/// </summary>
	private double sinA;
	private double sin;
	private double cos;
	/// <summary>
	/// This is compared against 1 + cos of the turn. The miter point lies delta·sqrt(2/(1 + cos))
	/// from the vertex, so ratio ≥ 2/limit² keeps it within limit·delta; a limit of 2 or less gives
	/// 0.5.
	/// </summary>
	private double miterThreshold;
	private double stepsPerRadian;
	private double width;
	private ItemBase nodes = new ItemBase();
	/// <summary>
	/// This is not a coordinate: X is the index of a child contour and Y the index of its lowest
	/// vertex, and X = -1 means no closed polygon has been recorded yet.
	/// </summary>
	private DoublePoint2 lowest = new DoublePoint2(0L, 0L);
	private double tolerance;
	public PathOffsetter() : this(2d, 0.25) {
	}
	public PathOffsetter(double miterLimit, double arcTolerance) {
		SetWidth(miterLimit);
		this.SetTolerance(arcTolerance);
		lowest.X = -1L;
	}
	public double GetTolerance() {
		return tolerance;
	}
	public void SetTolerance(double value) {
		tolerance = value;
	}
	public double GetWidth() {
		return width;
	}
	public void SetWidth(double value) {
		width = value;
	}
	public void ClearLoops() {
		nodes.GetChildren().Clear();
		lowest.X = -1L;
	}
	internal static long Round(double value) {
		// Rounds half away from zero: 2.5 becomes 3 and -2.5 becomes -3.
		return value < 0d ? (long)(value - 0.5) : (long)(value + 0.5);
	}
	public void AddPath(Path2 path, JoinKind joinKind, EndKind endKind) {
		if (path.GetCount() - 1 < 0) {
			return;
		}
		ItemBase node = new ItemBase();
		node.JoinType = joinKind;
		node.EndType = endKind;
		int highIndex = path.GetCount() - 1;
		if (endKind == EndKind.ClosedPolygon || endKind == EndKind.ClosedLine) {
			// Closing points that repeat the first point are dropped so the wrap-around edge is
			// not zero-length.
			while (highIndex > 0 && path[0] == path[highIndex]) {
				highIndex--;
			}
		}
		node.Contour.SetCapacity(highIndex + 1);
		node.Contour.Add(path[0]);
		int lastIndex = 0;
		int lowestIndex = 0;
		for (int i = 1; i <= highIndex; i++) {
			if (node.Contour[lastIndex] != path[i]) {
				lastIndex++;
				node.Contour.Add(path[i]);
				// Lowest means the largest Y, with ties broken by the smallest X.
				if (path[i].Y > node.Contour[lowestIndex].Y || (path[i].Y == node.Contour[lowestIndex].Y && path[i].X < node.Contour[lowestIndex].X)) {
					lowestIndex = lastIndex;
				}
			}
		}
		// A closed polygon needs three distinct points. For example, A, B, A trims to A, B and is
		// discarded here without being stored.
		if (endKind == EndKind.ClosedPolygon && lastIndex < 2) {
			return;
		}
		nodes.AddChild(node);
		if (endKind != EndKind.ClosedPolygon) {
			return;
		}
		if (lowest.X < 0L) {
			lowest = new DoublePoint2(nodes.ChildCount() - 1, lowestIndex);
			return;
		}
		DoublePoint2 current = nodes.GetChildren()[(int)lowest.X].Contour[(int)lowest.Y];
		if (node.Contour[lowestIndex].Y > current.Y || (node.Contour[lowestIndex].Y == current.Y && node.Contour[lowestIndex].X < current.X)) {
			lowest = new DoublePoint2(nodes.ChildCount() - 1, lowestIndex);
		}
	}
	public void AddPaths(PathGroup paths, JoinKind joinKind, EndKind endKind) {
		foreach (Path2 path in paths) {
			this.AddPath(path, joinKind, endKind);
		}
	}
	private void FixOrientations() {
		// If the lowest polygon's orientation is false, every closed polygon is reversed, which
		// flips that contour to true, and closed lines end with false orientation. Otherwise
		// closed lines end with true orientation and polygons are left as given.
		if (lowest.X >= 0L && !Clipper.GetOrientation(nodes.GetChildren()[(int)lowest.X].Contour)) {
			for (int i = 0; i < nodes.ChildCount(); i++) {
				ItemBase node = nodes.GetChildren()[i];
				if (node.EndType == EndKind.ClosedPolygon || (node.EndType == EndKind.ClosedLine && Clipper.GetOrientation(node.Contour))) {
					node.Contour.Reverse();
				}
			}
		} else {
			for (int i = 0; i < nodes.ChildCount(); i++) {
				ItemBase node = nodes.GetChildren()[i];
				if (node.EndType == EndKind.ClosedLine && !Clipper.GetOrientation(node.Contour)) {
					node.Contour.Reverse();
				}
			}
		}
	}
	internal static DoublePoint GetUnitNormal(DoublePoint2 from, DoublePoint2 to) {
		double dx = to.X - from.X;
		double dy = to.Y - from.Y;
		if (dx == 0d && dy == 0d) {
			return default(DoublePoint);
		}
		// Example: from (0,0) to (3,4) the length is 5, the unit direction is (0.6, 0.8) and the
		// returned normal is (0.8, -0.6). Coincident points give (0,0).
		double scale = 1d / System.Math.Sqrt((dx * dx) + (dy * dy));
		dx *= scale;
		dy *= scale;
		return new DoublePoint(dy, -dx);
	}
	private void DoOffset(double offset) {
		destPaths = new PathGroup();
		delta = offset;
		// A near-zero offset returns closed polygons as stored and drops open paths and closed
		// lines.
		if (ClipperUtil.IsNearZero(offset)) {
			destPaths.SetCapacity(nodes.ChildCount());
			for (int i = 0; i < nodes.ChildCount(); i++) {
				ItemBase node = nodes.GetChildren()[i];
				if (node.EndType == EndKind.ClosedPolygon) {
					destPaths.Add(node.Contour);
				}
			}
			return;
		}
		if (this.GetWidth() > 2d) {
			miterThreshold = 2d / (this.GetWidth() * this.GetWidth());
		} else {
			miterThreshold = 0.5d;
		}
		double precision;
		// Arc precision defaults to 0.25 and is capped at a quarter of |offset|, which keeps the
		// acos argument in [0.75, 1).
		if (GetTolerance() <= 0d) {
			precision = 0.25d;
		} else if (GetTolerance() > System.Math.Abs(offset) * 0.25d) {
			precision = System.Math.Abs(offset) * 0.25d;
		} else {
			precision = GetTolerance();
		}
		// steps is the number of chords per full circle whose gap from the arc stays within
		// precision. For offset 10 and tolerance 0.25, acos(0.975) ≈ 0.224 gives about 14.02
		// steps, a rotation of about 0.448 rad per step and stepsPerRadian ≈ 2.23.
		double steps = System.Math.PI / System.Math.Acos(1d - (precision / System.Math.Abs(offset)));
		sin = System.Math.Sin(6.283185307179586d / steps);
		cos = System.Math.Cos(6.283185307179586d / steps);
		stepsPerRadian = steps / 6.283185307179586d;
		if (offset < 0d) {
			sin = -sin;
		}
		destPaths.SetCapacity(nodes.ChildCount() * 2);
		for (int i = 0; i < nodes.ChildCount(); i++) {
			ItemBase node = nodes.GetChildren()[i];
			sourcePath = node.Contour;
			int count = sourcePath.GetCount();
			// Negative offsets apply only to closed polygons with at least three points, so open
			// paths and closed lines produce nothing when shrinking.
			if (count != 0 && (!(offset <= 0d) || (count >= 3 && node.EndType == EndKind.ClosedPolygon))) {
				destPath = new Path2();
				if (count == 1) {
					// A single point becomes a circle of floor(steps) vertices starting at angle
					// 0. Other join kinds give a square whose corners are visited as (-1,-1),
					// (1,-1), (1,1), (-1,1) times offset.
					if (node.JoinType == JoinKind.Round) {
						double x = 1d;
						double y = 0d;
						for (int j = 1; j <= steps; j++) {
							destPath.Add(new DoublePoint2(Round(sourcePath[0].X + (x * offset)), Round(sourcePath[0].Y + (y * offset))));
							double previousX = x;
							x = (x * cos) - (sin * y);
							y = (previousX * sin) + (y * cos);
						}
					} else {
						double x = -1d;
						double y = -1d;
						for (int j = 0; j < 4; j++) {
							destPath.Add(new DoublePoint2(Round(sourcePath[0].X + (x * offset)), Round(sourcePath[0].Y + (y * offset))));
							if (x < 0d) {
								x = 1d;
							} else if (y < 0d) {
								y = 1d;
							} else {
								x = -1d;
							}
						}
					}
					destPaths.Add(destPath);
				} else {
					normals.Clear();
					normals.SetCapacity(count);
					// normals[j] belongs to the edge from vertex j to j + 1. Closed contours add
					// the wrap-around edge, and open ones repeat the last edge's normal so every
					// vertex has one.
					for (int j = 0; j < count - 1; j++) {
						normals.Add(GetUnitNormal(sourcePath[j], sourcePath[j + 1]));
					}
					if (node.EndType == EndKind.ClosedLine || node.EndType == EndKind.ClosedPolygon) {
						normals.Add(GetUnitNormal(sourcePath[count - 1], sourcePath[0]));
					} else {
						normals.Add(new DoublePoint(normals[count - 2]));
					}
					switch (node.EndType) {
						case EndKind.ClosedPolygon: {
							// Starting previous at count - 1 makes vertex 0 join the closing edge
							// to the first edge.
							int previous = count - 1;
							for (int j = 0; j < count; j++) {
								previous = this.OffsetPoint(j, previous, node.JoinType);
							}
							destPaths.Add(destPath);
							break;
						}
						case EndKind.ClosedLine: {
							int previous = count - 1;
							for (int j = 0; j < count; j++) {
								previous = this.OffsetPoint(j, previous, node.JoinType);
							}
							destPaths.Add(destPath);
							destPath = new Path2();
							// For the opposite side the normals are shifted one place and negated,
							// so walking backwards gives each vertex the reversed normal of the
							// edge it now leaves. The second outline is added as a separate path.
							DoublePoint lastNormal = normals[count - 1];
							for (int j = count - 1; j > 0; j--) {
								normals[j] = new DoublePoint(-normals[j - 1].X, -normals[j - 1].Y);
							}
							normals[0] = new DoublePoint(-lastNormal.X, -lastNormal.Y);
							previous = 0;
							for (int j = count - 1; j >= 0; j--) {
								previous = this.OffsetPoint(j, previous, node.JoinType);
							}
							destPaths.Add(destPath);
							break;
						}
						default: {
							int previous = 0;
							for (int j = 1; j < count - 1; j++) {
								previous = this.OffsetPoint(j, previous, node.JoinType);
							}
							if (node.EndType == EndKind.OpenButt) {
								int end = count - 1;
								DoublePoint2 point = new DoublePoint2(Round(sourcePath[end].X + (normals[end].X * offset)), Round(sourcePath[end].Y + (normals[end].Y * offset)));
								destPath.Add(point);
								point = new DoublePoint2(Round(sourcePath[end].X - (normals[end].X * offset)), Round(sourcePath[end].Y - (normals[end].Y * offset)));
								destPath.Add(point);
							} else {
								int end = count - 1;
								previous = count - 2;
								sinA = 0d;
								// With the end normal negated and sinA at zero, the turn is 180°.
								// DoSquare then uses tan(π/4) = 1 and places two corners delta
								// beyond the end, while DoRound draws a half circle.
								normals[end] = new DoublePoint(-normals[end].X, -normals[end].Y);
								if (node.EndType == EndKind.OpenSquare) {
									this.DoSquare(end, previous);
								} else {
									DoRound(end, previous);
								}
							}
							for (int j = count - 1; j > 0; j--) {
								normals[j] = new DoublePoint(-normals[j - 1].X, -normals[j - 1].Y);
							}
							// After the shift, normals[0] equals the first edge's original normal,
							// so the start cap turns from the return side back to the outgoing
							// side.
							normals[0] = new DoublePoint(-normals[1].X, -normals[1].Y);
							previous = count - 1;
							for (int j = previous - 1; j > 0; j--) {
								previous = this.OffsetPoint(j, previous, node.JoinType);
							}
							if (node.EndType == EndKind.OpenButt) {
								DoublePoint2 point = new DoublePoint2(Round(sourcePath[0].X - (normals[0].X * offset)), Round(sourcePath[0].Y - (normals[0].Y * offset)));
								destPath.Add(point);
								point = new DoublePoint2(Round(sourcePath[0].X + (normals[0].X * offset)), Round(sourcePath[0].Y + (normals[0].Y * offset)));
								destPath.Add(point);
							} else {
								previous = 1;
								sinA = 0d;
								if (node.EndType == EndKind.OpenSquare) {
									this.DoSquare(0, 1);
								} else {
									DoRound(0, 1);
								}
							}
							destPaths.Add(destPath);
							break;
						}
					}
				}
			}
		}
	}
	public void Execute(PathGroup solution, double offset) {
		solution.Clear();
		FixOrientations();
		DoOffset(offset);
		Clipper clipper = new Clipper();
		clipper.AddPaths(destPaths, ClipFill.Subject, true);
		if (offset > 0d) {
			clipper.Execute(ClipOperation.Union, solution, FillMode2.Positive, FillMode2.Positive);
			return;
		}
		// For shrinking, a frame 10 units outside the bounds is added and a reversed negative-fill
		// union is taken. The first result path, dropped below, is that frame, which leaves the
		// shrunk contours.
		Bounds bounds = ClipperUtil.GetBounds(destPaths);
		Path2 outer = new Path2(4);
		outer.Add(new DoublePoint2(bounds.Left - 10L, bounds.Bottom + 10L));
		outer.Add(new DoublePoint2(bounds.Right + 10L, bounds.Bottom + 10L));
		outer.Add(new DoublePoint2(bounds.Right + 10L, bounds.Top - 10L));
		outer.Add(new DoublePoint2(bounds.Left - 10L, bounds.Top - 10L));
		clipper.AddPath(outer, ClipFill.Subject, true);
		clipper.SetReverseSolution(true);
		clipper.Execute(ClipOperation.Union, solution, FillMode2.Negative, FillMode2.Negative);
		if (solution.GetCount() > 0) {
			solution.RemoveAt(0);
		}
	}
	public void Execute(ItemBuffer2 solution, double offset) {
		solution.Reset();
		FixOrientations();
		DoOffset(offset);
		Clipper clipper = new Clipper();
		clipper.AddPaths(destPaths, ClipFill.Subject, true);
		if (offset > 0d) {
			clipper.Execute(ClipOperation.Union, solution, FillMode2.Positive, FillMode2.Positive);
			return;
		}
		Bounds bounds = ClipperUtil.GetBounds(destPaths);
		Path2 outer = new Path2(4);
		outer.Add(new DoublePoint2(bounds.Left - 10L, bounds.Bottom + 10L));
		outer.Add(new DoublePoint2(bounds.Right + 10L, bounds.Bottom + 10L));
		outer.Add(new DoublePoint2(bounds.Right + 10L, bounds.Top - 10L));
		outer.Add(new DoublePoint2(bounds.Left - 10L, bounds.Top - 10L));
		clipper.AddPath(outer, ClipFill.Subject, true);
		clipper.SetReverseSolution(true);
		clipper.Execute(ClipOperation.Union, solution, FillMode2.Negative, FillMode2.Negative);
		// The tree form expects the frame as the single top-level node. Its children are promoted
		// to top level and reparented, and any other result shape leaves the solution empty.
		if (solution.ChildCount() == 1 && solution.GetChildren()[0].ChildCount() > 0) {
			ItemBase outerNode = solution.GetChildren()[0];
			solution.GetChildren().Capacity = outerNode.ChildCount();
			solution.GetChildren()[0] = outerNode.GetChildren()[0];
			solution.GetChildren()[0].Parent = solution;
			for (int i = 1; i < outerNode.ChildCount(); i++) {
				solution.AddChild(outerNode.GetChildren()[i]);
			}
		} else {
			solution.Reset();
		}
	}
	private int OffsetPoint(int current, int previous, JoinKind joinKind) {
		sinA = (normals[previous].X * normals[current].Y) - (normals[current].X * normals[previous].Y);
		// When the offset moves less than one unit across the turn and the turn is under 90°, one
		// point on the previous normal is enough. Returning previous makes the next vertex measure
		// against that same normal.
		if (System.Math.Abs(sinA * delta) < 1d) {
			if (((normals[previous].X * normals[current].X) + (normals[current].Y * normals[previous].Y)) > 0d) {
				destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (normals[previous].X * delta)), Round(sourcePath[current].Y + (normals[previous].Y * delta))));
				return previous;
			}
		} else if (sinA > 1d) {
			sinA = 1d;
		} else if (sinA < -1d) {
			sinA = -1d;
		}
		// A concave turn for this offset direction adds both offset points with the vertex between
		// them, and the union in Execute removes the overlap this creates.
		if (sinA * delta < 0d) {
			destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (normals[previous].X * delta)), Round(sourcePath[current].Y + (normals[previous].Y * delta))));
			destPath.Add(sourcePath[current]);
			destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (normals[current].X * delta)), Round(sourcePath[current].Y + (normals[current].Y * delta))));
			return current;
		}
		switch (joinKind) {
			case JoinKind.Miter: {
				// ratio is 1 + cos of the turn: 2 for a straight run, 1 at 90° and near 0 for a
				// hairpin, so sharp turns fall back to a square join.
				double ratio = 1d + ((normals[current].X * normals[previous].X) + (normals[current].Y * normals[previous].Y));
				if (ratio >= miterThreshold) {
					this.DoMiter(current, previous, ratio);
				} else {
					this.DoSquare(current, previous);
				}
				break;
			}
			case JoinKind.Square:
				this.DoSquare(current, previous);
				break;
			case JoinKind.Round:
				DoRound(current, previous);
				break;
		}
		return current;
	}
	internal void DoSquare(int current, int previous) {
		// The tangent of a quarter of the turn angle places the two points so the corner is cut
		// flat instead of extended to a miter.
		double tanQuarter = System.Math.Tan(System.Math.Atan2(sinA, (normals[previous].X * normals[current].X) + (normals[previous].Y * normals[current].Y)) / 4d);
		destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (delta * (normals[previous].X - (normals[previous].Y * tanQuarter)))), Round(sourcePath[current].Y + (delta * (normals[previous].Y + (normals[previous].X * tanQuarter))))));
		destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (delta * (normals[current].X + (normals[current].Y * tanQuarter)))), Round(sourcePath[current].Y + (delta * (normals[current].Y - (normals[current].X * tanQuarter))))));
	}
	internal void DoMiter(int current, int previous, double ratio) {
		double scale = delta / ratio;
		destPath.Add(new DoublePoint2(Round(sourcePath[current].X + ((normals[previous].X + normals[current].X) * scale)), Round(sourcePath[current].Y + ((normals[previous].Y + normals[current].Y) * scale))));
	}
	internal void DoRound(int current, int previous) {
		double angle = System.Math.Atan2(sinA, (normals[previous].X * normals[current].X) + (normals[previous].Y * normals[current].Y));
		// Example: with stepsPerRadian ≈ 2.23, a 90° turn gives round(3.50) = 4 rotated points
		// starting from the previous normal, with at least one step always. The exact point on the
		// current normal then closes the arc.
		int stepCount = System.Math.Max((int)Round(stepsPerRadian * System.Math.Abs(angle)), 1);
		double x = normals[previous].X;
		double y = normals[previous].Y;
		for (int i = 0; i < stepCount; i++) {
			destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (x * delta)), Round(sourcePath[current].Y + (y * delta))));
			double previousX = x;
			x = (x * cos) - (sin * y);
			y = (previousX * sin) + (y * cos);
		}
		destPath.Add(new DoublePoint2(Round(sourcePath[current].X + (normals[current].X * delta)), Round(sourcePath[current].Y + (normals[current].Y * delta))));
	}
}
