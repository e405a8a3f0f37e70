/*
 * Turns the attributes and inline style entries of a parsed markup element into fill and stroke
 * state on a ShapeElement4. ApplyStyles feeds every attribute, and then every style entry, through
 * ApplyStyleProperty into a fresh StrokeStyle. It then sets the fill alpha and builds a BorderPen
 * from what was collected. Paint values are either parsed as colours or resolved by id through
 * elementsById. A resolved id becomes a linear gradient brush, a path gradient brush, or a pattern
 * drawn into the caller's DrawingGroup. Ids that are not in the table at paint time are ignored.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

internal sealed class SvgPainter
{
	[TrackedAttribute]
	private readonly ExpressionEvaluator evaluator;

	[TrackedAttribute]
	private readonly TransformParser transformParser;

	[TrackedAttribute]
	private SvgRenderer2 renderer;

	/// <summary>
	/// Maps an id to its ElementNode6. ApplyPaint and the stop inheritance read it, and nothing in
	/// this class adds to it.
	/// </summary>
	private readonly Hashtable elementsById = new Hashtable();

	/// <summary>
	/// Holds substring replacements applied to colour names before Color.FromName. It is filled
	/// once by InitColorAliases.
	/// </summary>
	private readonly Hashtable colorNameAliases = new Hashtable();

	internal SvgPainter(SvgRenderer2 renderer, ExpressionEvaluator evaluator, TransformParser transformParser)
	{
		this.evaluator = evaluator;
		this.transformParser = transformParser;
		this.renderer = renderer;
		this.InitColorAliases();
	}

	/// <summary>
	/// Returns the live table rather than a copy, so entries a caller adds are the ones the
	/// gradient, pattern and path lookups see.
	/// </summary>
	public Hashtable GetElementsById()
	{
		return this.elementsById;
	}

	/// <summary>
	/// Each call starts from a new StrokeStyle, so stroke settings never carry over between
	/// elements. A later property with the same name overwrites an earlier one in that style.
	/// </summary>
	internal void ApplyStyles(ShapeElement4 shape, ElementNode6 node, SizeF size, DrawingGroup group, RenderOptions4 options)
	{
		StrokeStyle style = new StrokeStyle();
		string fillName = StringPool.Lookup(-187748302);
		bool fillInStyle = false;
		// Winding is set before any attribute is read, so the fill mode stays Winding unless a
		// fill-rule style value maps to Alternate.
		shape.SetFillMode(FillMode.Winding);
		foreach (object key in node.GetAttributes().Keys)
		{
			string name = key.ToString().Trim();
			string value = node.GetAttributes()[key].ToString().Trim();
			this.ApplyStyleProperty(name, value, shape, node, size, style, group, options);
		}
		// The node's own attributes are applied first, and the inline style attribute after
		// them, so a style entry overrides an attribute with the same name.
		if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187747897)))
		{
			// Tabs and line breaks become spaces before the split, so an entry that spans lines
			// still reaches ApplyStyleProperty as one name and value.
			foreach (string entry in GeometryUtil.SplitByDelimiter(node.GetAttributes()[StringPool.Lookup(-187747897)].ToString().Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' '), StringPool.Lookup(-187745842)))
			{
				// Each entry is split on the first colon only as far as index 1; an entry with no
				// colon is skipped, and any text after a second colon is dropped.
				if (entry.IndexOf(':') < 0)
				{
					continue;
				}
				string[] entryParts = entry.Split(new char[] { ':' });
				string entryName = entryParts[0].Trim();
				if (entryName == fillName)
				{
					fillInStyle = true;
				}
				this.ApplyStyleProperty(entryName, entryParts[1].Trim(), shape, node, size, style, group, options);
			}
		}
		// The two multipliers scale only a SolidBrush fill; gradient fills keep their alpha. For
		// example, alpha 255 with 0.5 and 0.8 gives (int)102.0 = 102. If either multiplier is
		// zero, the fill is removed entirely.
		if (style.atjg != 0f && style.tolerance != 0f)
		{
			if (shape.GetFill() != null && shape.GetFill() is SolidBrush)
			{
				SolidBrush solidBrush = (SolidBrush)shape.GetFill();
				solidBrush.Color = Color.FromArgb((int)(solidBrush.Color.A * style.atjg * style.tolerance), solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);
			}
		}
		else
		{
			shape.SetFill(null);
		}
		// A stroke is built only when a stroke colour was accepted and the width is neither 0 nor
		// the -1 marker.
		if (style.atiz && style.atje != 0f && style.atje != -1f)
		{
			Color strokeColor = Color.Transparent;
			// A multiplier between 0 and 1 scales the stroke alpha, so alpha 200 with 0.5 becomes
			// 100. A value of 1 or more keeps the colour as is, and a value of 0 or less leaves
			// the stroke transparent.
			if (style.miterLimit > 0f)
			{
				if (style.miterLimit < 1f)
				{
					strokeColor = Color.FromArgb((int)(style.atiy.A * style.miterLimit), style.atiy.R, style.atiy.G, style.atiy.B);
				}
				else
				{
					strokeColor = style.atiy;
				}
			}
			// Width is scaled by the magnitude of the transform scale, so width 2 under scale -1.5
			// draws 3 wide.
			BorderPen pen = new BorderPen(strokeColor, style.atje * Math.Abs(style.scale));
			// Dash lengths are divided in place, so style.dashPattern itself changes. With width
			// 2, a dash array of 4 and 2 becomes 2 and 1, which is in pen-width units. The
			// division uses the unscaled width. A single-value array is not applied.
			if (style.dashPattern.Length > 1)
			{
				float[] dashes = style.dashPattern;
				for (int i = 0; i < dashes.Length; i++)
				{
					dashes[i] /= style.atje;
				}
				pen.azqr(dashes);
			}
			// Receives the evaluator result truncated toward zero in ApplyStyleProperty. The -1
			// marker leaves the pen default.
			if (style.atjd != -1f)
			{
				pen.azqx(style.atjd);
			}
			if (style.atja != -1)
			{
				switch (style.atja)
				{
					case 1:
						pen.azqq(DashCap.Round);
						break;
					case 3:
						pen.azqq(DashCap.Triangle);
						break;
					default:
						pen.azqq(DashCap.Flat);
						break;
				}
				// The start and end caps are mapped from the parsed cap index: 1 is round, 2 is
				// square, and any other value is flat.
				LineCap lineCap = style.atja == 1 ? LineCap.Round : (style.atja == 2 ? LineCap.Square : LineCap.Flat);
				pen.azqq(lineCap);
				pen.azqr(lineCap);
			}
			// Indices 0, 1 and 2 give miter, round and bevel. Any other index leaves the pen's
			// join unchanged.
			if (style.secondIndex != -1)
			{
				switch (style.secondIndex)
				{
					case 0:
						pen.azqq(LineJoin.Miter);
						break;
					case 1:
						pen.azqq(LineJoin.Round);
						break;
					case 2:
						pen.azqq(LineJoin.Bevel);
						break;
				}
			}
			shape.SetStyle(pen);
		}
		// When no fill attribute or style entry is present and no fill was produced, the listed
		// element tags default to a black fill, unless opacity removed the fill above.
		if (!node.GetAttributes().ContainsKey(fillName) && !fillInStyle && style.atjg != 0f && style.tolerance != 0f && shape.GetFill() == null)
		{
			if (node.GetTag() == StringPool.Lookup(-187829817) || node.GetTag() == StringPool.Lookup(-187927175) || node.GetTag() == StringPool.Lookup(-187826442) || node.GetTag() == StringPool.Lookup(-187856374) || node.GetTag() == StringPool.Lookup(-188054612))
			{
				shape.SetFill(new SolidBrush(Color.Black));
			}
		}
		// Runs last, after fill and stroke have been settled on the shape.
		ElementDecorator.bzqi(shape, node);
	}

	/// <summary>
	/// Applies one name/value pair. Names that match no branch still reach the transform scale
	/// step, which runs on every call where the value is accepted.
	/// </summary>
	internal void ApplyStyleProperty(string name, string value, ShapeElement4 shape, ElementNode6 node, SizeF size, StrokeStyle style, DrawingGroup group, RenderOptions4 options)
	{
		// An empty value, or one equal to this pooled marker, skips everything, including the
		// transform scale step below.
		if (string.IsNullOrEmpty(value) || value == StringPool.Lookup(-187763071))
		{
			return;
		}
		if (name != null)
		{
			if (name == StringPool.Lookup(-187748302))
			{
				// The same pooled value that ParseColor turns into Transparent leaves the fill
				// untouched here instead of calling ApplyPaint.
				if (value != StringPool.Lookup(-187703450))
				{
					this.ApplyPaint(shape, node, value, size, group, options);
				}
			}
			else if (name == StringPool.Lookup(-187830231))
			{
				style.atjg = Convert.ToSingle(value, CultureInfo.InvariantCulture);
			}
			else if (name == StringPool.Lookup(-188054606))
			{
				if (value == StringPool.Lookup(-188054630))
				{
					shape.SetFillMode(FillMode.Winding);
				}
				else if (value == StringPool.Lookup(-188054936))
				{
					shape.SetFillMode(FillMode.Alternate);
				}
			}
			else if (name == StringPool.Lookup(-187954817))
			{
				style.tolerance = Convert.ToSingle(value, CultureInfo.InvariantCulture);
			}
			else if (name == StringPool.Lookup(-187826404))
			{
				// A value equal to the pooled marker, or an empty one, switches the stroke off.
				// Any other value is parsed as a colour and switches it on.
				if (value != StringPool.Lookup(-187703450) && value != string.Empty)
				{
					style.atiz = true;
					style.atiy = this.ParseColor(value);
				}
				else
				{
					style.atiz = false;
				}
			}
			else if (name == StringPool.Lookup(-187826244))
			{
				style.dashPattern = this.ParseDashArray(value, shape, size);
			}
			else if (name == StringPool.Lookup(-188054654))
			{
				// Truncation drops the fraction, so an evaluated 4.7 is stored as 4.
				style.atjd = (float)Math.Truncate((double)this.evaluator.bakr(value, string.Empty, node));
			}
			else if (name == StringPool.Lookup(-187826229))
			{
				style.atja = this.ParseLineCap(value);
			}
			else if (name == StringPool.Lookup(-187826266))
			{
				style.secondIndex = this.ParseLineJoin(value);
			}
			else if (name == StringPool.Lookup(-187826205))
			{
				if (!string.IsNullOrEmpty(value) && value != StringPool.Lookup(-187763071))
				{
					style.miterLimit = this.evaluator.bakr(value, string.Empty, node);
				}
			}
			else if (name == StringPool.Lookup(-187826178))
			{
				style.atje = this.evaluator.bakr(value, StringPool.Lookup(-187970998), node);
			}
		}
		// The whole transform attribute is parsed only if its raw text contains the pooled kind
		// name. The scale is then the product, over matching entries, of the smaller of their
		// first two values.
		if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)) && node.GetAttributes()[StringPool.Lookup(-187748663)].ToString().Contains(StringPool.Lookup(-187938571)))
		{
			Hashtable transforms = this.transformParser.SplitTransforms(node.GetAttributes()[StringPool.Lookup(-187748663)].ToString(), size);
			float scale = 1f;
			// Entries are read from the last index down, so the Hashtable must hold integer keys 0
			// to Count-1. Each matching entry needs at least two values. For entries holding 2 and
			// 3, then 0.5 and 4, the last gives 0.5 and the first gives 2, so the scale is 0.5 × 2
			// = 1.
			for (int i = transforms.Count - 1; i >= 0; i--)
			{
				TransformEntry entry = (TransformEntry)transforms[i];
				string kind = entry.bjfj;
				float[] values = entry.bjfk;
				if (kind == StringPool.Lookup(-187938571))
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
			style.scale = scale;
		}
	}

	/// <summary>
	/// Maps a pooled name to a cap index of 0, 1 or 2. An unrecognised value also yields 0.
	/// </summary>
	internal int ParseLineCap(string value)
	{
		if (value == StringPool.Lookup(-188054914))
		{
			return 0;
		}
		if (value == StringPool.Lookup(-187954212))
		{
			return 1;
		}
		if (value == StringPool.Lookup(-187927190))
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Maps a pooled name to a join index of 0, 1 or 2. An unrecognised value yields 0, the same
	/// result as the first name.
	/// </summary>
	internal int ParseLineJoin(string value)
	{
		if (value == StringPool.Lookup(-188018212))
		{
			return 0;
		}
		if (value == StringPool.Lookup(-187954212))
		{
			return 1;
		}
		if (value == StringPool.Lookup(-187958558))
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Tries four textual forms in order and falls back to a colour name. A malformed component in
	/// the first four forms throws from Convert or int.Parse rather than returning a default.
	/// </summary>
	internal Color ParseColor(string value)
	{
		Color color = Color.Transparent;
		if (value.ToLower() == StringPool.Lookup(-187703450))
		{
			return Color.Transparent;
		}
		// The prefix and the suffix are removed with Replace, so every occurrence of them goes,
		// not just the ends. The three remaining components are read as integers with full alpha.
		if (value.ToLower().StartsWith(StringPool.Lookup(-187870920)))
		{
			value = value.Replace(StringPool.Lookup(-187870920), string.Empty);
			if (value.ToLower().EndsWith(StringPool.Lookup(-187749573)))
			{
				value = value.Replace(StringPool.Lookup(-187749573), string.Empty);
			}
			string[] array = GeometryUtil.SplitByAny(value, new string[]
			{
				StringPool.Lookup(-187725979)
			});
			color = Color.FromArgb(255, Convert.ToInt32(array[0]), Convert.ToInt32(array[1]), Convert.ToInt32(array[2]));
		}
		else if (value.ToLower().StartsWith(StringPool.Lookup(-187746157)))
		{
			value = value.Replace(StringPool.Lookup(-187746157), string.Empty);
			if (value.ToLower().EndsWith(StringPool.Lookup(-187749573)))
			{
				value = value.Replace(StringPool.Lookup(-187749573), string.Empty);
			}
			string[] array = GeometryUtil.SplitByAny(value, new string[]
			{
				StringPool.Lookup(-187725979)
			});
			// The fourth component is a fraction scaled to alpha and truncated, so 0.5 gives
			// (int)127.5 = 127.
			color = Color.FromArgb((int)(Convert.ToSingle(array[3], CultureInfo.InvariantCulture) * 255f), Convert.ToInt32(array[0]), Convert.ToInt32(array[1]), Convert.ToInt32(array[2]));
		}
		else if (value.ToLower().StartsWith(StringPool.Lookup(-187750772)) && value.Length == 7)
		{
			// After the one-character prefix, the six remaining digits are read as hex pairs. For
			// example, 1A2B3C gives red 26, green 43 and blue 60, with alpha 255.
			value = value.Replace(StringPool.Lookup(-187750772), string.Empty);
			string[] array = new string[3];
			array[0] = value.Substring(0, 2);
			array[1] = value.Substring(2, 2);
			array[2] = value.Substring(4, 2);
			color = Color.FromArgb(255, int.Parse(array[0], NumberStyles.AllowHexSpecifier), int.Parse(array[1], NumberStyles.AllowHexSpecifier), int.Parse(array[2], NumberStyles.AllowHexSpecifier));
		}
		else if (value.ToLower().StartsWith(StringPool.Lookup(-187750772)) && value.Length == 4)
		{
			value = value.Replace(StringPool.Lookup(-187750772), string.Empty);
			string[] array = new string[3];
			array[0] = value.Substring(0, 1);
			array[1] = value.Substring(1, 1);
			array[2] = value.Substring(2, 1);
			// Each single hex digit is multiplied by 17 to double it, so F, 8 and 0 give 255, 136
			// and 0.
			color = Color.FromArgb(255, 17 * int.Parse(array[0], NumberStyles.AllowHexSpecifier), 17 * int.Parse(array[1], NumberStyles.AllowHexSpecifier), 17 * int.Parse(array[2], NumberStyles.AllowHexSpecifier));
		}
		else
		{
			// Color.FromName returns a colour with all components zero for a name it does not
			// know, so an unknown name yields a fully transparent colour.
			color = Color.FromName(this.NormalizeColorName(value));
		}
		// Rebuilding from the components yields an unnamed ARGB colour with the same values.
		return Color.FromArgb(color.A, color.R, color.G, color.B);
	}

	/// <summary>
	/// Splits on either pooled separator and evaluates each token without a node context. The shape
	/// and size arguments are not read.
	/// </summary>
	internal float[] ParseDashArray(string value, ShapeElement4 shape, SizeF size)
	{
		string[] array = GeometryUtil.SplitByAny(value, new string[]
		{
			StringPool.Lookup(-187746057),
			StringPool.Lookup(-187725979)
		});
		// A single token equal to either pooled marker means no dashes. An empty array then fails
		// the Length > 1 check in ApplyStyles.
		if ((array.Length == 1 && array[0] == StringPool.Lookup(-187763071)) || (array.Length == 1 && array[0] == StringPool.Lookup(-187703450)))
		{
			return new float[0];
		}
		float[] array2 = new float[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = this.evaluator.bakr(array[i], string.Empty, null);
		}
		return array2;
	}

	/// <summary>
	/// Applies a fill paint. A plain value becomes a SolidBrush; a fragment reference selects a
	/// gradient or pattern by the tag of the referenced element. A reference whose id is not in
	/// elementsById leaves the fill unchanged.
	/// </summary>
	internal void ApplyPaint(ShapeElement4 shape, ElementNode6 node, string value, SizeF size, DrawingGroup group, RenderOptions4 options)
	{
		// Only values recognised as fragment references go through the id table; every other value
		// is treated as a colour.
		if (this.renderer.IsFragmentReference(value))
		{
			string id = this.renderer.ExtractReferenceId(value);
			if (this.elementsById.ContainsKey(id))
			{
				ElementNode6 paintNode = (ElementNode6)this.elementsById[id];
				if (paintNode.GetTag() == StringPool.Lookup(-187829898))
				{
					// An empty gradient with a reference attribute borrows the children of the
					// referenced element. Keys 0 to n-1 are added to the paint node itself, so the
					// borrowed stops remain on it for later calls.
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187830173)) && paintNode.GetChildren().Count == 0)
					{
						string referenceId = this.renderer.ExtractReferenceId(paintNode.GetAttributes()[StringPool.Lookup(-187830173)].ToString());
						if (this.elementsById.ContainsKey(referenceId))
						{
							ElementNode6 referenced = (ElementNode6)this.elementsById[referenceId];
							for (int i = 0; i < referenced.GetChildren().Count; i++)
							{
								// Children copied from the referenced gradient are inserted at
								// keys 0..n-1 of the paint node, only while the node has no
								// children, so no key is added twice.
								paintNode.GetChildren().Add(i, (ElementNode6)referenced.GetChildren()[i]);
							}
						}
					}
					ArrayList colors = new ArrayList();
					ArrayList offsets = new ArrayList();
					for (int i = 0; i < paintNode.GetChildren().Count; i++)
					{
						if (((ElementNode6)paintNode.GetChildren()[i]).GetTag() == StringPool.Lookup(-187829966))
						{
							ElementNode6 stop = (ElementNode6)paintNode.GetChildren()[i];
							// A stop without a colour attribute is black. A stop opacity
							// multiplies the parsed alpha, so 255 with 0.4 gives 102.
							Color color = stop.GetAttributes().ContainsKey(StringPool.Lookup(-187830006)) ? this.ParseColor(stop.GetAttributes()[StringPool.Lookup(-187830006)].ToString()) : Color.Black;
							if (stop.GetAttributes().ContainsKey(StringPool.Lookup(-187829787)))
							{
								color = Color.FromArgb((int)(color.A * Convert.ToSingle(stop.GetAttributes()[StringPool.Lookup(-187829787)].ToString(), CultureInfo.InvariantCulture)), color.R, color.G, color.B);
							}
							float offset;
							if (!stop.GetAttributes().ContainsKey(StringPool.Lookup(-187830009)))
							{
								// A stop with no offset repeats the previous offset, or takes 0
								// for the first, so colours and offsets stay the same length.
								offset = offsets.Count > 0 ? (float)offsets[offsets.Count - 1] : 0f;
							}
							else if (stop.GetAttributes()[StringPool.Lookup(-187830009)].ToString().Contains(StringPool.Lookup(-187807336)))
							{
								// With the pooled suffix present, the number is read as a
								// percentage, so 25 becomes 0.25.
								offset = Convert.ToSingle(stop.GetAttributes()[StringPool.Lookup(-187830009)].ToString().Replace(StringPool.Lookup(-187807336), string.Empty), CultureInfo.InvariantCulture) / 100f;
							}
							else
							{
								offset = Convert.ToSingle(stop.GetAttributes()[StringPool.Lookup(-187830009)].ToString(), CultureInfo.InvariantCulture);
							}
							colors.Add(color);
							offsets.Add(offset);
						}
					}
					if (offsets.Count > 0)
					{
						// ColorBlend positions must start at 0 and end at 1 for a
						// LinearGradientBrush, so the first and last offsets are overwritten
						// rather than validated.
						if ((float)offsets[0] != 0f)
						{
							offsets[0] = 0f;
						}
						int count = offsets.Count;
						if (count > 1 && (float)offsets[count - 1] != 1f)
						{
							offsets[count - 1] = 1f;
						}
						RectangleF bounds = this.renderer.MeasureContent(shape, true);
						PointF startPoint;
						PointF endPoint;
						// All four coordinate attributes are needed to use them. Otherwise the
						// gradient runs horizontally across the measured shape bounds, from Left
						// to Right at y = 0.
						if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187829939)) && paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187858914)) && paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187829932)) && paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187829921)))
						{
							float x1 = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-187829939)].ToString(), StringPool.Lookup(-187829939), paintNode);
							float y1 = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-187829932)].ToString(), StringPool.Lookup(-187829932), paintNode);
							float x2 = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-187858914)].ToString(), StringPool.Lookup(-187858914), paintNode);
							float y2 = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-187829921)].ToString(), StringPool.Lookup(-187829921), paintNode);
							startPoint = new PointF(x1, y1);
							endPoint = new PointF(x2, y2);
						}
						else
						{
							startPoint = new PointF(bounds.Left, 0f);
							endPoint = new PointF(bounds.Right, 0f);
						}
						// The two end colours passed to the constructor are replaced by the full
						// blend on the next lines.
						LinearGradientBrush linearGradientBrush = new LinearGradientBrush(startPoint, endPoint, (Color)colors[0], (Color)colors[colors.Count - 1]);
						ColorBlend colorBlend = new ColorBlend();
						Color[] colorArray = new Color[colors.Count];
						colors.CopyTo(colorArray);
						colorBlend.Colors = colorArray;
						float[] positions = new float[offsets.Count];
						offsets.CopyTo(positions);
						colorBlend.Positions = positions;
						linearGradientBrush.InterpolationColors = colorBlend;
						// TileFlipX mirrors the gradient beyond its end points instead of
						// clamping.
						linearGradientBrush.WrapMode = WrapMode.TileFlipX;
						if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-188054973)))
						{
							linearGradientBrush.Transform = this.transformParser.BuildMatrix(paintNode.GetAttributes()[StringPool.Lookup(-188054973)].ToString(), size);
						}
						shape.SetFill(linearGradientBrush);
					}
				}
				if (paintNode.GetTag() == StringPool.Lookup(-188054949))
				{
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187830173)) && paintNode.GetChildren().Count == 0)
					{
						string referenceId = this.renderer.ExtractReferenceId(paintNode.GetAttributes()[StringPool.Lookup(-187830173)].ToString());
						if (this.elementsById.ContainsKey(referenceId))
						{
							ElementNode6 referenced = (ElementNode6)this.elementsById[referenceId];
							for (int i = 0; i < referenced.GetChildren().Count; i++)
							{
								paintNode.GetChildren().Add(i, (ElementNode6)referenced.GetChildren()[i]);
							}
						}
					}
					// Default centre and radius come from the evaluator applied to the measured
					// bounds with 50. Each attribute present then overrides its value separately.
					RectangleF bounds = this.renderer.MeasureContent(shape, true);
					float centerX = bounds.X + this.evaluator.bakr(bounds, 50f, false);
					float centerY = bounds.Y + this.evaluator.bakr(bounds, 50f, true);
					float radius = this.evaluator.bakr(bounds, 50f, false);
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-188021666)))
					{
						centerX = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-188021666)].ToString(), StringPool.Lookup(-187886137), node, bounds.Size);
					}
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-188021727)))
					{
						centerY = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-188021727)].ToString(), StringPool.Lookup(-187830158), node, bounds.Size);
					}
					// The focus defaults to the centre. CreateRadialBrush moves the brush centre
					// point only when the two differ.
					float focusX = centerX;
					float focusY = centerY;
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-188054986)))
					{
						focusX = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-188054986)].ToString(), StringPool.Lookup(-187886137), node, bounds.Size);
					}
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-188054983)))
					{
						focusY = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-188054983)].ToString(), StringPool.Lookup(-187830158), node, bounds.Size);
					}
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-187705481)))
					{
						radius = this.evaluator.bakr(paintNode.GetAttributes()[StringPool.Lookup(-187705481)].ToString(), StringPool.Lookup(-187970998), node, bounds.Size);
					}
					ArrayList stops = new ArrayList();
					ArrayList offsets = new ArrayList();
					for (int i = 0; i < paintNode.GetChildren().Count; i++)
					{
						if (((ElementNode6)paintNode.GetChildren()[i]).GetTag() == StringPool.Lookup(-187829966))
						{
							GradientStop gradientStop = new GradientStop();
							ElementNode6 stop = (ElementNode6)paintNode.GetChildren()[i];
							// A stop without an offset repeats the previous offset, or 0 for the
							// first, so both lists have the same length. Stop colour defaults to
							// the GradientStop default when absent.
							if (stop.GetAttributes().ContainsKey(StringPool.Lookup(-187830009)))
							{
								if (stop.GetAttributes()[StringPool.Lookup(-187830009)].ToString().Contains(StringPool.Lookup(-187807336)))
								{
									offsets.Add(Convert.ToSingle(stop.GetAttributes()[StringPool.Lookup(-187830009)].ToString().Replace(StringPool.Lookup(-187807336), string.Empty), CultureInfo.InvariantCulture) / 100f);
								}
								else
								{
									offsets.Add(Convert.ToSingle(stop.GetAttributes()[StringPool.Lookup(-187830009)].ToString(), CultureInfo.InvariantCulture));
								}
							}
							else
							{
								offsets.Add(offsets.Count > 0 ? offsets[offsets.Count - 1] : (object)0f);
							}
							if (stop.GetAttributes().ContainsKey(StringPool.Lookup(-187830006)))
							{
								gradientStop.avmc = this.ParseColor(stop.GetAttributes()[StringPool.Lookup(-187830006)].ToString());
							}
							if (stop.GetAttributes().ContainsKey(StringPool.Lookup(-187829787)))
							{
								gradientStop.avmb = Convert.ToSingle(stop.GetAttributes()[StringPool.Lookup(-187829787)].ToString(), CultureInfo.InvariantCulture);
							}
							stops.Add(gradientStop);
						}
					}
					// The stops and offsets are reversed, and each offset is measured from the
					// boundary. A PathGradientBrush blends from the boundary to the centre, the
					// opposite order to the stop list. The ends are forced to 0 and 1.
					stops.Reverse();
					offsets.Reverse();
					// Example: offsets 0, 0.3 and 1 reverse to 1, 0.3 and 0, then become 0, 0.7
					// and 1 after subtracting each from 1.
					for (int i = 0; i < offsets.Count; i++)
					{
						offsets[i] = 1f - (float)offsets[i];
					}
					if (offsets.Count > 0)
					{
						offsets[0] = 0f;
					}
					if (offsets.Count > 1)
					{
						offsets[offsets.Count - 1] = 1f;
					}
					ShapeElement4 pathShape = null;
					// This reference is read from the shape's own node, not the gradient node. The
					// first child of the referenced element with the pooled tag is rendered to
					// serve as the gradient boundary.
					if (node.GetAttributes().ContainsKey(StringPool.Lookup(-188055040)))
					{
						string referenceId = this.renderer.ExtractReferenceId(node.GetAttributes()[StringPool.Lookup(-188055040)].ToString());
						if (this.elementsById.ContainsKey(referenceId))
						{
							ElementNode6 referencedNode = (ElementNode6)this.elementsById[referenceId];
							pathShape = this.FindReferencedShape(referencedNode, size);
						}
					}
					// A new Matrix is built from the six elements, so the brush does not hold the
					// instance returned by BuildMatrix.
					Matrix transform = null;
					if (paintNode.GetAttributes().ContainsKey(StringPool.Lookup(-188054973)))
					{
						Matrix matrix = this.transformParser.BuildMatrix(paintNode.GetAttributes()[StringPool.Lookup(-188054973)].ToString(), size);
						transform = new Matrix(matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], matrix.Elements[4], matrix.Elements[5]);
					}
					// Without a referenced boundary, a closed full-circle arc of the chosen radius
					// around the centre is used.
					if (pathShape == null)
					{
						PathCollection paths = new PathCollection();
						ArcShape3 arc = new ArcShape3();
						arc.SetOrigin(new PointF(centerX - radius, centerY - radius));
						arc.SetSize(new SizeF(radius * 2f, radius * 2f));
						arc.SetStartAngle(0f);
						arc.SetEndAngle(360f);
						paths.AddShape(arc);
						paths.IsClosed(true);
						pathShape = new ShapeElement4();
						pathShape.aroh(paths);
					}
					GradientStop[] stopArray = new GradientStop[stops.Count];
					stops.CopyTo(stopArray);
					float[] positions = new float[offsets.Count];
					offsets.CopyTo(positions);
					shape.SetFill(this.CreateRadialBrush(centerX, centerY, focusX, focusY, stopArray, positions, pathShape, transform));
					return;
				}
				// A pattern does not set the shape's fill. Its children are rendered into a new
				// group, which is appended to the caller's group.
				if (paintNode.GetTag() == StringPool.Lookup(-187826518) && this.elementsById.ContainsKey(id))
				{
					DrawingGroup patternGroup = new DrawingGroup();
					RectangleF patternBounds = default(RectangleF);
					foreach (object key in paintNode.GetChildren().Keys)
					{
						this.renderer.GetRenderContext().wdx((ElementNode6)paintNode.GetChildren()[key], patternGroup, size, ref patternBounds, false, true, options);
					}
					group.aroh(patternGroup);
					return;
				}
			}
		}
		else
		{
			// Non-reference values go straight to ParseColor, so an unparsable colour text throws
			// here.
			shape.SetFill(new SolidBrush(this.ParseColor(value)));
		}
	}

	/// <summary>
	/// Builds a PathGradientBrush over the boundary shape. The stops and positions must have the
	/// same length, which ApplyPaint ensures by adding one of each per stop element.
	/// </summary>
	internal Brush CreateRadialBrush(float centerX, float centerY, float focusX, float focusY, GradientStop[] stops, float[] positions, ShapeElement4 pathShape, Matrix transform)
	{
		PointF center = new PointF(centerX, centerY);
		ContainerShape container = new ContainerShape(new FontFallbackResolver());
		// The ContainerShape visitor turns the shape tree into the GraphicsPath the brush is built
		// on.
		pathShape.Accept(container);
		PathGradientBrush brush = new PathGradientBrush(container.GetPath());
		brush.CenterPoint = center;
		// When a focus is given, it replaces the centre as the brush's centre point. The centre
		// still shapes the fallback circle built in ApplyPaint.
		if (focusX != centerX || focusY != centerY)
		{
			brush.CenterPoint = new PointF(focusX, focusY);
		}
		ColorBlend blend = new ColorBlend(stops.Length);
		brush.WrapMode = WrapMode.Clamp;
		if (transform != null)
		{
			brush.Transform = transform;
		}
		for (int i = 0; i < stops.Length; i++)
		{
			GradientStop stop = stops[i];
			// Alpha comes only from the stop opacity, and the parsed colour's own alpha is
			// discarded. For example, 0.5 × 255 = 127.5, which rounds to 128.
			blend.Colors[i] = Color.FromArgb((int)Math.Round((double)(stop.avmb * 255f)), stop.avmc.R, stop.avmc.G, stop.avmc.B);
			blend.Positions[i] = positions[i];
		}
		brush.InterpolationColors = blend;
		return brush;
	}

	/// <summary>
	/// Returns the path for the first child with the pooled tag, in the order the Hashtable
	/// enumerates its keys, or null if there is none.
	/// </summary>
	private ShapeElement4 FindReferencedShape(ElementNode6 node, SizeF size)
	{
		foreach (object key in node.GetChildren().Keys)
		{
			ElementNode6 child = (ElementNode6)node.GetChildren()[key];
			if (child != null && child.GetTag() == StringPool.Lookup(-187829817))
			{
				return this.renderer.RenderPath(child, size);
			}
		}
		return null;
	}

	/// <summary>
	/// Registers the single alias pair used by NormalizeColorName.
	/// </summary>
	private void InitColorAliases()
	{
		this.colorNameAliases.Add(StringPool.Lookup(-187870963), StringPool.Lookup(-187870954));
	}

	/// <summary>
	/// Lowercases the name, then replaces every occurrence of each alias key anywhere in it, not
	/// only whole-name matches.
	/// </summary>
	private string NormalizeColorName(string value)
	{
		value = value.ToLower();
		foreach (object key in this.colorNameAliases.Keys)
		{
			value = value.Replace(key.ToString(), (string)this.colorNameAliases[key]);
		}
		return value;
	}
}
