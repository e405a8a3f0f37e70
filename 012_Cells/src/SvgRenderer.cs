/*
 * Turns a loaded document into a Canvas of filled or stroked paths. Render runs RenderLayers once
 * to fill a Renderer and to get the drawing's bounds, then shifts the Renderer so those bounds
 * start at the canvas origin. For each feature, RenderLayers takes its axis rules and scale
 * modifiers and parses the feature's point text through ParsePoints, SplitTokens and ParseValue.
 * It then reads size, colour, transparency and shape from the style attributes and emits either
 * one square per point or a single polyline. UnitToFactor and LookupScale supply the numeric
 * factors that size values are multiplied by.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

internal sealed class SvgRenderer
{
	public Canvas RenderFromBytes(byte[] bytes, Size size)
	{
		// DocumentLoader.Load may return null, and Render turns a null document into a null
		// canvas.
		Document document = DocumentLoader.Load(bytes);
		return Render(document, size);
	}

	public Canvas Render(Document document, Size size)
	{
		if (document == null)
		{
			return null;
		}

		Renderer compositor = new Renderer();

		//计算偏移和缩放比例
		RectangleF layoutBounds = new RectangleF();
		// Only the rectangle branch of RenderLayers assigns layoutBounds, so the bounds here are
		// the last such feature's box.
		RenderLayers(document, compositor, ref layoutBounds, true);
		// If no feature took the rectangle branch, the rectangle is still empty and no canvas is
		// made.
		if (layoutBounds.Width == 0 || layoutBounds.Height == 0)
			return null;
		Canvas canvas = new Canvas(layoutBounds.Width, layoutBounds.Height);
		if (compositor.Transform == null)
			compositor.Transform = new Matrix();

		// Appending the translation after any existing transform moves the box's corner to the
		// origin: bounds at (50, 20) are drawn from (0, 0).
		compositor.Transform.Translate(-layoutBounds.X, -layoutBounds.Y, MatrixOrder.Append);

		canvas.Add(compositor);

		return canvas;
	}

	public void RenderLayers(Document document, Renderer compositor, ref RectangleF layoutBounds, bool calc)
	{
		// Each feature is drawn with its own rules and style, and they all go into the one
		// compositor.
		for (int i = 0; i < document.Features.Count; i++)//Blob块中的每个对象
		{
			Feature feature = (Feature)document.Features[i];
			Style2 style = feature.GetStyle();

			ArrayList modifiers = null;

			RuleSet ruleSet = style.Rules;
			if (ruleSet == null)
			{
				// A style without its own rules borrows both rules and modifiers from its parent;
				// otherwise modifiers stays null and every scale lookup yields 1.
				if (style.Parent != null)
				{
					ruleSet = style.Parent.Rules;
					modifiers = style.Parent.Modifiers;
				}
			}

			float minX = int.MinValue;
			float minY = int.MinValue;
			float maxX = int.MaxValue;
			float maxY = int.MaxValue;

			float transX = 1;
			float transY = 1;

			if (ruleSet == null || ruleSet.Items.Count == 0)
			{
				// The default rule set has two rules with the same names that ParsePoints matches
				// for x and y, sharing one unit, so plain point text still parses.
				ruleSet = new RuleSet();
				Rule defaultRule = new Rule();
				defaultRule.Name = StringTable.Get(-1669591246);
				defaultRule.Unit = StringTable.Get(-1669581604);
				ruleSet.Items.Add(defaultRule);
				defaultRule = new Rule();
				defaultRule.Name = StringTable.Get(-1669568394);
				defaultRule.Unit = StringTable.Get(-1669581604);
				ruleSet.Items.Add(defaultRule);
			}

			for (int j = 0; j < ruleSet.Items.Count; j++)// 每个对象中的绘图属性
			{
				Rule rule = (Rule)ruleSet.Items[j];

				String fn = rule.Name;
				// Only single-letter rule names X and Y take part here; their scale factor from
				// the modifiers later multiplies the marker width and height.
				if (fn != null && fn.Length == 1)
				{
					switch (fn[0])
					{
						case 'X':
							if (NameValidator.IsNumeric(rule.Min) && rule.Min != StringTable.Get(-1669346391))
								minX = int.Parse(rule.Min);
							if (NameValidator.IsNumeric(rule.Max) && rule.Max != StringTable.Get(-1669346376))
								maxX = int.Parse(rule.Max);
							float unitX = UnitToFactor(rule.Unit);
							minX *= unitX;
							maxX *= unitX;
							transX = LookupScale(rule.Name, modifiers);
							break;
						case 'Y':
							if (NameValidator.IsNumeric(rule.Min) && rule.Min != StringTable.Get(-1669346391))
								minY = int.Parse(rule.Min);
							if (NameValidator.IsNumeric(rule.Max) && rule.Max != StringTable.Get(-1669346376))
								maxY = int.Parse(rule.Max);
							float unitY = UnitToFactor(rule.Unit);
							minY *= unitY;
							maxY *= unitY;
							transY = LookupScale(rule.Name, modifiers);
							break;
					}
				}
			}

			ArrayList previousPoints = new ArrayList();
			// Tokens in each point tuple are matched to rules by position, so the order of
			// ruleSet.Items decides which token is x and which is y.
			this.ParsePoints(feature.Points, ruleSet.Items, previousPoints);
			string itemShape = StringTable.Get(-1669346360);
			int alphaStep = 0;

			float brushFontWidth = 1f;
			float brushFontHeight = 1;
			Color backgroundColor = Color.Black;
			if (style.Attributes != null && style.Attributes.Items.Count != 0)
			{
				Hashtable nodes = style.Attributes.Items;
				if (nodes[StringTable.Get(-1669358163)] != null)
				{
					Declaration declaration = (Declaration)nodes[StringTable.Get(-1669358163)];
					float transUnitX = UnitToFactor(declaration.Unit);
					// A missing or non-numeric value keeps the default of 1 before scaling: value
					// 4 with a unit factor of 0.1 and transX 2 gives a width of 0.8.
					if (declaration.Value != string.Empty && NameValidator.IsNumeric(declaration.Value))
						brushFontWidth = float.Parse(declaration.Value);
					brushFontWidth = brushFontWidth * transUnitX * transX;
				}
				if (nodes[StringTable.Get(-1669357593)] != null)
				{
					Declaration declaration = (Declaration)nodes[StringTable.Get(-1669357593)];
					float transUnitY = UnitToFactor(declaration.Unit);
					if (declaration.Value != string.Empty && NameValidator.IsNumeric(declaration.Value))
						brushFontHeight = float.Parse(declaration.Value);
					brushFontHeight = brushFontHeight * transUnitY * transY;
				}
				if (nodes[StringTable.Get(-1669523980)] != null)//颜色
				{
					Declaration declaration = (Declaration)nodes[StringTable.Get(-1669523980)];
					// Only values that start with '#' are read as colours, and the '#' is removed
					// before ColorFormatter.FromHtml sees them.
					if (!string.IsNullOrEmpty(declaration.Value) && declaration.Value[0] == '#')
						backgroundColor = ColorFormatter.FromHtml(declaration.Value.Substring(1));
				}
				if (nodes[StringTable.Get(-1669346346)] != null)//透明
				{
					Declaration declaration = (Declaration)nodes[StringTable.Get(-1669346346)];
					if (NameValidator.IsNumeric(declaration.Value))
						alphaStep = Int32.Parse(declaration.Value);
				}
				// The transparency step is held to the range 0 to 100 before it becomes an alpha
				// value.
				if (alphaStep > 100)
					alphaStep = 100;
				if (alphaStep < 0)
					alphaStep = 0;
				// In integer arithmetic, step 0 gives alpha 255 and step 100 gives 0, while step
				// 50 gives 50 * 255 / 100 = 127. Without any attributes the colour stays opaque
				// black.
				backgroundColor = Color.FromArgb((100 - alphaStep) * 0xff / 100, backgroundColor.R, backgroundColor.G, backgroundColor.B);
				if (nodes[StringTable.Get(-1669346325)] != null)//形状
				{
					itemShape = ((Declaration)nodes[StringTable.Get(-1669346325)]).Value;
				}
			}

			if (itemShape == StringTable.Get(-1669346315))//长方形
			{
				// Each point takes two slots (x, y) in each corner array, so the arrays are twice
				// as long as the point list.
				int len = previousPoints.Count * 2;
				// A rectangle feature without points is skipped and leaves layoutBounds unchanged.
				if (len == 0)
					continue;
				float[] topLeft = new float[len];
				float[] topRight = new float[len];
				float[] bottomRight = new float[len];
				float[] bottomLeft = new float[len];
				for (int k = 0; k < previousPoints.Count; k++)
				{
					PointF pointF = (PointF)previousPoints[k];
					topLeft[k * 2] = pointF.X - brushFontWidth / 2;
					topLeft[k * 2 + 1] = pointF.Y - brushFontHeight / 2;

					topRight[k * 2] = pointF.X + brushFontWidth / 2;
					topRight[k * 2 + 1] = pointF.Y - brushFontHeight / 2;

					bottomRight[k * 2] = pointF.X + brushFontWidth / 2;
					bottomRight[k * 2 + 1] = pointF.Y + brushFontHeight / 2;

					bottomLeft[k * 2] = pointF.X - brushFontWidth / 2;
					bottomLeft[k * 2 + 1] = pointF.Y + brushFontHeight / 2;
				}

				// The box starts from the first point's top-left and bottom-right corners, so it
				// is never seeded from min or max sentinels.
				float left = topLeft[0];
				float top = topLeft[1];
				float right = bottomRight[0];
				float bottom = bottomRight[1];
				ExpandBounds(topLeft, ref left, ref top, ref right, ref bottom);
				ExpandBounds(topRight, ref left, ref top, ref right, ref bottom);
				ExpandBounds(bottomRight, ref left, ref top, ref right, ref bottom);
				ExpandBounds(bottomLeft, ref left, ref top, ref right, ref bottom);
				// Width and height are truncated toward zero, so a span of 10.7 becomes 10.
				int width = (int)(right - left);
				int height = (int)(bottom - top);
				for (int k = 0; k < previousPoints.Count; ++k)
				{
					// The corners go top-left, top-right, bottom-right, bottom-left, which traces
					// each square around its edge without crossing.
					float[] px =
					{
						topLeft[2*k], topLeft[2*k+1]
						,topRight[2*k], topRight[2*k+1]
						,bottomRight[2*k], bottomRight[2*k+1]
						,bottomLeft[2*k], bottomLeft[2*k+1],
					};
					Path grPath = BuildPolygon(px);
					grPath.SetFill(new SolidBrush(backgroundColor));
					compositor.Add(grPath);
				}

				layoutBounds = new RectangleF(left, top, width, height);
			}
			else if (itemShape != StringTable.Get(-1669346555))
			{
				// Any other shape except the one excluded above is drawn as a single open figure
				// through all points, stroked with the marker width as the line width.
				int plen = previousPoints.Count;
				float[] coordinates = new float[plen * 2];
				for (int k = 0; k < plen; k++)
				{
					PointF pointF = (PointF)previousPoints[k];
					coordinates[k * 2] = pointF.X;
					coordinates[k * 2 + 1] = pointF.Y;
				}

				Path openPath = new Path();
				openPath.SetFill(new Stroke(backgroundColor, brushFontWidth));
				Polygon polygon = new Polygon(coordinates);
				Container container = new Container();
				container.Add(polygon);
				openPath.Add(container);

				compositor.Add(openPath);
			}
		}
	}

	/// <summary>
	/// Grows a min corner (cx, cy) and a max corner (wx, wy) over a flat x,y array. The array must
	/// have an even length, or points[i + 1] runs past its end.
	/// </summary>
	public void ExpandBounds(float[] points, ref float cx, ref float cy, ref float wx, ref float wy)
	{
		for (int i = 0; i < points.Length; i += 2)
		{
			if (cx > points[i])
				cx = points[i];
			if (wx < points[i])
				wx = points[i];
			if (cy > points[i + 1])
				cy = points[i + 1];
			if (wy < points[i + 1])
				wy = points[i + 1];
		}
	}

	/// <summary>
	/// Copies p1 forward and then p2 backward into p, and stops when p is full. For example, p1
	/// {1,2} and p2 {3,4} into a length-4 p give {1,2,4,3}.
	/// </summary>
	public void JoinPoints(float[] p1, float[] p2, float[] p)
	{
		int indexLength = p.Length;
		int k = 0;

		for (int j = 0; j < p1.Length; j++)
		{
			if (k >= indexLength)
				return;
			p[k] = p1[j];
			k++;
		}

		for (int i = p2.Length - 1; i > -1; i--)
		{
			if (k >= indexLength)
				return;
			p[k] = p2[i];
			k++;
		}
	}

	/// <summary>
	/// Wraps a flat x,y array as Polygon inside Container inside Path, the same nesting the
	/// polyline branch builds inline.
	/// </summary>
	public Path BuildPolygon(float[] points)
	{
		Polygon lineSegment = null;
		Container figurePath = null;
		Path marker = new Path();
		lineSegment = new Polygon(points);
		figurePath = new Container();
		figurePath.Add(lineSegment);
		marker.Add(figurePath);
		return marker;
	}

	public ArrayList BuildMarkerCorners(ArrayList previousPoints, float width, float height)
	{
		int npoints = previousPoints.Count;
		PointF[] p1 = new PointF[npoints];
		PointF[] p2 = new PointF[npoints];
		PointF[] p3 = new PointF[npoints];
		PointF[] p4 = new PointF[npoints];
		for (int i = 0; i < npoints; i++)
		{
			PointF pointF = (PointF)previousPoints[i];
			// The corners follow the order and half-size offsets of the rectangle branch in
			// RenderLayers.
			p1[i].X = pointF.X - width / 2;
			p1[i].Y = pointF.Y - height / 2;
			p2[i].X = pointF.X + width / 2;
			p2[i].Y = pointF.Y - height / 2;

			p3[i].X = pointF.X + width / 2;
			p3[i].Y = pointF.Y + height / 2;

			p4[i].X = pointF.X - width / 2;
			p4[i].Y = pointF.Y + height / 2;
		}
		ArrayList aList = new ArrayList();
		return aList;
	}

	public void ParsePoints(string text, ArrayList rules, ArrayList points)
	{
		if (rules == null)
			return;

		Regex regex = new Regex(StringTable.Get(-1669357199));
		// Each regex match is replaced by the same string SplitTokens appends, and text that is
		// left empty after trimming gives no points.
		text = regex.Replace(text, StringTable.Get(-1669522762)).Trim();
		if (text == string.Empty)
			return;

		// float.MinValue marks that no offset exists yet, which ParseValue uses to treat the first
		// plain number as absolute.
		float offsetX = float.MinValue;
		float offsetY = float.MinValue;
		// x and y carry over between tuples, so relative tokens build on the previous point.
		float x = 0f;
		float y = 0f;
		string name = string.Empty;
		string[] tuples = text.Split(new char[] { ',' });
		for (int i = 0; i < tuples.Length; i++)
		{
			PointF point = new PointF();
			ArrayList tokens = SplitTokens(tuples[i]);
			for (int j = 0; j < rules.Count; j++)
			{
				Rule rule = (Rule)rules[j];
				if (j < tokens.Count)
				{
					string token = (string)tokens[j];
					string ruleName = rule.Name;
					if (ruleName == StringTable.Get(-1669591246))
					{
						ParseValue(token, false, ref x, ref name, ref offsetX);
						point.X = x;
					}
					else if (ruleName == StringTable.Get(-1669568394))
					{
						ParseValue(token, false, ref y, ref name, ref offsetY);
						point.Y = y;
					}
				}
			}
			// Each tuple adds a point, and an axis without a matching token stays 0.
			points.Add(point);
		}
	}

	public static ArrayList SplitTokens(string text)
	{
		// The appended string is the same one ParsePoints substitutes, given to the tokenizer
		// after the trimmed text.
		text = text.Trim() + StringTable.Get(-1669522762);
		ArrayList tokens = new ArrayList();
		bool hasDot = false;
		bool quoted = false;
		string current = string.Empty;
		foreach (char c in text)
		{
			switch (c)
			{
				case ' ':
					if (current == string.Empty)
						break;
					// A space right after a lone quote mark stays part of the token, so the mark
					// is not split from its number.
					if (quoted && current.Length == 1)
						break;
					hasDot = false;
					quoted = false;
					tokens.Add(current);
					current = string.Empty;
					break;
				case '.':
					// A second dot starts a new token: "1.5.5" yields "1.5" and ".5".
					if (hasDot)
					{
						tokens.Add(current);
						current = c.ToString();
					}
					else
					{
						hasDot = true;
						current += c;
					}
					break;
				case '-':
					// A minus sign splits a token unless the token is empty, quoted, or ends in an
					// exponent 'e': "3-4" gives "3" and "-4", while "1e-5" stays whole.
					if (current != string.Empty && !quoted && current[current.Length - 1] != 'e' && current[current.Length - 1] != 'E')
					{
						hasDot = false;
						tokens.Add(current);
						current = c.ToString();
					}
					else
					{
						current += c;
					}
					break;
				case '*':
				case '?':
					if (current != string.Empty)
					{
						hasDot = false;
						quoted = false;
						tokens.Add(current);
					}
					tokens.Add(c.ToString());
					current = string.Empty;
					break;
				case '!':
				case '"':
				case '\'':
					if (current != string.Empty)
					{
						hasDot = false;
						tokens.Add(current);
					}
					// The marker character begins the new token, so ParseValue can read the mode
					// from token[0].
					quoted = true;
					current = c.ToString();
					break;
				default:
					current += c;
					break;
			}
		}
		return tokens;
	}

	public void ParseValue(string token, bool isName, ref float value, ref string name, ref float offset)
	{
		// The token must not be empty, because its first character is read without a check.
		char first = token[0];
		if (isName)
		{
			switch (first)
			{
				case '*':
				case '？':
					return;
				case '!':
					name = token.Substring(1);
					return;
				default:
					name = token;
					return;
			}
		}

		float number = 0f;
		string numberText = token;
		// The code tries the whole token first and then the token without its first character, so
		// "!5" and "'5" both give 5. If neither is numeric, value stays unchanged.
		for (int i = 0; i < 2; i++)
		{
			if (i > 0)
				numberText = token.Substring(i);
			if (NameValidator.IsNumeric(numberText))
			{
				number = float.Parse(numberText);
				break;
			}
			if (i > 0)
				return;
		}

		// '!' sets an absolute value. A quote adds a growing offset. '*' and the full-width
		// question mark leave value alone. A plain number is absolute the first time and relative
		// after that. For "10", "5", "5" the values are 10, 15 and 25, because the offset grows to
		// 5 and then 10.
		switch (first)
		{
			case '!':
				value = number;
				offset = 0f;
				return;
			case '"':
			case '\'':
				if (offset == float.MinValue)
					offset = 0f;
				offset = offset + number;
				value = value + offset;
				return;
			case '*':
			case '？':
				break;
			default:
				if (offset != float.MinValue)
				{
					offset = offset + number;
					value = value + offset;
					return;
				}
				value = number;
				offset = 0f;
				break;
		}
	}

	public void ClipPoints(PointF[] points, PointBuffer buffer)
	{
	}

	public void TransformPoints(PointF[] points, PointBuffer buffer)
	{
	}

	/// <summary>
	/// The first modifier matching both name and type sets the scale as its value, or 1 if the
	/// value isn't numeric, times its unit factor. For example, value 2 with unit factor 10 gives
	/// 20. No match gives 1.
	/// </summary>
	public float LookupScale(string name, ArrayList modifiers)
	{
		float ret = 1.0f;
		if (modifiers != null)
		{
			for (int i = 0; i < modifiers.Count; i++)
			{
				Modifier modifier = (Modifier)modifiers[i];
				if (name == modifier.Field)
				{
					if (modifier.Type == StringTable.Get(-1669346538))
					{
						if (NameValidator.IsNumeric(modifier.Value))
						{
							ret = float.Parse(modifier.Value);
						}
						float gridFactor = UnitToFactor(modifier.Unit);
						ret *= gridFactor;
						break;
					}
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// An unrecognised or null unit gives 1. One unit gives 0, which sets any size multiplied by it
	/// to zero.
	/// </summary>
	public float UnitToFactor(string sUnit)
	{
		float ret = 1.0f;
		if (sUnit == StringTable.Get(-1669346519))
			ret = 0f;
		else if (sUnit == StringTable.Get(-1669346503))
			ret = 0.1f;
		else if (sUnit == StringTable.Get(-1669346492))
			ret = 0.03937008f;
		else if (sUnit == StringTable.Get(-1669581604))
			ret = 1f;
		else if (sUnit == StringTable.Get(-1669354842))
			ret = 10f;
		else if (sUnit == StringTable.Get(-1669346479))
			ret = 0.1f;
		return ret;
	}

	public static void ResetState()
	{
	}
}
