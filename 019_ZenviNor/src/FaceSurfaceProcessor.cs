/// <summary>
/// Reads the faces of a parametric surface body from a COLLADA `Faces` element. It does this in two
/// ways that walk the same path. `BuildPrimitiveMap` splits the inputs into arrays indexed by face,
/// then by wire, then by value. For every face the depth tracker selects, each wire is resolved to
/// a curve element and the face's surface is matched by sid. The curve is then bound onto the bound
/// surface element. `ReadNode` runs the readers of the bound wires and then the surface's reader.
/// `TryReadInputs` does the same binding with a transparent color and merges the bounds the wire
/// readers report.
/// </summary>
internal sealed class FaceSurfaceProcessor : ColladaReaderBase
{
    /// <summary>
    /// Every failure here is silent: a missing document, holder or `Faces` element, a container
    /// that is not a `VisitableNode2`, or inconsistent input sizes all return without reading
    /// anything.
    /// </summary>
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
		{
			return;
		}

        ZenviNor.FileFormats.Collada.FileParser.Elements.Faces faces = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Faces;
		// Both casts are optional capabilities of the holder. Without a depth tracker every face
		// is read. Without a surface holder, no wire can be bound.
		IDepthTracker depthTracker = holder as IDepthTracker;
		ISurfaceHolder surfaceHolder = holder as ISurfaceHolder;
		if (faces == null)
		{
			return;
		}

		// The map is keyed by input semantic name. Each value is indexed as [face][wire][value];
		// for example, `wires[f][w][0]` is a wire reference and `wires[f][w][1]` is its curve
		// index.
		System.Collections.Generic.Dictionary<string, string[][][]> inputs = ColladaSourceHelper.BuildPrimitiveMap(faces.Count, faces.Input, faces.WiresCount, faces.Primitives, collada);
		// SURFACE, WIRE and ORIENTATION inputs are required. MATERIAL is optional.
		if (!inputs.ContainsKey(InputSemantic.SURFACE.ToString())
			|| !inputs.ContainsKey(InputSemantic.WIRE.ToString())
			|| !inputs.ContainsKey(InputSemantic.ORIENTATION.ToString()))
		{
			return;
		}

		string[][][] wires = inputs[InputSemantic.WIRE.ToString()];
		string[][][] orientations = inputs[InputSemantic.ORIENTATION.ToString()];
		// Gives the declared number of wires for each face, read from `faces.WiresCount` through
		// `cstv`.
		int[] wireCounts = ColladaSourceReader.cstv(faces.WiresCount);
		string[][][] surfaces = inputs[InputSemantic.SURFACE.ToString()];
		string[][][] materials = null;
		if (inputs.ContainsKey(InputSemantic.MATERIAL.ToString()))
		{
			materials = inputs[InputSemantic.MATERIAL.ToString()];
		}

		// All four per-face arrays must have exactly `faces.Count` entries, so the loop below can
		// index them by `faceIndex` directly.
		if (wires.Length != (long)faces.Count || orientations.Length != (long)faces.Count || wireCounts.Length != (long)faces.Count || surfaces.Length != (long)faces.Count)
		{
			return;
		}

		for (ulong faceIndex = 0ul; faceIndex < faces.Count; faceIndex++)
		{
			// A depth of -1 selects every face. Any other depth selects only the face with that
			// index; for example, depth 2 over 5 faces reads face 2 alone.
			if (depthTracker == null || depthTracker.GetDepth() == -1 || depthTracker.GetDepth() == (int)faceIndex)
			{
				string[][] faceWires = wires[faceIndex];
				string[][] faceOrientations = orientations[faceIndex];
				string[][] faceSurfaces = surfaces[faceIndex];
				int wireCount = wireCounts[faceIndex];
				// A face whose wire or orientation list does not match its declared wire count is
				// skipped entirely.
				if (faceWires.Length == wireCount && faceOrientations.Length == wireCount)
				{
					string[][] faceMaterials = null;
					// Materials are used only when there is one entry per face. Otherwise every
					// wire keeps an empty material id.
					if (materials != null && materials.Length == (int)faces.Count)
					{
						faceMaterials = materials[faceIndex];
					}
					ElementHolder surfaceElement = null;
					// The surface element is bound only while handling wire 0, and the face's
					// later wires are bound against it. If wire 0 fails any check, no wire of that
					// face is read and the surface reader does not run.
					for (int wireIndex = 0; wireIndex < wireCount; wireIndex++)
					{
						string[] wire = faceWires[wireIndex];
						string[] orientation = faceOrientations[wireIndex];
						string[] surface = faceSurfaces[wireIndex];
						// A usable wire needs at least a reference and a curve index. Orientation
						// and surface need at least one value each.
						if (wire.Length > 1 && orientation.Length != 0 && surface.Length != 0)
						{
							string materialId = string.Empty;
							if (faceMaterials != null && faceMaterials.Length == wireCount && faceMaterials[wireIndex] != null && faceMaterials[wireIndex].Length != 0)
							{
								materialId = faceMaterials[wireIndex][0];
							}
							// `Enum.IsDefined` with a string checks member names case-sensitively,
							// so the `Enum.Parse` that follows cannot fail.
							if (System.Enum.IsDefined(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]))
							{
								ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orientationType = (ZenviNor.FileFormats.Collada.FileParser.OrientationTypes)System.Enum.Parse(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]);
								int curveIndex;
								// The curve index must parse as an integer, and the reference must
								// begin with the prefix from the resource lookup. Leading '#'
								// characters are then stripped to form the element id.
								if (int.TryParse(wire[1], out curveIndex) && !string.IsNullOrEmpty(wire[0]) && wire[0].StartsWith(ResourceStrings2.GetString(-923331296)))
								{
									string wireId = wire[0].TrimStart(new char[] { '#' });
									// The element is fetched with `ftje` only for ids that `ftjd`
									// accepts.
									if (collada.ftjd(wireId))
									{
										ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement wireElement = collada.ftje(wireId);
										if (wireElement != null && !string.IsNullOrEmpty(surface[0]) && surfaceHolder != null && surfaceHolder.GetSurfaces() != null)
										{
											ZenviNor.FileFormats.Collada.FileParser.Elements.Surface matchedSurface = null;
											// The first surface whose `Sid` equals the face's
											// surface value under a case-sensitive
											// invariant-culture comparison wins.
											foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.Surface candidate in surfaceHolder.GetSurfaces().Surface)
											{
												if (surface[0].Equals(candidate.Sid, System.StringComparison.InvariantCulture))
												{
													matchedSurface = candidate;
													break;
												}
											}
											if (matchedSurface != null)
											{
												// The color comes from this wire's material id. At
												// wire 0, the same color is also used to bind the
												// surface.
												ArgbColor3 color = ResolveTargetById(builder, holder, materialId, collada);
												if (wireIndex == 0)
												{
													surfaceElement = matchedSurface.BindTarget(GetControllerOf(holder), color);
												}
												if (surfaceElement != null)
												{
													// The wire is bound with the holder's controller and
													// curves, the surface element as its transform, the
													// parsed curve index and the orientation. Its reader
													// runs at once on the same container, so every wire
													// reader runs before the surface reader.
													ElementHolder wireHolder = wireElement.BindTargetCurveIndex(GetControllerOf(holder), color, GetCurves(holder), surfaceElement as IColladaTransform, curveIndex, orientationType);
													if (wireHolder != null)
													{
														ColladaReaderBase wireReader = wireHolder.CreateHandler();
														if (wireReader != null)
														{
															wireReader.ReadNode(wireHolder, container, builder, collada);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					// The surface reader runs once per face, after all of that face's wires have
					// been handled.
					if (surfaceElement != null)
					{
						ColladaReaderBase surfaceReader = surfaceElement.CreateHandler();
						if (surfaceReader != null)
						{
							surfaceReader.ReadNode(surfaceElement, container, builder, collada);
						}
					}
				}
			}
		}
    }

    /// <summary>
    /// Applies the same validation, face selection and wire checks as `ReadNode`, but needs no
    /// container and ignores materials. It returns true only if at least one wire reader reported
    /// bounds, so `min` and `max` stay null otherwise.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
		min = null;
		max = null;
		if (collada == null || collada.Items == null || holder == null)
		{
			return false;
		}

        ZenviNor.FileFormats.Collada.FileParser.Elements.Faces faces = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Faces;
		IDepthTracker depthTracker = holder as IDepthTracker;
		ISurfaceHolder surfaceHolder = holder as ISurfaceHolder;
		if (faces == null)
		{
			return false;
		}

		System.Collections.Generic.Dictionary<string, string[][][]> inputs = ColladaSourceHelper.BuildPrimitiveMap(faces.Count, faces.Input, faces.WiresCount, faces.Primitives, collada);
		if (!inputs.ContainsKey(InputSemantic.SURFACE.ToString())
			|| !inputs.ContainsKey(InputSemantic.WIRE.ToString())
			|| !inputs.ContainsKey(InputSemantic.ORIENTATION.ToString()))
		{
			return false;
		}

		string[][][] wires = inputs[InputSemantic.WIRE.ToString()];
		string[][][] orientations = inputs[InputSemantic.ORIENTATION.ToString()];
		int[] wireCounts = ColladaSourceReader.cstv(faces.WiresCount);
		string[][][] surfaces = inputs[InputSemantic.SURFACE.ToString()];
		if (wires.Length != (long)faces.Count || orientations.Length != (long)faces.Count || wireCounts.Length != (long)faces.Count || surfaces.Length != (long)faces.Count)
		{
			return false;
		}

		for (ulong faceIndex = 0ul; faceIndex < faces.Count; faceIndex++)
		{
			if (depthTracker == null || depthTracker.GetDepth() == -1 || depthTracker.GetDepth() == (int)faceIndex)
			{
				string[][] faceWires = wires[faceIndex];
				string[][] faceOrientations = orientations[faceIndex];
				string[][] faceSurfaces = surfaces[faceIndex];
				int wireCount = wireCounts[faceIndex];
				if (faceWires.Length == wireCount && faceOrientations.Length == wireCount)
				{
					for (int wireIndex = 0; wireIndex < wireCount; wireIndex++)
					{
						string[] wire = faceWires[wireIndex];
						string[] orientation = faceOrientations[wireIndex];
						string[] surface = faceSurfaces[wireIndex];
						if (wire.Length > 1 && orientation.Length != 0 && surface.Length != 0 && System.Enum.IsDefined(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]))
						{
							ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orientationType = (ZenviNor.FileFormats.Collada.FileParser.OrientationTypes)System.Enum.Parse(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]);
							int curveIndex;
							if (int.TryParse(wire[1], out curveIndex) && !string.IsNullOrEmpty(wire[0]) && wire[0].StartsWith(ResourceStrings2.GetString(-923331296)))
							{
								string wireId = wire[0].TrimStart(new char[] { '#' });
								if (collada.ftjd(wireId))
								{
									ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement wireElement = collada.ftje(wireId);
									if (wireElement != null && !string.IsNullOrEmpty(surface[0]) && surfaceHolder != null && surfaceHolder.GetSurfaces() != null)
									{
										ZenviNor.FileFormats.Collada.FileParser.Elements.Surface matchedSurface = null;
										foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.Surface candidate in surfaceHolder.GetSurfaces().Surface)
										{
											if (surface[0].Equals(candidate.Sid, System.StringComparison.InvariantCulture))
											{
												matchedSurface = candidate;
												break;
											}
										}
										if (matchedSurface != null)
										{
											// Unlike `ReadNode`, the surface is bound again for
											// each wire, always with a transparent color, since
											// only positions matter here.
											ElementHolder surfaceElement = matchedSurface.BindTarget(GetControllerOf(holder), ArgbColor3.Transparent);
											if (surfaceElement != null)
											{
												ElementHolder wireHolder = wireElement.BindTargetCurveIndex(GetControllerOf(holder), ArgbColor3.Transparent, GetCurves(holder), surfaceElement as IColladaTransform, curveIndex, orientationType);
												if (wireHolder != null)
												{
													ColladaReaderBase wireReader = wireHolder.CreateHandler();
													Vector3D2 wireMin;
													Vector3D2 wireMax;
													// A wire contributes only when it has a reader and
													// that reader itself reports bounds. Other wires are
													// passed over without affecting the result.
													if (wireReader != null && wireReader.TryReadInputs(wireHolder, collada, out wireMin, out wireMax))
													{
														// The first wire that reports bounds sets `min` and
														// `max` directly.
														if (min == null && max == null)
														{
															min = wireMin;
															max = wireMax;
														}
														else
														{
															ZenviNor.Primitives.Point3D boundsMin;
															ZenviNor.Primitives.Point3D boundsMax;
															// Later wires widen the box by bounding the four
															// corner points. For example, an existing box
															// (0,0,0)-(1,1,1) merged with (-1,2,0)-(0,3,1)
															// becomes (-1,0,0)-(1,3,1).
															ColladaHelper.ComputeBounds(new ZenviNor.Primitives.Point3D[]
															{
																new ZenviNor.Primitives.Point3D(min),
																new ZenviNor.Primitives.Point3D(max),
																new ZenviNor.Primitives.Point3D(wireMin),
																new ZenviNor.Primitives.Point3D(wireMax)
															}, out boundsMin, out boundsMax);
															min = new Vector3D2(boundsMin.X, boundsMin.Y, boundsMin.Z);
															max = new Vector3D2(boundsMax.X, boundsMax.Y, boundsMax.Z);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// The result is false when no selected wire produced bounds, even if faces exist.
		return min != null && max != null;
    }
}
