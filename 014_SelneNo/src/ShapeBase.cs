/// <summary>
/// Base for shapes with a 4D origin, adding geometry helpers and text formatting. LinesIntersect
/// and ArePointsClose test 2D points. OrderPoints reorders points by the closed vertex loop of
/// least length, which ComputeOrder finds by trying permutations through Permute, Swap and
/// GetPathLength. AppendFormatted appends each value through FormatValue, except the first
/// Direction, which goes through GetDirectionLabel. Equality adds an origin check to the base
/// check, while the hash stays the base one.
/// </summary>
[Tag]
internal abstract class ShapeBase : ColorEntry {
	private Vector4D origin;

	public Vector4D GetOrigin() {
		return this.origin;
	}

	public void SetOrigin(Vector4D value) {
		this.origin = value;
	}

	/// <summary>
	/// The minimum amount by which a new path must be shorter for Permute to replace the best one.
	/// </summary>
	public float GetTolerance() {
		return 1.0E-4F;
	}

	/// <summary>
	/// Slopes within about 1e-4 of each other count as no intersection. Otherwise the method solves
	/// for the crossing x and tests only whether it lies in the overlap of both segments' x ranges.
	/// For (0,0)-(2,2) and (0,2)-(2,0), the slopes are 1 and -1 and they cross at x=1, inside
	/// [0,2], so the result is true.
	/// </summary>
	protected static bool LinesIntersect(System.Drawing.PointF start1, System.Drawing.PointF end1, System.Drawing.PointF start2, System.Drawing.PointF end2) {
		double slope1 = (start1.Y - end1.Y) / (start1.X - end1.X);
		double slope2 = (start2.Y - end2.Y) / (start2.X - end2.X);
		if (System.Math.Abs(slope1 - slope2) < 9.99999974737875E-5) {
			return false;
		} else {
			double intercept1 = start1.Y - slope1 * (double)start1.X;
			double x = ((double)start2.Y - slope2 * (double)start2.X - intercept1) / (slope1 - slope2);
			double minX = System.Math.Max(System.Math.Min(start1.X, end1.X), System.Math.Min(start2.X, end2.X));
			double maxX = System.Math.Min(System.Math.Max(start1.X, end1.X), System.Math.Max(start2.X, end2.X));
			return x >= minX && x <= maxX;
		}
	}

	/// <summary>
	/// True when both coordinates returned by ayxc and ayxe differ by less than 5.
	/// </summary>
	protected static bool ArePointsClose(PointD3 first, PointD3 second) {
		float distance = 5.0F;
		return System.Math.Abs(first.ayxc() - second.ayxc()) < distance && System.Math.Abs(first.ayxe() - second.ayxe()) < distance;
	}

	/// <summary>
	/// Each non-empty formatted value is appended through a format string. Only the first Direction
	/// goes through GetDirectionLabel; later ones go through FormatValue, which uses a different
	/// string for Forward.
	/// </summary>
	protected override string AppendFormatted(string text, System.Collections.Generic.List<object> values) {
		bool directionWritten = false;

		foreach (object value in values) {
			string formatted;
			if (value is Direction && !directionWritten) {
				formatted = GetDirectionLabel((Direction)value);
				directionWritten = true;
			} else {
				formatted = this.FormatValue(value);
			}

			if (!System.String.IsNullOrEmpty(formatted)) {
				text = text + System.String.Format(StringDecoder.DecodeString(312637455), formatted);
			}
		}

		return text;
	}

	protected static string GetDirectionLabel(Direction direction) {
		if (direction == Direction.Forward) {
			return StringDecoder.DecodeString(312958920);
		}

		return StringDecoder.DecodeString(312957964);
	}

	protected override string FormatValue(object value) {
		if (value is Direction) {
			if ((Direction)value == Direction.Forward) {
				return StringDecoder.DecodeString(312641409);
			}

			return StringDecoder.DecodeString(312957964);
		}

		return base.FormatValue(value);
	}

	/// <summary>
	/// base.Equals is checked first; obj must then also be a ShapeBase with an equal origin.
	/// Keeping the base hash is consistent with this, since equal shapes already pass base.Equals.
	/// </summary>
	public override bool Equals(object obj) {
		if (!base.Equals(obj)) {
			return false;
		} else {
			ShapeBase other = obj as ShapeBase;
			if (other == null) {
				return false;
			}

			return this.origin == other.origin;
		}
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}

	/// <summary>
	/// The result has one slot per vertex, filled for each entry of points through order. points
	/// must not outnumber vertices, or order[i] runs past its end.
	/// </summary>
	protected PointD3[] OrderPoints(System.Collections.Generic.List<Vector4D> vertices, System.Collections.Generic.List<PointD3> points, bool force, out int[] order) {
		order = this.ComputeOrder(vertices, force);
		PointD3[] result = new PointD3[vertices.Count];

		for (int i = 0; i < points.Count; ++i) {
			result[i] = points[order[i]];
		}

		return result;
	}

	/// <summary>
	/// Searches all permutations only for at most 10 vertices, and then only when forced, when the
	/// count is neither 3 nor 6, or when a 6-vertex loop has coplanar non-adjacent edges. Otherwise
	/// it returns the identity order. Ten vertices mean 10! = 3628800 paths.
	/// </summary>
	private int[] ComputeOrder(System.Collections.Generic.List<Vector4D> vertices, bool force) {
		int[] current = new int[vertices.Count];
		int[] best = new int[vertices.Count];

		int i;
		for (i = 0; i < vertices.Count; ++i) {
			current[i] = i;
			best[i] = i;
		}

		// Starts at float.MaxValue, so the first complete path always becomes the best.
		double bestLength = 3.4028234663852886E+38;
		if (vertices.Count <= 10 && (force || vertices.Count != 3 && vertices.Count != 6 || vertices.Count == 6 && this.HasCoplanarEdges(vertices))) {
			this.Permute(0, ref current, ref best, ref bestLength, vertices);
		}

		return best;
	}

	/// <summary>
	/// Pairs each edge with every edge not next to it, meaning an index gap above 1 that doesn't
	/// wrap around; with 6 vertices, edge 0 meets edges 2, 3 and 4. The scalar triple product of
	/// both edge vectors and the offset between their starts is exactly 0 when the two edges lie in
	/// one plane.
	/// </summary>
	private bool HasCoplanarEdges(System.Collections.Generic.List<Vector4D> vertices) {
		for (int i = 0; i < vertices.Count; ++i) {
			Vector4D start = vertices[i];
			Vector4D end = vertices[i == vertices.Count - 1 ? 0 : i + 1];

			for (int j = 0; j < vertices.Count; ++j) {
				if (System.Math.Abs(j - i) > 1 && System.Math.Abs(j - i) != vertices.Count - 1) {
					Vector4D otherStart = vertices[j];
					Vector4D otherEnd = vertices[j == vertices.Count - 1 ? 0 : j + 1];
					Vector4D edge = end - start;
					Vector4D otherEdge = otherEnd - otherStart;
					Vector4D offset = otherStart - start;
					if (edge.GetX() * otherEdge.GetY() * offset.GetZ() - edge.GetX() * offset.GetY() * otherEdge.GetZ() - otherEdge.GetX() * edge.GetY() * offset.GetZ() + otherEdge.GetX() * offset.GetY() * edge.GetZ() + offset.GetX() * edge.GetY() * otherEdge.GetZ() - offset.GetX() * otherEdge.GetY() * edge.GetZ() == 0.0) {
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Swaps each remaining index into position depth, recurses, then swaps back so current is
	/// restored for the next choice. A full permutation replaces best only if it is shorter by more
	/// than GetTolerance.
	/// </summary>
	private void Permute(int depth, ref int[] current, ref int[] best, ref double bestLength, System.Collections.Generic.List<Vector4D> vertices) {
		int count = vertices.Count;
		if (depth == count) {
			double length = this.GetPathLength(vertices, current);
			if (length - bestLength < -this.GetTolerance()) {
				bestLength = length;
				System.Array.Copy(current, best, current.Length);
			}
		} else {
			for (int i = depth; i < count; ++i) {
				this.Swap(ref current, depth, i);
				this.Permute(depth + 1, ref current, ref best, ref bestLength, vertices);
				this.Swap(ref current, depth, i);
			}
		}
	}

	private void Swap(ref int[] items, int first, int second) {
		int temp = items[first];
		items[first] = items[second];
		items[second] = temp;
	}

	/// <summary>
	/// Sums 3D distances around the closed loop, including the edge from the last vertex back to
	/// the first; a unit square gives 4.
	/// </summary>
	private double GetPathLength(System.Collections.Generic.List<Vector4D> vertices, int[] order) {
		double length = 0.0;

		for (int i = 0; i < order.Length; ++i) {
			int next = i == order.Length - 1 ? 0 : i + 1;
			double dx = vertices[order[i]].GetX() - vertices[order[next]].GetX();
			double dy = vertices[order[i]].GetY() - vertices[order[next]].GetY();
			double dz = vertices[order[i]].GetZ() - vertices[order[next]].GetZ();
			length += System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		return length;
	}
}
