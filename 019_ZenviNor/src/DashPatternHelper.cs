/*
 * Builds dash patterns for CAD line types and the pens that draw them. GetDashPattern looks up a
 * stored pattern under a key made from line type, layer and scale, and otherwise has
 * ComputeDashPattern resolve the line type through GetLineType. That method merges the raw lengths
 * into alternating dash and gap runs, then rescales them by LTSCALE and by model-space or
 * paper-space factors. CreateLineWithDashes puts the result, or a per-style override, on a pen
 * from CreatePenWithDashes. The static penOptions field, set through SetPenOptions, is read by
 * every pen factory. CollectDashSegments walks a shape tree and records the points where dash gaps
 * fall along path segments.
 */
using System;
using System.Collections.Generic;

internal sealed class DashPatternHelper
{
	/// <summary>
	/// Shared by every pen factory here; while non-null, its start and end caps replace the default
	/// caps.
	/// </summary>
	static ZenviNor.ImageOptions.PenOptions penOptions;

	/// <summary>
	/// Returns a new array with each length divided by |scale|, so {4, 2} with scale -2 gives {2,
	/// 1}; null input gives null. Every caller rejects zero and NaN before calling.
	/// </summary>
	internal static float[] ScaleDashes(float[] dashes, float scale)
	{
		if (dashes == null)
		{
			return null;
		}
		float[] result = new float[dashes.Length];
		Array.Copy(dashes, result, dashes.Length);
		for (int i = 0; i < dashes.Length; i++)
		{
			result[i] = dashes[i] / Math.Abs(scale);
		}
		return result;
	}

	/// <summary>
	/// Returns null when the tables are missing or empty or the name is not found, and throws when
	/// the layer itself is unknown. A null or special line type name falls back to the layer's line
	/// type, and lookups use lowercase keys. An explicit name is used only when the layer also has
	/// a line type name.
	/// </summary>
	internal static ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject GetLineType(string lineTypeName, string layerName, ZenviNor.FileFormats.Cad.EldeTix image)
	{
		if ((layerName == null) || (image.GetLayers() == null) || (image.GetLineTypes() == null) || (image.GetLayers().Count == 0) || (image.GetLineTypes().Keys.Count == 0))
		{
			return null;
		}
		ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject cadLineTypeTableObject = null;
		ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layer = image.GetLayers().GetLayer(layerName);
		if (layer == null)
		{
			throw new Exception(string.Format(ResourceStrings2.GetString(-923310755), layerName));
		}
		if ((lineTypeName == null) || (lineTypeName.ToLower() == ResourceStrings2.GetString(-923305218)))
		{
			if (layer.LineTypeName != null)
			{
				string text = layer.LineTypeName.ToLower();
				if (image.GetLineTypes().ContainsKey(text.ToLower()))
				{
					cadLineTypeTableObject = image.GetLineTypes()[text.ToLower()];
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
		else if (layer.LineTypeName != null && image.GetLineTypes().ContainsKey(lineTypeName.ToLower()))
		{
			cadLineTypeTableObject = image.GetLineTypes()[lineTypeName.ToLower()];
		}
		else
		{
			return null;
		}
		return cadLineTypeTableObject;
	}

	/// <summary>
	/// patternLength is filled only when the pattern is computed here; a stored hit returns it as
	/// 0.
	/// </summary>
	internal static float[] GetDashPattern(string lineTypeName, string layerName, double scale, CadRenderer renderer, out float patternLength)
	{
		float[] array = null;
		// Scale is formatted with the invariant culture, so the same inputs give the same key
		// under any locale.
		string text = ResourceStrings2.GetString(-923305280) + lineTypeName + ResourceStrings2.GetString(-923315047) + layerName + ResourceStrings2.GetString(-923315047) + scale.ToString(System.Globalization.CultureInfo.InvariantCulture);
		if (renderer.GetBounds() != null)
		{
			if (renderer.GetBounds().Contains(text))
			{
				array = renderer.GetBounds().GetValue(text);
			}
		}
		patternLength = 0f;
		if (array == null)
		{
			array = ComputeDashPattern(lineTypeName, layerName, scale, renderer.GetEldeTix(), renderer, renderer.renderBackend, out patternLength);
			renderer.GetBounds();
		}
		return array;
	}

	/// <summary>
	/// Returns null for missing tables, for one special line type name, for an unknown line type,
	/// and for results shorter than two entries. Positive source lengths are dashes and negative
	/// ones are gaps.
	/// </summary>
	private static float[] ComputeDashPattern(string lineTypeName, string layerName, double scale, ZenviNor.FileFormats.Cad.EldeTix image, CadRenderer renderer, FillMode fillMode, out float patternLength)
	{
		patternLength = 0f;
		float[] array;
		if ((layerName == null) || (image.GetLayers() == null) || (image.GetLineTypes() == null) || (image.GetLayers().Count == 0) || (image.GetLineTypes().Keys.Count == 0))
		{
			array = null;
		}
		else if (lineTypeName != null && lineTypeName.ToLower() == ResourceStrings2.GetString(-923305262))
		{
			array = null;
		}
		else
		{
			ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject cadLineTypeTableObject = GetLineType(lineTypeName, layerName, image);
			if (cadLineTypeTableObject == null)
			{
				array = null;
			}
			else
			{
				List<float> list = new List<float>();
				// A scale this close to zero is treated as 1 so the lengths don't collapse.
				if (Math.Abs(scale) <= 1.0000000116860974E-07)
				{
					scale = 1.0;
				}
				float total = 0f;
				for (int i = 0; i < cadLineTypeTableObject.DashDotLength.Count; i++)
				{
					total += (float)Math.Abs(scale * cadLineTypeTableObject.DashDotLength[i]);
				}
				// minDash is 1% of the total absolute length. For lengths {0.5, -0.25, 0, -0.25}
				// the total is 1.0 and minDash is 0.01.
				float minDash = total / 100f;
				float run = 0f;
				float added = 0f;
				for (int j = 0; j < cadLineTypeTableObject.DashDotLength.Count; j++)
				{
					float length = (float)(scale * cadLineTypeTableObject.DashDotLength[j]);
					// A zero-length entry (a dot) gets a length of minDash so it stays visible.
					// added tracks the extra length this puts in.
					if (length == 0f)
					{
						length = minDash;
						added += length;
					}
					else if (length == -0f)
					{
						length = 0f - minDash;
						added += length;
					}
					// When the pattern begins with a gap, a tiny leading dash keeps the array
					// starting with a dash.
					if (j == 0 && length < 0f)
					{
						list.Add(minDash / 10f);
						added += minDash / 10f;
					}
					// Same-sign lengths are merged, and a sign change writes out the run so far.
					// The example above becomes {0.5, 0.25, 0.01, 0.25}.
					if ((run > 0f && length < 0f) || (run < 0f && length > 0f))
					{
						list.Add(Math.Abs(run));
						run = 0f;
					}
					run += length;
				}
				if (run != 0f)
				{
					list.Add(Math.Abs(run));
				}
				// An odd count is padded with a tiny gap so the entries form complete dash and gap
				// pairs.
				if (list.Count % 2 == 1)
				{
					list.Add(minDash / 10f);
					added += minDash / 10f;
				}
				// Dividing by (total + added) / total shrinks the padded pattern back to the
				// original total. In the example 1.01 / 1.01 gives 1.0. When total is 0 this is
				// NaN and the step is skipped.
				float correction = (total + added) / total;
				float[] array2 = list.ToArray();
				if (correction != 0f && !float.IsNaN(correction))
				{
					array2 = ScaleDashes(array2, correction);
				}
				// Dividing by 1/LTSCALE multiplies each length by |LTSCALE|, so LTSCALE 2 doubles
				// the pattern.
				List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> list2 = GetHeaderParameters(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LTSCALE, image);
				if (list2 != null && list2.Count > 0)
				{
					double ltScale = ((ZenviNor.FileFormats.Cad.CadParameters.CadDoubleParameter)list2[0]).Value;
					if (ltScale != 0.0 && !double.IsNaN(ltScale))
					{
						array2 = ScaleDashes(array2, (float)(1.0 / ltScale));
					}
				}
				// In model space, a stored dictionary variable decides whether to divide by the
				// renderer's scale factor. Without one, the version does: ordinal 8 and above, or
				// AC1021 with maintenance version 50 or higher.
				if (renderer.spaceMode == SpaceMode.ModelSpace)
				{
					bool flag = false;
					string text = GetDictionaryValue(ResourceStrings2.GetString(-923305308), image);
					if (!string.IsNullOrEmpty(text))
					{
						if (text != ResourceStrings2.GetString(-923332216))
						{
							flag = true;
						}
					}
					else
					{
						ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion acadVersion = image.Header.AcadVersion;
						if ((int)acadVersion >= 8)
						{
							flag = true;
						}
						else if (acadVersion == ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1021)
						{
							List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> value;
							if (image.Header.HeaderProperties.TryGetValue(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADMAINTVER, out value))
							{
								short maintenanceVersion = ((ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter)(value[0])).Value;
								if (maintenanceVersion >= 50)
								{
									flag = true;
								}
							}
						}
					}
					if (flag)
					{
						float scaleFactor = renderer.GetScaleFactor();
						if (scaleFactor != 0f && !float.IsNaN(scaleFactor))
						{
							array2 = ScaleDashes(array2, scaleFactor);
						}
					}
				}
				else
				{
					// In paper space, the layout's PsltScale flag decides when a layout is
					// available; otherwise the header PSLTSCALE decides, and a missing header
					// counts as on.
					bool flag = false;
					if (renderer.GetRenderContext() != null && renderer.GetRenderContext().GetLayoutBounds() != null && renderer.GetRenderContext().GetLayoutBounds().Layout != null)
					{
						if ((renderer.GetRenderContext().GetLayoutBounds().Layout.ControlFlag & ZenviNor.FileFormats.Cad.CadConsts.CadLayoutControlFlag.PsltScale) == ZenviNor.FileFormats.Cad.CadConsts.CadLayoutControlFlag.PsltScale)
						{
							flag = true;
						}
					}
					else
					{
						List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> list3 = GetHeaderParameters(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PSLTSCALE, image);
						if (list3 == null)
						{
							flag = true;
						}
						else
						{
							flag = ((ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter)list3[0]).Value != 0;
						}
					}
					if (flag && renderer.GetViewport() != null)
					{
						// Dividing by viewport height over view height puts the lengths in
						// viewport units. Height 10 over view height 100 gives 0.1, which
						// multiplies every length by 10.
						float viewScale = (float)(renderer.GetViewport().Height / ViewportHandler.GetViewHeight(renderer.GetViewport()));
						if (viewScale != 0f && !float.IsNaN(viewScale))
						{
							array2 = ScaleDashes(array2, viewScale);
						}
					}
				}
				// A single entry cannot form a dash and gap pair, so the line is drawn solid.
				if (array2.Length > 1)
				{
					if (fillMode == FillMode.Winding)
					{
						FillZeroDashes(array2);
					}
					// patternLength is the sum of the final lengths, that is one full cycle.
					for (int k = 0; k < array2.Length; k++)
					{
						patternLength += array2[k];
					}
					array = array2;
				}
				else
				{
					array = null;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Replaces near-zero entries in place with a tenth of the average non-zero length. {2, 0, 4,
	/// 0} has an average of 3 and becomes {2, 0.3, 4, 0.3}. An all-zero array is left unchanged.
	/// </summary>
	internal static void FillZeroDashes(float[] dashes)
	{
		float sum = 0f;
		int count = 0;
		for (int i = 0; i < dashes.Length; i++)
		{
			float length = Math.Abs(dashes[i]);
			if (length > float.Epsilon)
			{
				sum += length;
				count++;
			}
		}
		if (count > 0)
		{
			sum /= count;
			float fillValue = sum / 10f;
			for (int j = 0; j < dashes.Length; j++)
			{
				if (Math.Abs(dashes[j]) < float.Epsilon)
				{
					dashes[j] = fillValue;
				}
			}
		}
	}

	/// <summary>
	/// Recurses through nested ShapeGroups. A group's own pen, or that of its first child group,
	/// replaces the inherited dashes. Any NaN in the dashes ends the walk and returns the list as
	/// it stands.
	/// </summary>
	public static List<LocatedPoint> CollectDashSegments(NodeBase5 node, float[] dashes)
	{
		LocatedPoint item = default(LocatedPoint);
		List<LocatedPoint> list = new List<LocatedPoint>();
		ContainerElement container = node as ContainerElement;
		if (container == null)
		{
			return list;
		}
		if (container is ShapeGroup)
		{
			if (((ShapeGroup)container).GetPen() != null)
			{
				dashes = ((ShapeGroup)container).GetPen().GetDashPattern();
			}
		}
		else if (container[0] is ShapeGroup && ((ShapeGroup)container[0]).GetPen() != null)
		{
			dashes = ((ShapeGroup)container[0]).GetPen().GetDashPattern();
		}
		if (dashes != null)
		{
			float[] array = dashes;
			for (int i = 0; i < array.Length; i++)
			{
				if (float.IsNaN(array[i]))
				{
					return list;
				}
			}
		}
		for (int j = 0; j < container.ChildCount(); j++)
		{
			NodeBase5 child = container[j];
			if (child is ShapeGroup)
			{
				list.AddRange(CollectDashSegments((ShapeGroup)child, dashes));
			}
			if (dashes != null && dashes.Length >= 2)
			{
				// Each offset is the middle of the gap after dash k. For {4, 2, 1, 3} the offsets
				// are 5 and 8.5, and the cycle is 10.
				double[] offsets = new double[dashes.Length / 2];
				double[] gaps = new double[dashes.Length / 2];
				double position = 0.0;
				for (int k = 0; k < offsets.Length; k++)
				{
					double step = dashes[k * 2] + dashes[k * 2 + 1] / 2f;
					offsets[k] = position + step;
					position += step + dashes[k * 2 + 1] / 2f;
					gaps[k] = dashes[k * 2 + 1];
				}
				double cycleLength = 0.0;
				foreach (float dash in dashes)
				{
					cycleLength += dash;
				}
				if (child is PathGeometry3)
				{
					PathGeometry3 path = (PathGeometry3)child;
					double patternStart = 0.0;
					double segmentStart = 0.0;
					int dashIndex = 0;
					int figureIndex = 0;
					int pointIndex = 0;
					double segmentLength = 0.0;
					double segmentAngle = 0.0;
					PointSequence3 figure = null;
					Vector3D2 start = null;
					Vector3D2 end = null;
					// The first segment runs between the first two points of the first figure.
					if (path.ChildCount() > 0)
					{
						figure = (PointSequence3)path[0];
						start = figure.GetPoints()[0];
						end = figure.GetPoints()[1];
						segmentLength = GeometryMath.Distance(start, end);
						segmentAngle = GeometryMath.GetAngle(start, end);
					}
					while (figureIndex < path.ChildCount())
					{
						bool nextSegment = false;
						bool nextDash = false;
						// When the next offset falls inside the current segment, a point is
						// recorded there with the segment angle in X and the gap length. Otherwise
						// the walk moves on to the next segment.
						if (patternStart + offsets[dashIndex] <= segmentStart + segmentLength)
						{
							nextDash = true;
							item.X = segmentAngle;
							item.Position = GeometryMath.PointAlongLine(start, end, patternStart + offsets[dashIndex] - segmentStart);
							item.Gap = gaps[dashIndex];
							list.Add(item);
						}
						else
						{
							nextSegment = true;
						}
						if (nextSegment)
						{
							pointIndex++;
							if (pointIndex >= figure.GetPoints().Count - 1)
							{
								// At the end of a figure, the walk adds a joining segment from
								// that figure's last point to the next figure's first point.
								// Setting -1 makes the next advance start at points 0 and 1.
								pointIndex = -1;
								figureIndex++;
								if (figureIndex < path.ChildCount())
								{
									// start must be read before figure is reassigned, because it
									// comes from the figure just finished.
									start = figure.GetPoints()[figure.GetPoints().Count - 1];
									figure = (PointSequence3)path[figureIndex];
									end = figure.GetPoints()[0];
								}
							}
							else
							{
								start = figure.GetPoints()[pointIndex];
								end = figure.GetPoints()[pointIndex + 1];
							}
							// segmentStart holds the distance along the whole path up to the start
							// of the current segment.
							segmentStart += segmentLength;
							segmentLength = GeometryMath.Distance(start, end);
							segmentAngle = GeometryMath.GetAngle(start, end);
						}
						if (nextDash)
						{
							dashIndex++;
							// After the last gap the walk starts the next cycle, with every offset
							// shifted by cycleLength.
							if (dashIndex >= offsets.Length)
							{
								dashIndex = 0;
								patternStart += cycleLength;
							}
						}
					}
				}
			}
		}
		return list;
	}

	public static void SetPenOptions(ZenviNor.ImageOptions.PenOptions options)
	{
		penOptions = options;
	}

	public static bool HasPenOptions()
	{
		return penOptions != null;
	}

	/// <summary>
	/// Colour comes from GetOwner and width from GetScale, with round caps and a round join.
	/// </summary>
	internal static PenSettings CreatePenFromLine(TransformEntry line)
	{
		return new PenSettings(line.GetOwner(), line.GetScale(), LineCap3.Round, LineCap3.Round, LineJoinStyle.Round);
	}

	public static PenSettings CreatePenWithJoin(TransformEntry line, LineJoinStyle join)
	{
		return CreatePenWithWidth(line.GetOwner(), line.GetScale(), join);
	}

	/// <summary>
	/// Configured pen options replace the caps but keep the join given here.
	/// </summary>
	public static PenSettings CreatePenWithWidth(ArgbColor3 color, float width, LineJoinStyle join)
	{
		if (HasPenOptions())
		{
			return new PenSettings(color, width, (LineCap3)penOptions.StartCap, (LineCap3)penOptions.EndCap, join);
		}
		return new PenSettings(color, width, join);
	}

	internal static PenSettings CreatePenForLine(TransformEntry line)
	{
		PenSettings result = ((!HasPenOptions()) ? CreatePenFromLine(line) : new PenSettings(line.GetOwner(), line.GetScale(), (LineCap3)penOptions.StartCap, (LineCap3)penOptions.EndCap, LineJoinStyle.Round));
		return result;
	}

	internal static PenSettings CreatePenForWidth(ArgbColor3 color, float width)
	{
		return CreatePenForLine(new TransformEntry(color, width));
	}

	/// <summary>
	/// Returns the value from the first dictionary where the name's index among the entry names
	/// points to a dictionary variable child. Returns an empty string when none matches.
	/// </summary>
	internal static string GetDictionaryValue(string name, ZenviNor.FileFormats.Cad.EldeTix image)
	{
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject obj in image.Objects)
		{
			ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary cadDictionary = obj as ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary;
			if (cadDictionary == null)
			{
				continue;
			}
			int index = cadDictionary.EntryNames.IndexOf(name);
			if (index < 0 || index >= obj.ChildObjects.Count)
			{
				continue;
			}
			ZenviNor.FileFormats.Cad.CadObjects.CadDictionaryVar cadDictionaryVar = obj.ChildObjects[index] as ZenviNor.FileFormats.Cad.CadObjects.CadDictionaryVar;
			if (cadDictionaryVar != null)
			{
				return cadDictionaryVar.Value;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns null when the header is missing or does not contain the attribute.
	/// </summary>
	internal static List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> GetHeaderParameters(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute attribute, ZenviNor.FileFormats.Cad.EldeTix image)
	{
		if (image.Header == null)
		{
			return null;
		}
		if (!image.Header.HeaderProperties.ContainsKey(attribute))
		{
			return null;
		}
		return image.Header.HeaderProperties[attribute];
	}

	/// <summary>
	/// When the style's header entry has a second value other than 31 and that value has an entry
	/// in DashPatterns, that pattern replaces the computed one.
	/// </summary>
	internal static ShapeGroup CreateLineWithDashes(TransformEntry line, string lineTypeName, string layerName, double scale, CadRenderer renderer)
	{
		ShapeGroup shapeGroup = new ShapeGroup();
		float patternLength = 0f;
		float[] array = ResolveDashPattern(lineTypeName, layerName, scale, renderer, out patternLength);
		float[] array2 = array;
		if (renderer.GetBounds2() != null)
		{
			// The index is the style version minus one and must lie between 0 and 254.
			short index = (short)(renderer.GetStyles().GetVersion() - 1);
			if (index >= 0 && index < 255)
			{
				HeaderReader24 headerReader = renderer.GetBounds2().HeaderEntries[index];
				if (headerReader.SecondShort() != 31)
				{
					if (renderer.GetBounds2().DashPatterns.ContainsKey(headerReader.SecondShort()))
					{
						array2 = renderer.GetBounds2().DashPatterns[headerReader.SecondShort()];
					}
				}
			}
		}
		shapeGroup.SetPen(CreatePenWithDashes(line, array2));
		return shapeGroup;
	}

	/// <summary>
	/// Without pen options, the caps are round when any dash is shorter than twice the line width,
	/// and flat otherwise. Width 1 with {1.5, 1} gives round caps, and {3, 1} gives flat ones. With
	/// pen options, the configured caps are kept.
	/// </summary>
	internal static PenSettings CreatePenWithDashes(TransformEntry line, float[] dashes)
	{
		PenSettings pen;
		if (!HasPenOptions())
		{
			pen = CreatePenFromLine(line);
			if (dashes != null && dashes.Length >= 2)
			{
				pen.SetDashPattern(dashes);
				bool flag = false;
				for (int i = 0; i < dashes.Length; i += 2)
				{
					if (dashes[i] / 2f < line.GetScale())
					{
						flag = true;
					}
				}
				if (flag)
				{
					pen.SetStartCap(LineCap3.Round);
					pen.SetEndCap(LineCap3.Round);
				}
				else
				{
					pen.SetStartCap(LineCap3.Flat);
					pen.SetEndCap(LineCap3.Flat);
				}
			}
		}
		else
		{
			pen = new PenSettings(line.GetOwner(), line.GetScale(), (LineCap3)penOptions.StartCap, (LineCap3)penOptions.EndCap, LineJoinStyle.Round);
			if (dashes != null && dashes.Length >= 2)
			{
				pen.SetDashPattern(dashes);
			}
		}
		return pen;
	}

	/// <summary>
	/// The null layer leaves nothing to compute, so only a stored entry or a style override can add
	/// dashes.
	/// </summary>
	internal static ShapeGroup CreateLine(TransformEntry line, CadRenderer renderer)
	{
		ShapeGroup shapeGroup = CreateLineWithDashes(line, null, null, 0.0, renderer);
		return shapeGroup;
	}

	static float[] ResolveDashPattern(string lineTypeName, string layerName, double scale, CadRenderer renderer, out float patternLength)
	{
		float[] result = GetDashPattern(lineTypeName, layerName, scale, renderer, out patternLength);
		return result;
	}

	/// <summary>
	/// A style sheet with the expected extension is taken first from the supplied streams by file
	/// name. Failing that, it is read from disk, with a relative path resolved against fileName's
	/// directory. In every other case the table is built from the colour alone.
	/// </summary>
	internal static ObjectTable ResolveStyleSheet(Bounds3 bounds, ArgbColor3 color, string fileName, IDictionary<string, System.IO.Stream> streams)
	{
		int argb = color.ToArgb();
		if (bounds != null)
		{
			if (bounds.Layout != null)
			{
				string currentStyleSheet = bounds.Layout.CurrentStyleSheet;
				if (!string.IsNullOrEmpty(currentStyleSheet))
				{
					if (string.Equals(System.IO.Path.GetExtension(currentStyleSheet).ToLower(), ResourceStrings2.GetString(-923305292)))
					{
						System.IO.Stream stream = FindStream(System.IO.Path.GetFileName(currentStyleSheet), streams);
						if (stream != null)
						{
							return new ObjectTable(argb, stream);
						}
						if (!System.IO.Path.IsPathRooted(currentStyleSheet))
						{
							string text = System.IO.Path.GetDirectoryName(fileName);
							char directorySeparatorChar = System.IO.Path.DirectorySeparatorChar;
							currentStyleSheet = text + directorySeparatorChar.ToString() + currentStyleSheet;
						}
						if (System.IO.File.Exists(currentStyleSheet))
						{
							// The file stream closes as soon as the ObjectTable constructor
							// returns.
							using (System.IO.Stream stream2 = new System.IO.FileStream(currentStyleSheet, System.IO.FileMode.Open, System.IO.FileAccess.Read))
							{
								return new ObjectTable(argb, stream2);
							}
						}
					}
				}
			}
		}
		return new ObjectTable(argb);
	}

	/// <summary>
	/// Returns the first stream whose key matches the file name, ignoring case. Returns null when
	/// there are no streams or no match.
	/// </summary>
	static System.IO.Stream FindStream(string path, IDictionary<string, System.IO.Stream> streams)
	{
		if (streams != null)
		{
			string fileName = System.IO.Path.GetFileName(path);
			foreach (KeyValuePair<string, System.IO.Stream> item in streams)
			{
				if (string.Equals(fileName, item.Key, StringComparison.InvariantCultureIgnoreCase))
				{
					return item.Value;
				}
			}
		}
		return null;
	}
}
