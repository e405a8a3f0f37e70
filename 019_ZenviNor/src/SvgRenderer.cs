/*
 * Turns a parsed element node into fill and pen settings on a ShapeGroup, resolving referenced
 * gradient and pattern definitions along the way. RenderElement is the entry point. It feeds each
 * inline declaration, and then each direct attribute, to ApplyAttribute. ApplyAttribute records
 * stroke, opacity and dash values in a PaintState and passes fill values to RenderNode. RenderNode
 * looks referenced ids up in the shared definitions dictionary and builds a linear gradient, a
 * radial path gradient or a pattern subtree; any other value becomes a solid colour through
 * ParseColor. RenderElement then turns the collected state into fill alpha, a pen and a default
 * fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed class SvgRenderer
{
	private readonly UnitConverter6 unitConverter;
	private readonly ImageStore imageStore;
	private SvgElementRenderer elementRenderer;
	/// <summary>
	/// Element names that get a solid black fill when they set no fill of their own; the first
	/// entry is also the only child kind BuildClipShape accepts.
	/// </summary>
	private List<string> defaultFillElements = new List<string>(new string[]
	{
		ResourceStrings2.GetString(-923354188),
		ResourceStrings2.GetString(-923330830),
		ResourceStrings2.GetString(-923512369),
		ResourceStrings2.GetString(-923330623),
		ResourceStrings2.GetString(-922773645)
	});
	/// <summary>
	/// Definitions that references are resolved against, searched across every scope; nothing in
	/// this class adds entries, and GetDefinitions returns this same instance.
	/// </summary>
	private readonly ScopedDictionary<string, ConfigNode2> definitions = new ScopedDictionary<string, ConfigNode2>();
	/// <summary>
	/// Substring replacements applied to a lower-cased colour name before Color2.FromName; the
	/// constructor fills it once.
	/// </summary>
	private readonly Dictionary<string, string> colorAliases = new Dictionary<string, string>();

	internal SvgRenderer(SvgElementRenderer elementRenderer, UnitConverter6 unitConverter, ImageStore imageStore)
	{
		this.unitConverter = unitConverter;
		this.imageStore = imageStore;
		this.elementRenderer = elementRenderer;
		// Aliases are loaded here, so ParseColor can use them as soon as the object exists.
		InitializeColorAliases();
	}

	public ScopedDictionary<string, ConfigNode2> GetDefinitions()
	{
		return definitions;
	}

	/// <summary>
	/// Builds one element's paint. A new child visual node is attached under parentNode, and the
	/// element's transform is set on both that node and group. Inline declarations and then direct
	/// attributes go through ApplyAttribute, and the resulting PaintState becomes fill alpha, a pen
	/// and a possible default fill. Because attributes are applied after the declarations, a
	/// property given both ways keeps the attribute's value in state.
	/// </summary>
	internal void RenderElement(ShapeGroup group, ConfigNode2 node, FloatPoint origin, VisitableNode2 parentNode, IRenderer renderer)
	{
		// Any exception is caught and discarded, so group keeps whatever settings were made before
		// the throw.
		try
		{
			VisitableNode2 childNode = new VisitableNode2();
			parentNode.AddChild(childNode);
			PaintState state = new PaintState();
			// The fill attribute name is kept so the end of the method can tell whether a fill was
			// given, either directly or inside the declarations.
			string fillName = ResourceStrings2.GetString(-923435927);
			bool fillInStyle = false;
			// The fill rule starts as Winding for each element and is changed only by its own
			// fill rule attribute.
			group.SetClip(PolygonFillMode.Winding);
			if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
			{
				string transformText = node.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString();
				// The transform text is parsed against origin, and the one resulting transform is
				// set on both the child node and the group.
				Transform2 transform = TransformHexConverter.ToTransform(imageStore.ParseTransformMatrix(transformText, origin));
				childNode.SetCurrent(transform);
				group.SetCurrent(transform);
			}
			if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773691)))
			{
				// The inline declaration list is split on four separators, dropping empty pieces;
				// each remaining piece is expected to be a name and a value joined by a colon.
				string[] declarations = node.GetAttributes()[ResourceStrings2.GetString(-922773691)].ToString().Split(new string[]
				{
					ResourceStrings2.GetString(-923309886),
					ResourceStrings2.GetString(-923330462),
					ResourceStrings2.GetString(-923330412),
					ResourceStrings2.GetString(-923330448)
				}, StringSplitOptions.RemoveEmptyEntries);
				for (int index = 0; index < declarations.Length; index++)
				{
					string declaration = declarations[index];
					// A declaration with no colon is skipped, and the rest of the element is
					// still applied.
					string[] parts = declaration.Split(new char[] { ':' });
					if (parts.Length < 2)
					{
						continue;
					}
					string attributeName = parts[0].Trim();
					string attributeValue = parts[1].Trim();
					// Recording a fill found in the declarations stops the black default at the
					// end from replacing it.
					if (attributeName == fillName)
					{
						fillInStyle = true;
					}
					ApplyAttribute(attributeName, attributeValue, group, node, origin, state, childNode, renderer);
				}
			}
			// Direct attributes are enumerated in dictionary order, and each key and value is
			// trimmed before dispatch.
			IDictionaryEnumerator enumerator = node.GetAttributes().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
					ApplyAttribute(entry.Key.ToString().Trim(), entry.Value.ToString().Trim(), group, node, origin, state, childNode, renderer);
				}
			}
			finally
			{
				// The enumerator is disposed only when it implements IDisposable, which is what a
				// foreach over a non-generic dictionary would do.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			// A zero opacity or fill opacity removes the fill. Otherwise a solid fill keeps its
			// colour and has its alpha scaled by both factors: alpha 255 with both factors at 0.5
			// gives 63.75, truncated to 63. Gradient and pattern paints are not touched here.
			if (state.Opacity != 0f && state.FillOpacity != 0f)
			{
				if (group.GetPaint() != null && group.GetPaint() is SolidFill)
				{
					SolidFill fill = (SolidFill)group.GetPaint();
					fill.SetShape(new ArgbColor3((int)(fill.GetShape().Alpha() * state.Opacity * state.FillOpacity), fill.GetShape().Red2(), fill.GetShape().Green2(), fill.GetShape().Blue2()));
				}
			}
			else
			{
				group.SetPaint(null);
			}
			// A pen is built only when a stroke colour was set and the width is neither 0 nor -1.
			if (state.HasStroke && !state.StrokeWidth.Equals(0f) && !state.StrokeWidth.Equals(-1f))
			{
				// Stroke opacity at or below 0 keeps the WhiteTransparent default. A value between
				// 0 and 1 scales the alpha, so 0.4 on alpha 255 gives 102. A value of 1 or more
				// uses the colour as parsed.
				ArgbColor3 strokeColor = ArgbColor3.WhiteTransparent;
				if (state.StrokeOpacity > 0f)
				{
					if (state.StrokeOpacity < 1f)
					{
						strokeColor = new ArgbColor3((int)(state.StrokeColor.Alpha() * state.StrokeOpacity), state.StrokeColor.Red2(), state.StrokeColor.Green2(), state.StrokeColor.Blue2());
					}
					else
					{
						strokeColor = state.StrokeColor;
					}
				}
				// The width is scaled by the magnitude of the element's transform scale, so a
				// width of 2 with a ScaleFactor of -1.5 gives 3.
				PenSettings pen = new PenSettings(strokeColor, state.StrokeWidth * Math.Abs(state.ScaleFactor));
				// A dash pattern needs at least two entries, so a single value or the empty list
				// from ParseNumberList leaves the line solid. Dash lengths are divided by the
				// stroke width: width 4 with dashes 8 and 4 gives 2 and 1.
				if (state.DashArray.Length > 1)
				{
					float[] dashes = state.DashArray;
					for (int index = 0; index < dashes.Length; index++)
					{
						dashes[index] /= state.StrokeWidth;
					}
					pen.SetDashPattern(dashes);
				}
				// The dash offset is likewise given in multiples of the stroke width, so an offset
				// of 6 with a width of 3 passes 2; -1 leaves it unset.
				if (state.DashOffset != -1f)
				{
					pen.SetAlignment(state.DashOffset / state.StrokeWidth);
				}
				if (state.LineCap != -1)
				{
					// The cap code chooses the pen's ArcStyle: 1 is round, 3 is triangle and any
					// other value is flat.
					switch (state.LineCap)
					{
						case 1:
							pen.SetPen(ArcStyle.Round);
							break;
						case 3:
							pen.SetPen(ArcStyle.Triangle);
							break;
						default:
							pen.SetPen(ArcStyle.Flat);
							break;
					}
					// The start and end caps are mapped from the parsed cap code: 1 is round, 2 is
					// square, and any other value is flat.
					LineCap3 lineCap = state.LineCap == 1 ? LineCap3.Round : (state.LineCap == 2 ? LineCap3.Square : LineCap3.Flat);
					pen.SetStartCap(lineCap);
					pen.SetEndCap(lineCap);
				}
				// Join codes 0, 1 and 2 map to miter, round and bevel; any other code leaves the
				// join unset.
				if (state.LineJoin != -1)
				{
					switch (state.LineJoin)
					{
						case 0:
							pen.SetCustomEndCap(LineJoinStyle.Miter);
							break;
						case 1:
							pen.SetCustomEndCap(LineJoinStyle.Round);
							break;
						case 2:
							pen.SetCustomEndCap(LineJoinStyle.Bevel);
							break;
					}
				}
				// SetPen is called only in this branch, so an element without a usable stroke
				// never sets a pen here.
				group.SetPen(pen);
			}
			// Listed element kinds with no fill attribute and no fill set by style default to
			// solid black, unless opacity cleared the paint above.
			if (!node.GetAttributes().ContainsKey(fillName) && !fillInStyle && state.Opacity != 0f && state.FillOpacity != 0f && defaultFillElements.Contains(node.GetName()) && group.GetPaint() == null)
			{
				group.SetPaint(new SolidFill(ArgbColor3.Black));
			}
			// Node parameters are applied last, after the fill and pen are final.
			ParameterHelper.ApplyParameters(group, node);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Applies one property. The FNV-1a hash of the name picks a case, and a string comparison then
	/// confirms the name, so a name that only shares a hash matches nothing. Numeric values use the
	/// invariant culture, so "0.5" reads the same under every locale. A value that fails to parse
	/// throws, and the catch below drops it.
	/// </summary>
	internal void ApplyAttribute(string name, string value, ShapeGroup group, ConfigNode2 node, FloatPoint origin, PaintState state, VisitableNode2 childNode, IRenderer renderer)
	{
		try
		{
			uint hash = Fnv1aHasher3.ComputeFnv1aHash(name);
			switch (hash)
			{
				case 2984927816u:
					// A fill equal to the no-paint token is not passed on; any other fill value
					// goes to RenderNode.
					if (name == ResourceStrings2.GetString(-923435927) && value != ResourceStrings2.GetString(-923326288))
					{
						RenderNode(group, node, value, origin, childNode, renderer);
					}
					break;
				case 4206899468u:
					if (name == ResourceStrings2.GetString(-922773687))
					{
						state.Opacity = (float)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
					}
					break;
				case 3605694977u:
					if (name == ResourceStrings2.GetString(-922773722))
					{
						// Two fill-rule tokens select Winding or Alternate; any other value keeps
						// the Winding set at the start of RenderElement.
						if (value == ResourceStrings2.GetString(-922792658))
						{
							group.SetClip(PolygonFillMode.Winding);
						}
						else if (value == ResourceStrings2.GetString(-922791559))
						{
							group.SetClip(PolygonFillMode.Alternate);
						}
					}
					break;
				case 3334659430u:
					if (name == ResourceStrings2.GetString(-923511329))
					{
						state.FillOpacity = (float)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
					}
					break;
				case 3072721717u:
					if (name == ResourceStrings2.GetString(-923431705))
					{
						// An empty value or the no-paint token turns stroking off; any other value
						// is parsed as a colour and turns stroking on.
						if (value != ResourceStrings2.GetString(-923326288) && value != string.Empty)
						{
							state.HasStroke = true;
							state.StrokeColor = ResultConverter2.Wrap(ParseColor(value));
						}
						else
						{
							state.HasStroke = false;
						}
					}
					break;
				case 2478183545u:
					if (name == ResourceStrings2.GetString(-922773706))
					{
						// Dash lengths are read as a number list; its length decides later whether
						// a dash pattern is set.
						state.DashArray = ParseNumberList(value, group, origin);
					}
					break;
				case 678539423u:
					if (name == ResourceStrings2.GetString(-922773745))
					{
						// The dash offset is converted to points and truncated toward zero, so 2.7
						// becomes 2.
						state.DashOffset = (float)Math.Truncate(unitConverter.ToPoints(value, string.Empty, node));
					}
					break;
				case 424640194u:
					if (name == ResourceStrings2.GetString(-922769177))
					{
						state.LineCap = ParseLineCap(value);
					}
					break;
				case 2573703870u:
					if (name == ResourceStrings2.GetString(-922769166))
					{
						state.LineJoin = ParseLineJoin(value);
					}
					break;
				case 58926269u:
					if (name == ResourceStrings2.GetString(-922769204))
					{
						state.StrokeOpacity = (float)unitConverter.ToPoints(value, string.Empty, node);
					}
					break;
				case 3944713508u:
					if (name == ResourceStrings2.GetString(-922769241))
					{
						// The stroke width is the only stroke value here converted with a named
						// unit argument.
						state.StrokeWidth = (float)unitConverter.ToPoints(value, ResourceStrings2.GetString(-923692230), node);
					}
					break;
			}
			// This block runs after every attribute, whatever its name, whenever the element's
			// transform text contains the component name matched below. ScaleFactor is recomputed
			// from that transform on each call.
			if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)) && node.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString().Contains(ResourceStrings2.GetString(-923345502)))
			{
				Dictionary<int, LayerDescriptor2> components = imageStore.ParseTransformComponents(node.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString(), origin);
				float scale = 1f;
				// Components are walked from the last index to the first. Each matching component
				// contributes the smaller of its two values, and the contributions multiply:
				// components (2, 3) then (0.5, 4) give 0.5 from the last and 2 from the first, for
				// a result of 1. With no matching component the factor stays 1.
				for (int index = components.Count - 1; index >= 0; index--)
				{
					LayerDescriptor2 component = components[index];
					string kind = component.Name;
					float[] values = component.Values;
					if (kind == ResourceStrings2.GetString(-923345502))
					{
						float factor = values[0];
						if (values[1] < factor)
						{
							factor = values[1];
						}
						if (scale == 1f)
						{
							scale = factor;
						}
						else
						{
							scale *= factor;
						}
					}
				}
				state.ScaleFactor = scale;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Three tokens map to codes 0, 1 and 2; any other text also gives 0.
	/// </summary>
	internal int ParseLineCap(string value)
	{
		if (value == ResourceStrings2.GetString(-923367560))
		{
			return 0;
		}
		if (value == ResourceStrings2.GetString(-923367600))
		{
			return 1;
		}
		if (value == ResourceStrings2.GetString(-923367603))
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Uses the same scheme for joins; the token for code 1 is the same string that ParseLineCap
	/// maps to 1.
	/// </summary>
	internal int ParseLineJoin(string value)
	{
		if (value == ResourceStrings2.GetString(-923367679))
		{
			return 0;
		}
		if (value == ResourceStrings2.GetString(-923367600))
		{
			return 1;
		}
		if (value == ResourceStrings2.GetString(-923367659))
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// A percentage component takes the number before '%' in the invariant culture and clamps it to
	/// 0–255 after scaling. For example, 50% gives Math.Round(127.5), which rounds to even, giving
	/// 128. Any other text is parsed as a plain integer.
	/// </summary>
	private static int ParseColorComponent(string component)
	{
		if (component.Contains(ResourceStrings2.GetString(-923332447)))
		{
			int percentIndex = component.IndexOf('%');
			float percent = Convert.ToSingle(component.Substring(0, percentIndex), CultureInfo.InvariantCulture);
			if (percent <= 0f)
			{
				return 0;
			}
			if (percent >= 100f)
			{
				return 255;
			}
			return (int)Math.Round((double)(255f * percent / 100f));
		}
		return Convert.ToInt32(component);
	}

	/// <summary>
	/// Returns an empty colour for the no-paint token, compared case-insensitively. The two
	/// prefixed forms remove their prefix and closing suffix and then split on a separator. The
	/// first form reads three components with alpha 255. The second also reads a fourth part as an
	/// alpha fraction times 255, so 0.5 gives 127. If parsing fails, the colour built so far is
	/// kept; it starts out empty.
	/// </summary>
	internal Color2 ParseColor(string value)
	{
		Color2 color = Color2.CreateEmpty();
		if (value.ToLower() == ResourceStrings2.GetString(-923326288))
		{
			return color;
		}
		try
		{
			if (value.ToLower().StartsWith(ResourceStrings2.GetString(-923581534)))
			{
				value = value.Replace(ResourceStrings2.GetString(-923581534), string.Empty);
				if (value.ToLower().EndsWith(ResourceStrings2.GetString(-923333629)))
				{
					value = value.Replace(ResourceStrings2.GetString(-923333629), string.Empty);
				}
				string[] parts = value.Split(new string[] { ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries);
				color = Color2.FromArgb(255, ParseColorComponent(parts[0]), ParseColorComponent(parts[1]), ParseColorComponent(parts[2]));
			}
			else if (value.ToLower().StartsWith(ResourceStrings2.GetString(-923505896)))
			{
				value = value.Replace(ResourceStrings2.GetString(-923505896), string.Empty);
				if (value.ToLower().EndsWith(ResourceStrings2.GetString(-923333629)))
				{
					value = value.Replace(ResourceStrings2.GetString(-923333629), string.Empty);
				}
				string[] parts = value.Split(new string[] { ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries);
				color = Color2.FromArgb((int)(Convert.ToSingle(parts[3], CultureInfo.InvariantCulture) * 255f), ParseColorComponent(parts[0]), ParseColorComponent(parts[1]), ParseColorComponent(parts[2]));
			}
			else if (value.ToLower().StartsWith(ResourceStrings2.GetString(-923331296)) && value.Length == 7)
			{
				int[] channels = new int[3];
				for (int index = 0; index < channels.Length; index++)
				{
					channels[index] = int.Parse(value.Substring(index * 2 + 1, 2), NumberStyles.AllowHexSpecifier);
				}
				color = Color2.FromArgb(255, channels[0], channels[1], channels[2]);
			}
			else if (value.ToLower().StartsWith(ResourceStrings2.GetString(-923331296)) && value.Length == 4)
			{
				int[] channels = new int[3];
				for (int index = 0; index < channels.Length; index++)
				{
					channels[index] = int.Parse(value.Substring(index + 1, 1), NumberStyles.AllowHexSpecifier);
				}
				color = Color2.FromArgb(255, channels[0] * 17, channels[1] * 17, channels[2] * 17);
			}
			else
			{
				// Any other text is treated as a colour name after the aliases are substituted.
				color = Color2.FromName(ReplaceColorAliases(value));
			}
		}
		catch
		{
		}
		// The result is rebuilt from its A, R, G and B channel values, whichever branch produced
		// it.
		return Color2.FromArgb((int)color.GetA(), (int)color.GetR(), (int)color.GetG(), (int)color.GetB());
	}

	/// <summary>
	/// Splits on two separators and returns an empty array when the only part is a special token.
	/// Otherwise each part is converted to points with no unit and no node, giving one float per
	/// part.
	/// </summary>
	internal float[] ParseNumberList(string value, ShapeGroup group, FloatPoint origin)
	{
		string[] parts = value.Split(new string[] { ResourceStrings2.GetString(-923334665), ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 1 && parts[0] == ResourceStrings2.GetString(-923330112))
		{
			return new float[0];
		}
		float[] numbers = new float[parts.Length];
		for (int index = 0; index < parts.Length; index++)
		{
			numbers[index] = (float)Convert.ToDecimal(unitConverter.ToPoints(parts[index], string.Empty, null));
		}
		return numbers;
	}

	/// <summary>
	/// Resolves a paint value. A reference is looked up in definitions across all scopes, and an
	/// unknown id or an unrecognised definition kind leaves the group unchanged. Any other value
	/// becomes a solid fill.
	/// </summary>
	internal void RenderNode(ShapeGroup group, ConfigNode2 node, string paint, FloatPoint origin, VisitableNode2 childNode, IRenderer renderer)
	{
		if (elementRenderer.IsReference(paint))
		{
			string id = elementRenderer.ExtractId(paint);
			if (definitions.ContainsInAnyScope(id))
			{
				ConfigNode2 definition = definitions[id];
				// This definition kind builds a LinearGradientFill sized to the group's bounds.
				if (definition.GetName() == ResourceStrings2.GetString(-922769228))
				{
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769265)))
					{
						string baseId = elementRenderer.ExtractId(definition.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString());
						if (definitions.ContainsInAnyScope(baseId) && definition.GetChildren().Count == 0)
						{
							ConfigNode2 baseDefinition = definitions[baseId];
							for (int index = 0; index < baseDefinition.GetChildren().Count; index++)
							{
								// Children of the referenced base definition are added into this
								// definition's own child collection only when it has none, so the
								// definition is changed in place once.
								definition.GetChildren().Add(index, (ConfigNode2)baseDefinition.GetChildren()[index]);
							}
						}
					}
					// Each stop child yields one colour and one offset. A missing colour gives
					// black, and a stop opacity multiplies the alpha. A missing offset repeats the
					// previous stop's offset, or is "0" for the first stop; "25%" becomes 0.25 and
					// a plain number is used as written.
					List<UnitScaleInfo> stops = new List<UnitScaleInfo>();
					for (int index = 0; index < definition.GetChildren().Count; index++)
					{
						if (((ConfigNode2)definition.GetChildren()[index]).GetName() == ResourceStrings2.GetString(-923432042))
						{
							ConfigNode2 stop = (ConfigNode2)definition.GetChildren()[index];
							object stopColorValue = stop.GetAttributes()[ResourceStrings2.GetString(-922769250)];
							ArgbColor3 stopColor = stopColorValue != null ? ArgbColor3.FromNativeColor(ParseColor(stopColorValue.ToString())) : ArgbColor3.Black;
							if (stop.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769299)))
							{
								float stopOpacity = (float)Convert.ToDecimal(stop.GetAttributes()[ResourceStrings2.GetString(-922769299)].ToString(), CultureInfo.InvariantCulture);
								stopColor = new ArgbColor3((int)(stopColor.Alpha() * stopOpacity), stopColor.Red2(), stopColor.Green2(), stopColor.Blue2());
							}
							object offsetValue = stop.GetAttributes()[ResourceStrings2.GetString(-923354051)];
							string offsetText = offsetValue != null ? offsetValue.ToString() : "0";
							float offset = offsetValue == null && stops.Count > 0 ? stops[stops.Count - 1].GetScale() : offsetText.Contains(ResourceStrings2.GetString(-923332447))
								? (float)Convert.ToDecimal(offsetText.Replace(ResourceStrings2.GetString(-923332447), string.Empty), CultureInfo.InvariantCulture) / 100f
								: (float)Convert.ToDecimal(offsetText, CultureInfo.InvariantCulture);
							stops.Add(new UnitScaleInfo(stopColor, offset));
						}
					}
					if (stops.Count > 0)
					{
						// The first offset is forced to 0 and, when there are two or more stops,
						// the last to 1: offsets 0.2, 0.5 and 0.8 become 0, 0.5 and 1.
						if (stops[0].GetScale() != 0f)
						{
							stops[0].SetScale(0f);
						}
						int stopCount = stops.Count;
						if (stopCount > 1 && stops[stopCount - 1].GetScale() != 1f)
						{
							stops[stopCount - 1].SetScale(1f);
						}
						FloatRect bounds = elementRenderer.GetBoundsOf(group);
						Offset2D start;
						Offset2D end;
						// The four coordinate attributes are used only when all of them are
						// present; otherwise the gradient runs horizontally from the left to the
						// right of the bounds at y 0.
						if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769286)) && definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923522838)) && definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769343)) && definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769336)))
						{
							float startX = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-922769286)].ToString(), ResourceStrings2.GetString(-922769286), definition);
							float startY = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-922769343)].ToString(), ResourceStrings2.GetString(-922769343), definition);
							float endX = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-923522838)].ToString(), ResourceStrings2.GetString(-923522838), definition);
							float endY = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-922769336)].ToString(), ResourceStrings2.GetString(-922769336), definition);
							start = new Offset2D(startX, startY);
							end = new Offset2D(endX, endY);
						}
						else
						{
							start = new Offset2D(bounds.GetLeft(), 0f);
							end = new Offset2D(bounds.GetRight(), 0f);
						}
						FloatRect gradientBounds = bounds;
						// A zero height or width is widened by 0.01, so the rectangle handed to
						// the gradient has a non-zero area.
						float size = gradientBounds.GetHeight();
						if (size.Equals(0f))
						{
							gradientBounds.SetHeight(gradientBounds.GetHeight() + 0.01f);
						}
						size = gradientBounds.GetWidth();
						if (size.Equals(0f))
						{
							gradientBounds.SetWidth(gradientBounds.GetWidth() + 0.01f);
						}
						// The first and last stop colours are the end colours, the full stop list
						// becomes the segments, and TileFlipX applies beyond the ends.
						LinearGradientFill gradient = new LinearGradientFill(start, end, stops[0].GetUnits(), stops[stops.Count - 1].GetUnits());
						gradient.SetBounds(gradientBounds);
						gradient.SetSegments(stops.ToArray());
						gradient.SetOwner(WrapMode2.TileFlipX);
						if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769313)))
						{
							gradient.SetTransform(TransformHexConverter.ToTransform(imageStore.ParseTransformMatrix(definition.GetAttributes()[ResourceStrings2.GetString(-922769313)].ToString(), origin)));
						}
						group.SetPaint(gradient);
					}
				}
				if (definition.GetName() == ResourceStrings2.GetString(-922769353))
				{
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769265)))
					{
						string baseId = elementRenderer.ExtractId(definition.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString());
						// The base stops are copied in only while this definition has none, as for
						// the linear gradient above.
						if (definitions.ContainsInAnyScope(baseId) && definition.GetChildren().Count == 0)
						{
							ConfigNode2 baseDefinition = definitions[baseId];
							for (int index = 0; index < baseDefinition.GetChildren().Count; index++)
							{
								definition.GetChildren().Add(index, (ConfigNode2)baseDefinition.GetChildren()[index]);
							}
						}
					}
					// By default the centre is the bounds origin plus 50% through ScaleByPercent,
					// the radius uses the same horizontal 50%, and the focus is 0,0. An attribute
					// for any of these replaces the default, converted relative to the bounds
					// size.
					FloatRect bounds = elementRenderer.GetBoundsOf(group);
					float centerX = bounds.GetX() + unitConverter.ScaleByPercent(bounds, 50f, false);
					float centerY = bounds.GetY() + unitConverter.ScaleByPercent(bounds, 50f, true);
					float radius = unitConverter.ScaleByPercent(bounds, 50f, false);
					float focusX = 0f;
					float focusY = 0f;
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301016)))
					{
						centerX = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-923301016)].ToString(), ResourceStrings2.GetString(-923320733), node, bounds.GetSize());
					}
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923300993)))
					{
						centerY = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-923300993)].ToString(), ResourceStrings2.GetString(-923301314), node, bounds.GetSize());
					}
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769406)))
					{
						focusX = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-922769406)].ToString(), ResourceStrings2.GetString(-923320733), node, bounds.GetSize());
					}
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769399)))
					{
						focusY = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-922769399)].ToString(), ResourceStrings2.GetString(-923301314), node, bounds.GetSize());
					}
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923392297)))
					{
						radius = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-923392297)].ToString(), ResourceStrings2.GetString(-923692230), node, bounds.GetSize());
					}
					List<DisplaySettings> colors = new List<DisplaySettings>();
					List<float> offsets = new List<float>();
					// Each stop adds exactly one colour and one offset, keeping both lists the
					// same length for BuildRadialGradient; unlike the linear branch, the end
					// offsets are not forced to 0 and 1.
					for (int index = 0; index < definition.GetChildren().Count; index++)
					{
						if (((ConfigNode2)definition.GetChildren()[index]).GetName() == ResourceStrings2.GetString(-923432042))
						{
							DisplaySettings stopSettings = new DisplaySettings();
							ConfigNode2 stop = (ConfigNode2)definition.GetChildren()[index];
							if (stop.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923354051)))
							{
								if (stop.GetAttributes()[ResourceStrings2.GetString(-923354051)].ToString().Contains(ResourceStrings2.GetString(-923332447)))
								{
									offsets.Add((float)Convert.ToDecimal(stop.GetAttributes()[ResourceStrings2.GetString(-923354051)].ToString().Replace(ResourceStrings2.GetString(-923332447), string.Empty), CultureInfo.InvariantCulture) / 100f);
								}
								else
								{
									offsets.Add((float)Convert.ToDecimal(stop.GetAttributes()[ResourceStrings2.GetString(-923354051)].ToString(), CultureInfo.InvariantCulture));
								}
							}
							else
							{
								offsets.Add(offsets.Count > 0 ? offsets[offsets.Count - 1] : 0f);
							}
							if (stop.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769250)))
							{
								stopSettings.palette = ParseColor(stop.GetAttributes()[ResourceStrings2.GetString(-922769250)].ToString());
							}
							if (stop.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769299)))
							{
								stopSettings.scale = (float)decimal.Parse(stop.GetAttributes()[ResourceStrings2.GetString(-922769299)].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
							}
							colors.Add(stopSettings);
						}
					}
					// Stops are reversed to match the order the path gradient uses, and the
					// offsets are reversed with them and measured from the outer edge, so each
					// colour keeps its own offset.
					colors.Reverse();
					offsets.Reverse();
					// For example, offsets 0, 0.3 and 1 are reversed to 1, 0.3 and 0, then become
					// 0, 0.7 and 1.
					for (int index = 0; index < offsets.Count; index++)
					{
						offsets[index] = 1f - offsets[index];
					}
					ShapeGroup clipShape = null;
					// A clip reference on the element supplies the shape that the gradient fills;
					// an unknown id, or a clip with no accepted child, leaves it null.
					if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768953)))
					{
						string clipId = elementRenderer.ExtractId(node.GetAttributes()[ResourceStrings2.GetString(-922768953)].ToString());
						if (definitions.ContainsInAnyScope(clipId))
						{
							ConfigNode2 clipDefinition = definitions[clipId];
							clipShape = BuildClipShape(clipDefinition, origin);
						}
					}
					Transform2 gradientTransform = null;
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769313)))
					{
						AffineMatrix8 matrix = imageStore.ParseTransformMatrix(definition.GetAttributes()[ResourceStrings2.GetString(-922769313)].ToString(), origin);
						float[] elements = matrix.ToArray();
						gradientTransform = new Transform2((double)elements[0], (double)elements[1], (double)elements[2], (double)elements[3], (double)elements[4], (double)elements[5]);
					}
					// Without a clip shape, the gradient fills a circle's bounding square: centre
					// (50, 40) with radius 10 gives the rectangle x 40, y 30, 20 by 20.
					if (clipShape == null)
					{
						PathGeometry3 path = new PathGeometry3();
						path.AddCurves(new EllipseArcConverter(new FloatRect(centerX - radius, centerY - radius, radius * 2f, radius * 2f)));
						path.SetClosed(true);
						clipShape = new ShapeGroup();
						clipShape.AddChild(path);
					}
					group.SetPaint(BuildRadialGradient(centerX, centerY, focusX, focusY, colors.ToArray(), offsets.ToArray(), clipShape, gradientTransform));
					return;
				}
				// A pattern turns its optional x and y offsets into a translation on a new node.
				// The post-processor processes each child of the definition into that node, and
				// the node is added to the group as a child rather than set as its paint.
				if (definition.GetName() == ResourceStrings2.GetString(-923506397) && definitions.ContainsInAnyScope(id))
				{
					VisitableNode2 patternNode = new VisitableNode2();
					float offsetX = 0f;
					float offsetY = 0f;
					FloatRect bounds = elementRenderer.GetBoundsOf(group);
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923320733)))
					{
						offsetX = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), node, bounds.GetSize());
					}
					if (definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301314)))
					{
						offsetY = (float)unitConverter.ToPoints(definition.GetAttributes()[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), node, bounds.GetSize());
					}
					if (offsetX != 0f || offsetY != 0f)
					{
						patternNode.SetCurrent(new Transform2(1d, 0d, 0d, 1d, offsetX, offsetY));
					}
					foreach (DictionaryEntry entry in definition.GetChildren())
					{
						elementRenderer.GetPostProcessor().ProcessNode((ConfigNode2)entry.Value, patternNode, origin, false, true, renderer);
					}
					group.AddChild(patternNode);
					return;
				}
			}
		}
		else
		{
			// A non-reference value becomes a solid fill from whatever ParseColor returns for it.
			group.SetPaint(new SolidFill(ResultConverter2.Wrap(ParseColor(paint))));
		}
	}

	/// <summary>
	/// Builds a path gradient whose outline is clipShape and whose centre is the given point. The
	/// focus point is passed to SetBoundsRect, Clamp mode is used, and the transform may be null.
	/// offsets needs at least as many entries as stops.
	/// </summary>
	internal PathGradientFill BuildRadialGradient(float centerX, float centerY, float focusX, float focusY, DisplaySettings[] stops, float[] offsets, ShapeGroup clipShape, Transform2 transform)
	{
		Offset2D center = new Offset2D(centerX, centerY);
		PathGradientFill gradient = new PathGradientFill(clipShape, center);
		gradient.SetBoundsRect(new Offset2D(focusX, focusY));
		gradient.SetSegments(new UnitScaleInfo[stops.Length]);
		gradient.SetOwner(WrapMode2.Clamp);
		gradient.SetTransform(transform);
		for (int index = 0; index < stops.Length; index++)
		{
			DisplaySettings stop = stops[index];
			// A stop's scale from 0 to 1 becomes its alpha, so 0.5 gives Math.Round(127.5), which
			// is 128; the red, green and blue channels come from the stop's palette colour.
			ArgbColor3 stopColor = ArgbColor3.FromArgb((int)Math.Round((double)(stop.scale * 255f)), (int)stop.palette.GetR(), (int)stop.palette.GetG(), (int)stop.palette.GetB());
			gradient.GetSegments()[index] = new UnitScaleInfo(stopColor, offsets[index]);
		}
		return gradient;
	}

	/// <summary>
	/// Builds shapes from the first child whose name equals the first entry of defaultFillElements,
	/// skipping every other entry; it returns null when there is no such child, and RenderNode then
	/// falls back to a circle.
	/// </summary>
	private ShapeGroup BuildClipShape(ConfigNode2 clipNode, FloatPoint origin)
	{
		foreach (DictionaryEntry entry in clipNode.GetChildren())
		{
			ConfigNode2 child = entry.Value as ConfigNode2;
			if (child == null || child.GetName() != ResourceStrings2.GetString(-923354188))
			{
				continue;
			}
			return elementRenderer.BuildShapes(child, origin);
		}
		return null;
	}

	private void InitializeColorAliases()
	{
		colorAliases.Add(ResourceStrings2.GetString(-923515857), ResourceStrings2.GetString(-923515828));
	}

	/// <summary>
	/// The value is lower-cased before each alias is substituted by substring replacement, so alias
	/// keys only match in lower case and also match inside longer names.
	/// </summary>
	private string ReplaceColorAliases(string value)
	{
		value = value.ToLower();
		foreach (KeyValuePair<string, string> alias in colorAliases)
		{
			value = value.Replace(alias.Key, alias.Value);
		}
		return value;
	}
}
