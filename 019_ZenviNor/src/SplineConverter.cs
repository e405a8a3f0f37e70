/*
 * Turns a COLLADA spline element into sampled 3D points. ReadNode adds them to the container as a
 * PointSequence3, and TryReadInputs runs the same steps to report their bounding box. Both
 * register the spline's sources on the collada object before building the semantic map of
 * control-vertex inputs from it. They then walk each pair of neighbouring control vertices
 * according to the first vertex's interpolation entry. Finally they reverse the points for a
 * non-zero orientation and apply the holder's controller matrix when there is one.
 */
using ZenviNor.FileFormats.Collada.FileParser;
#pragma warning disable
#pragma warning disable

internal sealed class SplineConverter : ColladaReaderBase {

	internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
		// Only a VisitableNode2 container is accepted, and any failed check returns without adding
		// anything.
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2)) {
			return;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.Spline spline = ((object)holder.Element()) as ZenviNor.FileFormats.Collada.FileParser.Elements.Spline;
		if (spline == null || spline.ControlVertices == null || spline.ControlVertices.Input == null) {
			return;
		}
		Matrix4 transform = GetControllerOf(holder);
		if (spline.Source != null) {
			foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.Source source in spline.Source) {
				collada.RegisterSource(source.Id, source);
			}
		}
		System.Collections.Generic.Dictionary<string, string[][]> inputs = ColladaSourceHelper.BuildSemanticMap(spline.ControlVertices.Input, collada);
		if (!inputs.ContainsKey(InputSemantic.POSITION.ToString())) {
			return;
		}
		if (!inputs.ContainsKey(InputSemantic.INTERPOLATION.ToString())) {
			return;
		}
		string[][] positions = inputs[InputSemantic.POSITION.ToString()];
		string[][] interpolations = inputs[InputSemantic.INTERPOLATION.ToString()];
		// Requires one interpolation entry per control vertex, and every position must have three
		// components.
		if (positions.Length != interpolations.Length) {
			return;
		}
		foreach (string[] position in positions) {
			if (position.Length < 3) {
				return;
			}
		}
		System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
		// Segment i joins vertex i to vertex i+1 using interpolation i, so the last entry is never
		// read; four vertices give three segments.
		for (int i = 0; i < interpolations.Length - 1; i++) {
			string[] interpolation = interpolations[i];
			if (interpolation.Length == 0 || string.IsNullOrEmpty(interpolation[0])) {
				continue;
			}
			// Each position's three strings are joined by a format string and parsed back, and a
			// parse giving fewer than three numbers skips the segment.
			double[] startValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), positions[i][0], positions[i][1], positions[i][2]));
			double[] endValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), positions[i + 1][0], positions[i + 1][1], positions[i + 1][2]));
			if (startValues.Length < 3 || endValues.Length < 3) {
				continue;
			}
			ZenviNor.Primitives.Point3D start = new ZenviNor.Primitives.Point3D(startValues[0], startValues[1], startValues[2]);
			ZenviNor.Primitives.Point3D end = new ZenviNor.Primitives.Point3D(endValues[0], endValues[1], endValues[2]);
			string kind = interpolation[0];
			// For this kind only the endpoints are kept, and the start is added only while the
			// list is still empty, so shared vertices are not doubled.
			if (kind == ResourceStrings2.GetString(-923319216)) {
				if (points.Count == 0) {
					points.Add(start);
				}
				points.Add(end);
				continue;
			}
			// Any other kind, or missing or short tangent inputs, skips just this segment and goes
			// on to the next one.
			bool bezier = kind == ResourceStrings2.GetString(-923304761);
			bool hermite = !bezier && kind == ResourceStrings2.GetString(-923304758);
			if (!bezier && !hermite) {
				continue;
			}
			if (!inputs.ContainsKey(InputSemantic.IN_TANGENT.ToString())) {
				continue;
			}
			if (!inputs.ContainsKey(InputSemantic.OUT_TANGENT.ToString())) {
				continue;
			}
			string[][] inTangents = inputs[InputSemantic.IN_TANGENT.ToString()];
			string[][] outTangents = inputs[InputSemantic.OUT_TANGENT.ToString()];
			// The out-tangent comes from the segment's start vertex and the in-tangent from its
			// end vertex.
			if (outTangents.Length <= i || inTangents.Length <= i + 1 || outTangents[i].Length < 3 || inTangents[i + 1].Length < 3) {
				continue;
			}
			double[] outValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), outTangents[i][0], outTangents[i][1], outTangents[i][2]));
			double[] inValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), inTangents[i + 1][0], inTangents[i + 1][1], inTangents[i + 1][2]));
			if (outValues.Length < 3 || inValues.Length < 3) {
				continue;
			}
			ZenviNor.Primitives.Point3D outTangent = new ZenviNor.Primitives.Point3D(outValues[0], outValues[1], outValues[2]);
			ZenviNor.Primitives.Point3D inTangent = new ZenviNor.Primitives.Point3D(inValues[0], inValues[1], inValues[2]);
			if (bezier) {
				// Cubic Bezier with outTangent and inTangent as the inner control points. Adding
				// 0.1 ten times gives 0.9999999999999999, so the loop takes eleven samples and the
				// last one lands at t almost exactly 1.
				for (double t = 0d; t <= 1d; t += 0.1d) {
					ZenviNor.Primitives.Point3D pt = start * System.Math.Pow(1d - t, 3d) + outTangent * 3d * t * System.Math.Pow(1d - t, 2d) + inTangent * 3d * t * t * (1d - t) + end * t * t * t;
					// The t = 0 sample is dropped once points exist, since it repeats the end of
					// the previous segment.
					if (!((System.Math.Abs(t) < double.Epsilon) && points.Count > 0)) {
						points.Add(pt);
					}
				}
			} else {
				for (double t = 0d; t <= 1d; t += 0.1d) {
					// Cubic Hermite basis with tangents 3*(outTangent - start) and 3*(end -
					// inTangent), the end derivatives that a Bezier with the same control points
					// would have.
					ZenviNor.Primitives.Point3D pt = start * (2d * t * t * t - 3d * t * t + 1d) + (outTangent - start) * 3d * (t * t * t - 2d * t * t + t) + (end - inTangent) * 3d * (t * t * t - t * t) + end * (-2d * t * t * t + 3d * t * t);
					if (!((System.Math.Abs(t) < double.Epsilon) && points.Count > 0)) {
						points.Add(pt);
					}
				}
			}
		}
		IOrientationSource orientationSource = holder as IOrientationSource;
		OrientationTypes orientation = orientationSource == null ? OrientationTypes.FORWARD : orientationSource.GetOrientation();
		// Any orientation whose value isn't zero reverses the list in place by swapping from both
		// ends; a holder that isn't an IOrientationSource counts as FORWARD.
		if (orientation != 0) {
			for (int x = 0; x < points.Count / 2; x++) {
				ZenviNor.Primitives.Point3D swap = points[x];
				points[x] = points[points.Count - 1 - x];
				points[points.Count - 1 - x] = swap;
			}
		}
		// The controller matrix is applied after the reversal, one point at a time.
		if (transform != null) {
			for (int index = 0; index < points.Count; index++) {
				points[index].Transform(transform);
			}
		}
		Vector3D2[] vertices = new Vector3D2[points.Count];
		for (int y = 0; y < points.Count; y++) {
			vertices[y] = new Vector3D2(points[y].X, points[y].Y, points[y].Z);
		}
		// Added even when every segment was skipped, in which case the sequence is empty.
		container.AddChild(new PointSequence3(vertices));
	}

	/// <summary>
	/// Same checks and sampling as ReadNode, but each failed check returns false, no container is
	/// needed, and the result is the box around the transformed points. min and max start as null,
	/// so every false return leaves them null.
	/// </summary>
	internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max) {
		min = null;
		max = null;
		if (collada == null || collada.Items == null || holder == null) {
			return false;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.Spline spline = ((object)holder.Element()) as ZenviNor.FileFormats.Collada.FileParser.Elements.Spline;
		if (spline == null || spline.ControlVertices == null || spline.ControlVertices.Input == null) {
			return false;
		}
		Matrix4 transform = GetControllerOf(holder);
		if (spline.Source != null) {
			foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.Source source in spline.Source) {
				collada.RegisterSource(source.Id, source);
			}
		}
		System.Collections.Generic.Dictionary<string, string[][]> inputs = ColladaSourceHelper.BuildSemanticMap(spline.ControlVertices.Input, collada);
		if (!inputs.ContainsKey(InputSemantic.POSITION.ToString())) {
			return false;
		}
		if (!inputs.ContainsKey(InputSemantic.INTERPOLATION.ToString())) {
			return false;
		}
		string[][] positions = inputs[InputSemantic.POSITION.ToString()];
		string[][] interpolations = inputs[InputSemantic.INTERPOLATION.ToString()];
		if (positions.Length != interpolations.Length) {
			return false;
		}
		foreach (string[] position in positions) {
			if (position.Length < 3) {
				return false;
			}
		}
		System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
		for (int i = 0; i < interpolations.Length - 1; i++) {
			string[] interpolation = interpolations[i];
			if (interpolation.Length == 0 || string.IsNullOrEmpty(interpolation[0])) {
				continue;
			}
			double[] startValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), positions[i][0], positions[i][1], positions[i][2]));
			double[] endValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), positions[i + 1][0], positions[i + 1][1], positions[i + 1][2]));
			if (startValues.Length < 3 || endValues.Length < 3) {
				continue;
			}
			ZenviNor.Primitives.Point3D start = new ZenviNor.Primitives.Point3D(startValues[0], startValues[1], startValues[2]);
			ZenviNor.Primitives.Point3D end = new ZenviNor.Primitives.Point3D(endValues[0], endValues[1], endValues[2]);
			string kind = interpolation[0];
			if (kind == ResourceStrings2.GetString(-923319216)) {
				if (points.Count == 0) {
					points.Add(start);
				}
				points.Add(end);
				continue;
			}
			bool bezier = kind == ResourceStrings2.GetString(-923304761);
			bool hermite = !bezier && kind == ResourceStrings2.GetString(-923304758);
			if (!bezier && !hermite) {
				continue;
			}
			if (!inputs.ContainsKey(InputSemantic.IN_TANGENT.ToString())) {
				continue;
			}
			if (!inputs.ContainsKey(InputSemantic.OUT_TANGENT.ToString())) {
				continue;
			}
			string[][] inTangents = inputs[InputSemantic.IN_TANGENT.ToString()];
			string[][] outTangents = inputs[InputSemantic.OUT_TANGENT.ToString()];
			if (outTangents.Length <= i || inTangents.Length <= i + 1 || outTangents[i].Length < 3 || inTangents[i + 1].Length < 3) {
				continue;
			}
			double[] outValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), outTangents[i][0], outTangents[i][1], outTangents[i][2]));
			double[] inValues = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), inTangents[i + 1][0], inTangents[i + 1][1], inTangents[i + 1][2]));
			if (outValues.Length < 3 || inValues.Length < 3) {
				continue;
			}
			ZenviNor.Primitives.Point3D outTangent = new ZenviNor.Primitives.Point3D(outValues[0], outValues[1], outValues[2]);
			ZenviNor.Primitives.Point3D inTangent = new ZenviNor.Primitives.Point3D(inValues[0], inValues[1], inValues[2]);
			if (bezier) {
				for (double t = 0d; t <= 1d; t += 0.1d) {
					ZenviNor.Primitives.Point3D pt = start * System.Math.Pow(1d - t, 3d) + outTangent * 3d * t * System.Math.Pow(1d - t, 2d) + inTangent * 3d * t * t * (1d - t) + end * t * t * t;
					if (!((System.Math.Abs(t) < double.Epsilon) && points.Count > 0)) {
						points.Add(pt);
					}
				}
			} else {
				for (double t = 0d; t <= 1d; t += 0.1d) {
					ZenviNor.Primitives.Point3D pt = start * (2d * t * t * t - 3d * t * t + 1d) + (outTangent - start) * 3d * (t * t * t - 2d * t * t + t) + (end - inTangent) * 3d * (t * t * t - t * t) + end * (-2d * t * t * t + 3d * t * t);
					if (!((System.Math.Abs(t) < double.Epsilon) && points.Count > 0)) {
						points.Add(pt);
					}
				}
			}
		}
		IOrientationSource orientationSource = holder as IOrientationSource;
		OrientationTypes orientation = orientationSource == null ? OrientationTypes.FORWARD : orientationSource.GetOrientation();
		if (orientation != 0) {
			for (int x = 0; x < points.Count / 2; x++) {
				ZenviNor.Primitives.Point3D swap = points[x];
				points[x] = points[points.Count - 1 - x];
				points[points.Count - 1 - x] = swap;
			}
		}
		if (transform != null) {
			for (int index = 0; index < points.Count; index++) {
				points[index].Transform(transform);
			}
		}
		ZenviNor.Primitives.Point3D lower, upper;
		ColladaHelper.ComputeBounds(points.ToArray(), out lower, out upper);
		// A null corner from ComputeBounds gives false, with both outputs still null.
		if (lower == null || upper == null) {
			return false;
		}
		min = new Vector3D2(lower.X, lower.Y, lower.Z);
		max = new Vector3D2(upper.X, upper.Y, upper.Z);
		return true;
	}
}
