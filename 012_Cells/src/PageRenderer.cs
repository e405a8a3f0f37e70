/// <summary>
/// Turns a page model into a drawable block. Render lays the model's blocks out into one drawing
/// group, sizes a block from the resulting bounds and shifts the group so the bounds' corner sits
/// at the origin. LayoutElements walks each block's section items and reads scales through ScaleFor
/// and UnitFactor, which map pooled unit names to divisors. TokenizeFilter is a standalone static
/// scanner that splits a filter string into tokens.
/// </summary>
internal sealed class PageRenderer
{
	public SizedBlock RenderBytes(byte[] bytes, System.Drawing.Size size)
	{
		// If the reader gives a null model, Render returns null.
		PageModel model = ModelReader.Read(bytes);
		return this.Render(model, size);
	}

	public SizedBlock Render(PageModel model, System.Drawing.Size size)
	{
		if (model == null)
		{
			return null;
		}
		DrawingGroup group = new DrawingGroup();
		System.Drawing.RectangleF bounds;
		bounds = default(System.Drawing.RectangleF);
		this.LayoutElements(model, group, ref bounds, true);
		// A zero width or height yields null rather than an empty block.
		if (bounds.Width == 0f || bounds.Height == 0f)
		{
			return null;
		}
		SizedBlock block = new SizedBlock(bounds.Width, bounds.Height);
		// The transform is created on demand so that the translation below always has a matrix to
		// act on.
		if (group.GetTransform() == null)
		{
			group.SetTransform(new System.Drawing.Drawing2D.Matrix());
		}
		// Append applies the shift after any existing transform. For the (0,0) bounds that
		// LayoutElements sets, the shift is zero.
		group.GetTransform().Translate(-bounds.X, -bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
		block.Add((IDrawable)group);
		return block;
	}

	/// <summary>
	/// Skips any block with no section or an empty section and lays out the later blocks.
	/// Bounds are always overwritten with a fixed 800 by 600 rectangle, whatever the model
	/// holds.
	/// </summary>
	public void LayoutElements(PageModel model, DrawingGroup group, ref System.Drawing.RectangleF bounds, bool measure)
	{
		for (int blockIndex = 0; blockIndex < model.Blocks.Count; blockIndex++)
		{
			Block2 block = (Block2)model.Blocks[blockIndex];
			ComponentParent parent = block.options;
			System.Collections.ArrayList styles = null;
			// A section on the block itself takes precedence, and styles then stay null, so
			// ScaleFor returns 1 for its items.
			Section4 section = parent.Section;
			if (section == null)
			{
				if (parent.Layout != null)
				{
					section = parent.Layout.Section;
					styles = parent.Layout.Styles;
				}
			}
			if (section == null || section.Items.Count == 0)
			{
				continue;
			}
			for (int itemIndex = 0; itemIndex < section.Items.Count; itemIndex++)
			{
				OptionsState item = (OptionsState)section.Items[itemIndex];
				string title = item.Title;
				if (title == "X" || title == StringPool.Lookup(-187858572))
				{
					if (NumericText.IsLocalizedNumber(item.Comment))
					{
						int.Parse(item.Comment);
					}
					if (NumericText.IsLocalizedNumber(item.Source))
					{
						int.Parse(item.Source);
					}
					UnitFactor(item.Signature);
					this.ScaleFor(item.Title, styles);
				}
			}
			// The array is sized to the section's item count and passed by ref, so ComputePoints
			// may replace it.
			System.Drawing.PointF[] points = new System.Drawing.PointF[section.Items.Count];
			this.ComputePoints(block.PathData, section.Items, ref points);
			// Each block with a non-empty section adds one shape: a red-bordered curve built from
			// these fixed coordinates.
			float[] coordinates = new float[] {10f, 10f, 50f, 50f};
			ShapeElement4 shape = new ShapeElement4();
			shape.SetStyle(new BorderPen(System.Drawing.Color.Red));
			BezierCurve curve = new BezierCurve(coordinates);
			PathCollection paths = new PathCollection();
			paths.Add((IDrawable)curve);
			shape.Add((IDrawable)paths);
			group.Add((IDrawable)shape);
		}
		bounds = new System.Drawing.RectangleF(0f, 0f, 800f, 600f);
	}

	public void ComputePoints(string pathData, System.Collections.ArrayList items, ref System.Drawing.PointF[] points)
	{
	}

	/// <summary>
	/// Scans once while tracking three pieces of state: current, hasDot and inQuote. Text still
	/// held in current when the loop ends is not returned. For example, "ab *" gives "ab" and then
	/// "*" before the pooled suffix is read.
	/// </summary>
	public static System.Collections.ArrayList TokenizeFilter(string filter)
	{
		filter = filter.Trim() + StringPool.Lookup(
									-187746057);
		System.Collections.ArrayList tokens = new System.Collections.ArrayList();
		bool hasDot = false;
		bool inQuote = false;
		string current = string.Empty;
		string text = filter;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			switch (ch)
			{
			    case ' ':
			        // Blanks with nothing collected are dropped, so leading or repeated spaces
			        // produce no empty tokens.
			        if (current == string.Empty)
			        {
			            continue;
			        }
			        // A quoted token ends at the first space once it holds more than its opening
			        // mark. A space right after the mark is dropped, and the quote stays open.
			        if (inQuote && current.Length > 1)
			        {
			            hasDot = false;
			            inQuote = false;
			            tokens.Add(current);
			            current = string.Empty;
			            continue;
			        }
			        if (inQuote && current.Length == 1)
			        {
			            continue;
			        }
			        hasDot = false;
			        tokens.Add(current);
			        current = string.Empty;
			        continue;
			    // A second dot in one token splits it: "1.2.3" gives "1.2" and then ".3". hasDot
			    // stays set, so a further dot splits again.
			    case '.':
			        if (hasDot)
			        {
			            tokens.Add(current);
			            current = ch.ToString() ?? string.Empty;
			            continue;
			        }
			        hasDot = true;
			        current += ch.ToString();
			        continue;
			    case '-':
			        // A minus starts a new token unless it opens one, sits inside a quote or
			        // follows e or E. So "1e-5" stays whole, while "3-4" gives "3" and "-4".
			        if (current != string.Empty && !inQuote && current[current.Length - 1] != 'e' && current[current.Length - 1] != 'E')
			        {
			            hasDot = false;
			            tokens.Add(current);
			            current = ch.ToString() ?? string.Empty;
			            continue;
			        }
			        current += ch.ToString();
			        continue;
			    // Wildcards always become one-character tokens of their own, and they end any
			    // quoted token.
			    case '*':
			    case '?':
			        if (current != string.Empty)
			        {
			            hasDot = false;
			            inQuote = false;
			            tokens.Add(current);
			        }
			        current = ch.ToString() ?? string.Empty;
			        tokens.Add(current);
			        current = string.Empty;
			        continue;
			    // These marks flush pending text and open a quoted token that begins with the
			    // mark. A later mark flushes that token and opens another.
			    case '!':
			    case '"':
			    case '\'':
			        if (current != string.Empty)
			        {
			            hasDot = false;
			            tokens.Add(current);
			        }
			        inQuote = true;
			        current = ch.ToString() ?? string.Empty;
			        continue;
			}
			current += ch.ToString();
		}
		return tokens;
	}

	public void Configure(string name, string value)
	{
	}

	public void Draw(System.Drawing.PointF[] points, Canvas2 canvas)
	{
	}

	public void Stroke(System.Drawing.PointF[] points, Canvas2 canvas)
	{
	}

	/// <summary>
	/// Uses only the first style whose Title matches and whose Subtitle equals the pooled key. For
	/// example, a Footer of 50 with a factor of 25.4 gives about 1.97. A factor of 0 leaves the
	/// scale undivided.
	/// </summary>
	public double ScaleFor(string name, System.Collections.ArrayList styles)
	{
		// With no styles, or no matching entry, the scale stays 1.
		double scale = 1d;
		if (styles != null)
		{
			for (int i = 0; i < styles.Count; i++)
			{
				TextStyleState style = (TextStyleState)styles[i];
				if (name == style.Title)
				{
					if (style.Subtitle == StringPool.Lookup(
												-187858670))
					{
						if (NumericText.IsLocalizedNumber(style.Footer))
						{
							scale = double.Parse(style.Footer);
						}
						// The divisor applies even when Footer is not numeric, so a unit with
						// factor 10 gives 0.1.
						double factor = UnitFactor(style.Caption);
						if (factor != 0d)
						{
							scale /= factor;
						}
						break;
					}
				}
			}
		}
		return scale;
	}

	/// <summary>
	/// Unknown units map to 1. One pooled unit maps to 0, which ScaleFor does not divide by.
	/// </summary>
	public double UnitFactor(string unit)
	{
		// Comparisons are ordinal and case-sensitive, and the first matching branch wins. The
		// explicit 1 branch gives the same value as the default.
		double factor = 1d;
		if (unit == StringPool.Lookup(-187858452))
		{
			factor = 0d;
		}
		else if (unit == StringPool.Lookup(-187858436))
		{
			factor = 0.1;
		}
		else if (unit == StringPool.Lookup(-187858493))
		{
			factor = 25.4;
		}
		else if (unit == StringPool.Lookup(-187825174) || unit == StringPool.Lookup(-187847069))
		{
			factor = 1d;
		}
		else if (unit == StringPool.Lookup(-187858476))
		{
			factor = 10d;
		}
		return factor;
	}
}
