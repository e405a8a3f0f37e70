/*
 * Turns text nodes of a drawing tree into drawing-group elements. Each node becomes either one
 * font-drawn text element or a run of per-character vector glyph paths taken from cached glyph
 * templates. A pen position (currentX, currentY) is shared across calls: the spacing methods set
 * it from a node's attributes, anchoring shifts it left by the measured width, and most render
 * paths advance currentX by what they emit. Callers should therefore set spacing before rendering
 * each node. Style is built by ParseStyle in two passes, parent first and node second. Templates
 * are cached per family name and are filled either from built-in sources or from CollectTemplates.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;

internal sealed class TextLayouter
	{
		/// <summary>
		/// Font size multiplier used only when rasterising a character in MeasureGlyphWidth. For
		/// example, size 10 draws the character with an 8-point font inside a 20x20 bitmap.
		/// </summary>
		private static float glyphScale = 0.8f;

		/// <summary>
		/// Text whose resolved family equals an entry here goes through RenderCharacters, one path
		/// per character, instead of becoming a font-drawn text element. The array holds a single
		/// entry.
		/// </summary>
		private string[] symbolFamilies = new string[]
		{
			StringPool.Lookup(-188054222)
		};

		private DocumentContext context;

		private float defaultFontSize = 10f;

		private string defaultFamily = StringPool.Lookup(-187699756);

		/// <summary>
		/// Horizontal offset added to each indexed item's x, growing by 0.7 of the item's size per
		/// item. It persists across calls until a caller resets it with SetRunningOffset.
		/// </summary>
		private float runningOffset;

		/// <summary>
		/// Pen x shared by every render path. Anchoring moves it left before drawing, and emitted
		/// text or glyph advances move it right.
		/// </summary>
		private float currentX;

		private float currentY;

		private ExpressionEvaluator evaluator;

		private TransformParser transformParser;

		private SvgRenderer2 renderer;

		private DrawingState drawingState;

		private FontProvider fontProvider;

		/// <summary>
		/// Maps a family name to raw font bytes. A family present here is treated as available by
		/// CreateTextElement and ResolveFontFamily.
		/// </summary>
		private readonly Hashtable embeddedFonts = new Hashtable();

		/// <summary>
		/// Maps a family name to its TemplateEntry. Hashtable.Add throws on a duplicate key, so a
		/// family can be registered only once.
		/// </summary>
		private readonly Hashtable templates = new Hashtable();

		/// <summary>
		/// Filled by callers through GetNamedSlots. Maps a slot name to a key in a template's named
		/// glyphs, which RenderIndexedItem uses to pick the path.
		/// </summary>
		private readonly Hashtable namedSlots = new Hashtable();

		internal TextLayouter(SvgRenderer2 renderer, ExpressionEvaluator evaluator, TransformParser transformParser, DocumentContext context, DrawingState drawingState, FontProvider fontProvider)
		{
			this.evaluator = evaluator;
			this.transformParser = transformParser;
			this.renderer = renderer;
			this.context = context;
			this.drawingState = drawingState;
			this.fontProvider = fontProvider;
		}

		public float GetRunningOffset()
		{
			return this.runningOffset;
		}

		public void SetRunningOffset(float value)
		{
			this.runningOffset = value;
		}

		public Hashtable GetNamedSlots()
		{
			return this.namedSlots;
		}

		/// <summary>
		/// Resolves style from the parent and then the node, and anchors the pen. It then takes the
		/// first matching path: a built-in template run, a cached template listed in the node's
		/// family attribute, per-character symbol rendering, or a single font text element.
		/// </summary>
		internal void RenderNode(ElementNode6 node, DrawingGroup group, SizeF viewport, ref RectangleF bounds, RenderOptions4 options)
		{
			TextStyle style = this.ParseStyle(node.GetParent(), null, viewport);
			style = this.ParseStyle(node, style, viewport);
			this.ApplyTextAnchor(node, style);
			// RenderGlyphPath later folds this same node attribute into each glyph's transform and
			// does not copy it as a plain attribute.
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187938586)))
			{
				if (ISymbolSource.GetSupportedFamilies().Contains(style.FontName))
				{
					// Built-in glyphs are loaded only once per family, and later nodes reuse the
					// cached entry. Keys are stringified and the first one wins. The stored value
					// is the glyph's category, which RenderTemplateRun passes on as path data.
					if (!this.templates.ContainsKey(style.FontName))
					{
						TemplateEntry entry = new TemplateEntry();
						TemplateSource source = new TemplateSource();
						Hashtable glyphs;
						if (style.FontName == StringPool.Lookup(-187699756))
						{
							glyphs = source.LoadPrimaryGlyphs();
						}
						else if (style.FontName == StringPool.Lookup(-188054260))
						{
							glyphs = source.LoadSecondaryGlyphs();
						}
						else if (style.FontName == StringPool.Lookup(-188054256))
						{
							glyphs = source.LoadTertiaryGlyphs();
						}
						else
						{
							// A supported family that none of the three loaders handles returns
							// without drawing and without moving the pen.
							return;
						}
						entry.SetFamily(style.FontName);
						entry.SetUnitsPerEm(((double)source.GetUnitsPerEm()).ToString());
						foreach (object key in glyphs.Keys)
						{
							TextGlyph glyph = (TextGlyph)glyphs[key];
							if (!entry.GetGlyphs().ContainsKey(key.ToString()))
							{
								entry.GetGlyphs().Add(key.ToString(), glyph.GetCategory());
							}
						}
						this.templates.Add(style.FontName, entry);
					}
					this.RenderTemplateRun(node, group, viewport, ref bounds, style.FontName, style, this.currentX, this.currentY, options);
					return;
				}
			}
			// With no family attribute on the node this loop does nothing. Otherwise the first
			// cached family that matches wins, in Hashtable enumeration order, which is
			// unspecified.
			foreach (object key in this.templates.Keys)
			{
				string family = key.ToString();
				if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187869725)))
				{
					string families = node.GetAttributes()[StringPool.Lookup(-187869725)].ToString();
					if (this.ContainsFamily(families, family))
					{
						this.RenderTemplateRun(node, group, viewport, ref bounds, family, style, this.currentX, this.currentY, options);
						return;
					}
				}
			}
			string text = node.GetText().Trim();
			float x = this.currentX;
			float y = this.currentY;
			// The node's own fill is applied after the parent's, so it wins. Both override
			// whatever ParseStyle produced.
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-187748302)))
			{
				style.FillColor = this.renderer.GetStyleApplier().ParseColor(node.GetParent().GetAttributes()[StringPool.Lookup(-187748302)].ToString());
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748302)))
			{
				style.FillColor = this.renderer.GetStyleApplier().ParseColor(node.GetAttributes()[StringPool.Lookup(-187748302)].ToString());
			}
			// Upper-cases the text and shrinks the size, for example 13 becomes 10. Math.Abs keeps
			// the size non-negative.
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-188054041)) && node.GetParent().GetAttributes()[StringPool.Lookup(-188054041)].ToString().Equals(StringPool.Lookup(-188054032)))
			{
				text = text.ToUpper();
				style.FontSize = Math.Abs(style.FontSize / 1.3f);
			}
			// Spreads the missing width over the gaps between characters. For example, target 100,
			// measured 80 and 5 characters give 20/4 = 5 per gap. Text is only stretched: a
			// shorter target or a single character leaves spacing unchanged.
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-187971751)))
			{
				float targetLength = this.evaluator.EvaluateLength(node.GetParent().GetAttributes()[StringPool.Lookup(-187971751)].ToString(), StringPool.Lookup(-187971751), node);
				float measuredLength = TextLayouter.MeasureTextWidth(text, style, this.fontProvider);
				if (targetLength > measuredLength && text.Length > 1)
				{
					float extra = targetLength - measuredLength;
					style.LetterSpacing = extra / (float)(text.Length - 1);
				}
			}
			// This path draws at the anchored pen position and does not advance currentX
			// afterwards.
			foreach (string family in this.symbolFamilies)
			{
				if (style.FontName == family)
				{
					this.RenderCharacters(node, group, text, x, y, style, viewport, ref bounds, options);
					return;
				}
			}
			TextElement element = this.CreateTextElement(style, text, x, y);
			// The identity matrix is set first so the bounds update below always has a transform,
			// even when the node has no transform attribute.
			element.SetTransform(new Matrix());
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
			{
				Matrix matrix = this.transformParser.BuildMatrix(node.GetAttributes()[StringPool.Lookup(-187748663)].ToString(), viewport);
				element.SetTransform(matrix);
			}
			group.Add(element);
			// The pen moves by the untransformed width, so a scaled or rotated element still
			// advances the next one by its raw width.
			this.currentX += element.GetBounds().Width;
			GeometryUtil.TransformBounds(element.GetTransform(), element.GetBounds(), ref bounds);
		}

		/// <summary>
		/// Draws text as glyph paths from the cached entry for family, which must already be in
		/// templates. It advances both a local x and the shared currentX per character, then may
		/// add one decoration line spanning the run.
		/// </summary>
		internal void RenderTemplateRun(ElementNode6 node, DrawingGroup group, SizeF viewport, ref RectangleF bounds, string family, TextStyle style, float startX, float startY, RenderOptions4 options)
		{
			float x = startX;
			float y = startY;
			TemplateEntry entry = (TemplateEntry)this.templates[family];
			string text = node.GetText().Trim();
			foreach (char c in text)
			{
				float advance;
				// A space advances half the font size, for example 6 at size 12. Other characters
				// advance by their rasterised ink width.
				if (c != ' ')
				{
					advance = this.MeasureGlyphWidth(c, style);
				}
				else
				{
					advance = style.FontSize / 2f;
				}
				// Maps glyph units to the font size: size 20 with 1000 units per em gives 0.02. An
				// empty units value leaves the scale at 1.
				float scale = 1f;
				if (!string.IsNullOrEmpty(entry.GetUnitsPerEm()))
				{
					scale = style.FontSize / Convert.ToSingle(entry.GetUnitsPerEm());
				}
				// A character missing from the entry is drawn with the glyph stored under the
				// fallback key, which CollectTemplates fills from its fallback tag. That key must
				// be present in the entry.
				if (entry.GetGlyphs().ContainsKey(c.ToString()))
				{
					this.RenderGlyphPath(node, entry.GetGlyphs()[c.ToString()].ToString(), scale, x, y, group, viewport, ref bounds, true, options);
				}
				else
				{
					this.RenderGlyphPath(node, entry.GetGlyphs()[StringPool.Lookup(-188054077)].ToString(), scale, x, y, group, viewport, ref bounds, true, options);
				}
				// y never changes, so the whole run sits on one baseline.
				x += advance;
				this.currentX += advance;
			}
			// Only one line is added even when several flags are set. Its vertical position
			// follows the priority underline, then overline, then line-through.
			if (style.Underline || style.Overline || style.LineThrough)
			{
				ElementNode6 line = new ElementNode6(StringPool.Lookup(-187826442), new Hashtable(), null);
				line.GetAttributes().Add(StringPool.Lookup(-187826404), StringPool.Lookup(-187703450));
				if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748302)))
				{
					line.GetAttributes().Add(StringPool.Lookup(-187748302), node.GetAttributes()[StringPool.Lookup(-187748302)].ToString());
				}
				else
				{
					line.GetAttributes().Add(StringPool.Lookup(-187748302), StringPool.Lookup(-187703450));
				}
				// The line starts at the run's start x, not at the advanced pen.
				line.GetAttributes().Add(StringPool.Lookup(-187886137), ((double)startX).ToString(CultureInfo.InvariantCulture));
				if (style.Underline)
				{
					// At size 20 the line sits at y+2 for underline, y-16 for overline and about
					// y-6.67 for line-through.
					line.GetAttributes().Add(StringPool.Lookup(-187830158), ((double)startY + (double)(style.FontSize / 10f)).ToString(CultureInfo.InvariantCulture));
				}
				else if (style.Overline)
				{
					line.GetAttributes().Add(StringPool.Lookup(-187830158), ((double)startY - (double)(style.FontSize * 0.8f)).ToString(CultureInfo.InvariantCulture));
				}
				else if (style.LineThrough)
				{
					line.GetAttributes().Add(StringPool.Lookup(-187830158), ((double)startY - (double)(style.FontSize / 3f)).ToString(CultureInfo.InvariantCulture));
				}
				// These numbers use the invariant culture, like RenderGlyphPath.
				line.GetAttributes().Add(StringPool.Lookup(-187870036), ((double)this.currentX - (double)startX).ToString(CultureInfo.InvariantCulture));
				// The length just set is the pen's total advance over the run. Thickness is
				// size/14, so size 14 gives 1.
				line.GetAttributes().Add(StringPool.Lookup(-187869850), (style.FontSize / 14.0).ToString(CultureInfo.InvariantCulture));
				if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
				{
					line.GetAttributes().Add(StringPool.Lookup(-187748663), node.GetAttributes()[StringPool.Lookup(-187748663)].ToString());
				}
				// The synthetic line node goes through the shape renderer with the same group and
				// bounds as the glyphs.
				this.renderer.RenderGeometryShape(line, group, viewport, ref bounds, true, options);
			}
		}

		/// <summary>
		/// Combines the italic and bold flags into one FontStyle. Embedded families build a handle
		/// directly from name, size and style; all others ask the font provider.
		/// </summary>
		private TextElement CreateTextElement(TextStyle style, string text, float x, float y)
		{
			FontStyle fontStyle = FontStyle.Regular;
			if (style.Italic)
			{
				fontStyle |= FontStyle.Italic;
			}
			if (style.Bold)
			{
				fontStyle |= FontStyle.Bold;
			}
			FontHandle font;
			if (this.embeddedFonts.ContainsKey(style.FontName))
			{
				new ByteSource2((byte[])this.embeddedFonts[style.FontName]);
				font = new FontHandle(style.FontName, style.FontSize, fontStyle);
			}
			else
			{
				font = TextLayouter.ResolveFont(style, fontStyle, this.fontProvider);
			}
			// Only the fill colour is passed on; the second colour is Color.Empty and the style's
			// stroke values are not used here.
			return new TextElement(font, style.FillColor, Color.Empty, new PointF(x, y), text);
		}

		private static FontHandle ResolveFont(TextStyle style, FontStyle fontStyle, FontProvider provider)
		{
			return provider.GetFontWithSize(style.FontName, style.FontSize, fontStyle);
		}

		/// <summary>
		/// Follows RenderNode, but with no built-in template loading, no extra fill overrides and
		/// no symbol families. Here the parent's letter-spacing value is used directly as
		/// LetterSpacing, whereas RenderNode treats it as a target width to fill.
		/// </summary>
		internal void RenderPlainNode(ElementNode6 node, DrawingGroup group, SizeF viewport, ref RectangleF bounds, RenderOptions4 options)
		{
			TextStyle style = this.ParseStyle(node.GetParent(), null, viewport);
			style = this.ParseStyle(node, style, viewport);
			string text = node.GetText().Trim();
			// Anchoring runs before the cached-template check, so a template run also starts from
			// the shifted pen.
			this.ApplyTextAnchor(node, style);
			float x = this.currentX;
			float y = this.currentY;
			foreach (object key in this.templates.Keys)
			{
				string family = key.ToString();
				if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187869725)))
				{
					string families = node.GetAttributes()[StringPool.Lookup(-187869725)].ToString();
					if (this.ContainsFamily(families, family))
					{
						this.RenderTemplateRun(node, group, viewport, ref bounds, family, style, this.currentX, this.currentY, options);
						return;
					}
				}
			}
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-188054041)) && node.GetParent().GetAttributes()[StringPool.Lookup(-188054041)].ToString().Equals(StringPool.Lookup(-188054032)))
			{
				text = text.ToUpper();
				style.FontSize = Math.Abs(style.FontSize / 1.3f);
			}
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-187971751)))
			{
				style.LetterSpacing = this.evaluator.EvaluateLength(node.GetParent().GetAttributes()[StringPool.Lookup(-187971751)].ToString(), StringPool.Lookup(-187971751), node);
			}
			TextElement element = this.CreateTextElement(style, text, x, y);
			element.SetTransform(new Matrix());
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
			{
				Matrix matrix = this.transformParser.BuildMatrix(node.GetAttributes()[StringPool.Lookup(-187748663)].ToString(), viewport);
				element.SetTransform(matrix);
			}
			group.Add(element);
			this.currentX += element.GetBounds().Width;
			GeometryUtil.TransformBounds(element.GetTransform(), element.GetBounds(), ref bounds);
		}

		/// <summary>
		/// A parent anchor matching the first value shifts the pen left by half the measured width,
		/// for example 20 for width 40. A value matching the second shifts it by the full width,
		/// and any other value leaves the pen alone. Width is measured on the trimmed text before
		/// upper-casing or letter spacing is applied.
		/// </summary>
		private void ApplyTextAnchor(ElementNode6 node, TextStyle style)
		{
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-188054049)))
			{
				if (node.GetParent().GetAttributes()[StringPool.Lookup(-188054049)].ToString() == StringPool.Lookup(-187867472))
				{
					float width = TextLayouter.MeasureTextWidth(node.GetText().Trim(), style, this.fontProvider);
					this.currentX -= width / 2f;
				}
				if (node.GetParent().GetAttributes()[StringPool.Lookup(-188054049)].ToString() == StringPool.Lookup(-187832685))
				{
					float width = TextLayouter.MeasureTextWidth(node.GetText().Trim(), style, this.fontProvider);
					this.currentX -= width;
				}
			}
		}

		private static float MeasureTextWidth(string text, TextStyle style, FontProvider provider)
		{
			// Always measures with Regular style, even for bold or italic text.
			FontHandle font = TextLayouter.ResolveFont(style, FontStyle.Regular, provider);
			if (font == null)
			{
				// When the provider returns no font, the default family is used at the same size.
				font = new FontHandle(StringPool.Lookup(-187699756), style.FontSize, FontStyle.Regular);
			}
			return FontHandle.MeasureString(text, font).Width;
		}

		/// <summary>
		/// Overwrites the caller's style family with a fixed family. It loads the catalog glyphs
		/// into the cache once, keyed by glyph name and skipping non-glyph values, then draws them
		/// as a template run.
		/// </summary>
		private void RenderSymbolRun(ElementNode6 node, DrawingGroup group, SizeF viewport, ref RectangleF bounds, TextStyle style, float startX, float startY, RenderOptions4 options)
		{
			string family = StringPool.Lookup(-188054103);
			style.FontName = family;
			if (!this.templates.ContainsKey(family))
			{
				TemplateEntry entry = new TemplateEntry();
				SymbolCatalog catalog = new SymbolCatalog();
				entry.SetFamily(family);
				entry.SetUnitsPerEm(((double)catalog.GetUnitsPerEm()).ToString());
				foreach (object key in catalog.GetGlyphMap().Keys)
				{
					object value = catalog.GetGlyphMap()[key];
					if (value != null && value is TextGlyph)
					{
						TextGlyph glyph = (TextGlyph)value;
						if (!entry.GetGlyphs().ContainsKey(glyph.GetName()))
						{
							entry.GetGlyphs().Add(glyph.GetName(), glyph.GetCategory());
						}
					}
				}
				this.templates.Add(entry.GetFamily(), entry);
			}
			this.RenderTemplateRun(node, group, viewport, ref bounds, family, style, startX, startY, options);
		}

		/// <summary>
		/// Sets the pen from absolute coordinates plus relative offsets, using the viewport-aware
		/// evaluator overload. A missing absolute value resets that axis to 0, so each node starts
		/// fresh: x=10 with dx=5 gives 15, and dx=5 alone gives 5.
		/// </summary>
		internal void ApplyMeasuredSpacing(ElementNode6 node, SizeF viewport)
		{
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187886137)))
			{
				this.currentX = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187886137)].ToString(), StringPool.Lookup(-187886137), node, viewport);
			}
			else
			{
				this.currentX = 0f;
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187918119)))
			{
				this.currentX += this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187918119)].ToString(), StringPool.Lookup(-187918119), node, viewport);
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187830158)))
			{
				this.currentY = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187830158)].ToString(), StringPool.Lookup(-187830158), node, viewport);
			}
			else
			{
				this.currentY = 0f;
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187959929)))
			{
				this.currentY += this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187959929)].ToString(), StringPool.Lookup(-187959929), node, viewport);
			}
		}

		/// <summary>
		/// Unlike ApplyMeasuredSpacing, a missing absolute value keeps the current pen, so relative
		/// offsets build on the previous text: pen 40 with dx=5 gives 45. Lengths are evaluated
		/// without the viewport.
		/// </summary>
		internal void ApplyPlainSpacing(ElementNode6 node, SizeF viewport)
		{
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187886137)))
			{
				this.currentX = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187886137)].ToString(), StringPool.Lookup(-187886137), node);
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187918119)))
			{
				this.currentX += this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187918119)].ToString(), StringPool.Lookup(-187918119), node);
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187830158)))
			{
				this.currentY = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187830158)].ToString(), StringPool.Lookup(-187830158), node);
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187959929)))
			{
				this.currentY += this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187959929)].ToString(), StringPool.Lookup(-187959929), node);
			}
		}

		private float MeasureGlyphWidth(char c, TextStyle style)
		{
			// A space returns the full font size. RenderTemplateRun never reaches this case, but
			// RenderCharacters does.
			if (c == ' ')
			{
				return style.FontSize;
			}
			// Draws the character in black at the origin of a white square twice the font size
			// wide. Columns are scanned from the right, and the index of the first column holding
			// any non-white pixel is returned. For example, at size 10 the bitmap is 20x20, and
			// ink reaching column 6 returns 6. A blank glyph returns the full width of 20.
			float width = style.FontSize * 2f;
			float height = width;
			RectangleF area = new RectangleF(0f, 0f, width, height);
			using (Bitmap bitmap = new Bitmap((int)Math.Truncate((double)width), (int)Math.Truncate((double)height), PixelFormat.Format24bppRgb))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (Font font = new Font(style.FontName, style.FontSize * TextLayouter.glyphScale))
			{
				graphics.FillRectangle(Brushes.White, area);
				graphics.DrawString(c.ToString(), font, Brushes.Black, new PointF(0f, 0f));
				graphics.DrawImageUnscaled(bitmap, 0, 0);
				for (int i = (int)Math.Truncate((double)(width - 1f)); i >= 0; i--)
				{
					for (int j = (int)Math.Truncate((double)(height - 1f)); j >= 0; j--)
					{
						Color pixel = bitmap.GetPixel(i, j);
						if (pixel.R < 255 || pixel.G < 255 || pixel.B < 255)
						{
							return (float)i;
						}
					}
				}
			}
			return width;
		}

		/// <summary>
		/// Wraps path data in a synthetic path node whose transform string is assembled in a fixed
		/// order. The order is the node's own transform, the x,y position, the node's extra
		/// attribute if present, the scale, and then the parent's baseline offset negated. The
		/// other node attributes are copied over and the node is handed to the renderer.
		/// </summary>
		private void RenderGlyphPath(ElementNode6 node, string pathData, float scale, float x, float y, DrawingGroup group, SizeF viewport, ref RectangleF bounds, bool flipY, RenderOptions4 options)
		{
			Hashtable attributes = new Hashtable();
			attributes.Add(StringPool.Lookup(-187799174), pathData);
			StringBuilder stringBuilder = new StringBuilder(256);
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
			{
				stringBuilder.Append(node.GetAttributes()[StringPool.Lookup(-187748663)].ToString());
			}
			stringBuilder.Append(StringPool.Lookup(-188054830));
			// The invariant culture keeps a point as the decimal separator on every locale.
			stringBuilder.Append(Convert.ToString(x, CultureInfo.InvariantCulture));
			stringBuilder.Append(',');
			stringBuilder.Append(Convert.ToString(y, CultureInfo.InvariantCulture));
			stringBuilder.Append(')');
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187938586)))
			{
				stringBuilder.Append(StringPool.Lookup(-188054085));
				stringBuilder.Append(node.GetAttributes()[StringPool.Lookup(-187938586)].ToString());
				stringBuilder.Append(')');
			}
			stringBuilder.Append(StringPool.Lookup(-188054136));
			stringBuilder.Append(Convert.ToString(scale, CultureInfo.InvariantCulture));
			stringBuilder.Append(',');
			// With flipY the vertical scale is written negated, for example "0.02,-0.02".
			if (flipY)
			{
				stringBuilder.Append('-');
			}
			stringBuilder.Append(Convert.ToString(scale, CultureInfo.InvariantCulture) + StringPool.Lookup(-187749573));
			if (node.GetParent().GetAttributes().ContainsKey(StringPool.Lookup(-188054114)))
			{
				float offset = this.evaluator.EvaluateLength(node.GetParent().GetAttributes()[StringPool.Lookup(-188054114)].ToString(), string.Empty, node);
				stringBuilder.Append(StringPool.Lookup(-188054085));
				stringBuilder.Append(Convert.ToString(-offset, CultureInfo.InvariantCulture));
				stringBuilder.Append(')');
			}
			attributes.Add(StringPool.Lookup(-187748663), stringBuilder.ToString());
			// Attributes are copied after the path data and transform, so the node's own values
			// for those keys are skipped, and the attribute folded into the transform is dropped.
			// Each value must be a string or the cast throws.
			foreach (object key in node.GetAttributes().Keys)
			{
				string value = (string)node.GetAttributes()[key];
				if (attributes.ContainsKey(key.ToString()))
				{
					continue;
				}
				if (key.ToString() != StringPool.Lookup(-187938586))
				{
					attributes.Add(key.ToString().Trim(), value.Trim());
				}
			}
			// The attribute table is copied, so the new node owns its own table, and it has no
			// parent.
			ElementNode6 pathNode = new ElementNode6(StringPool.Lookup(-187829817), new Hashtable(attributes), null);
			this.renderer.RenderElement(pathNode, group, viewport, ref bounds, options);
		}

		/// <summary>
		/// Draws one named glyph from the template whose name is the node's family attribute;
		/// without that attribute the key is empty and usually nothing happens. The slot attribute
		/// must be present. Position and size come from the resolved parent, defaulting to 0, 0 and
		/// 10.
		/// </summary>
		internal void RenderIndexedItem(ElementNode6 node, DrawingGroup group, SizeF viewport, ref RectangleF bounds, RenderOptions4 options)
		{
			string family = string.Empty;
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187869725)))
			{
				family = node.GetAttributes()[StringPool.Lookup(-187869725)].ToString();
			}
			if (this.templates.ContainsKey(family))
			{
				TemplateEntry entry = (TemplateEntry)this.templates[family];
				string slot = node.GetAttributes()[StringPool.Lookup(-187830173)].ToString();
				// Only the first character is removed when the slot starts with the pooled prefix.
				if (slot.StartsWith(StringPool.Lookup(-187750772)))
				{
					slot = slot.Remove(0, 1);
				}
				if (this.namedSlots.ContainsKey(slot))
				{
					float size = this.defaultFontSize;
					float x = 0f;
					float y = 0f;
					if (node.ResolveParent().GetAttributes().ContainsKey(StringPool.Lookup(-187886137)))
					{
						x = this.evaluator.EvaluateLength(node.ResolveParent().GetAttributes()[StringPool.Lookup(-187886137)].ToString(), StringPool.Lookup(-187886137), node);
					}
					if (node.ResolveParent().GetAttributes().ContainsKey(StringPool.Lookup(-187830158)))
					{
						y = this.evaluator.EvaluateLength(node.ResolveParent().GetAttributes()[StringPool.Lookup(-187830158)].ToString(), StringPool.Lookup(-187830158), node);
					}
					if (node.ResolveParent().GetAttributes().ContainsKey(StringPool.Lookup(-187869832)))
					{
						size = this.evaluator.EvaluateLength(node.ResolveParent().GetAttributes()[StringPool.Lookup(-187869832)].ToString(), StringPool.Lookup(-187869832), node);
					}
					float scale = size / Convert.ToSingle(entry.GetUnitsPerEm());
					string pathData = entry.GetNamedGlyphs()[this.namedSlots[slot].ToString()].ToString();
					this.RenderGlyphPath(node, pathData, scale, x + this.runningOffset, y, group, viewport, ref bounds, true, options);
					// Each item moves the next one right by 0.7 of its size, so size 10 gives 7.
					// currentX is left untouched.
					this.runningOffset += size * 0.7f;
				}
			}
		}

		/// <summary>
		/// Emits one child path node per character, each parented to node. Characters absent from
		/// the primary glyph map get no path data but are still rendered and advanced over. Offsets
		/// accumulate from MeasureGlyphWidth: with x=10 and a first width of 6, the second
		/// character sits at 16. currentX is not advanced.
		/// </summary>
		internal void RenderCharacters(ElementNode6 node, DrawingGroup group, string text, float x, float y, TextStyle style, SizeF viewport, ref RectangleF bounds, RenderOptions4 options)
		{
			ISymbolSource source = new TemplateSource();
			((TemplateSource)source).LoadPrimaryGlyphs();
			float offset = 0f;
			foreach (char c in text)
			{
				ElementNode6 glyphNode = new ElementNode6(StringPool.Lookup(-187829817), new Hashtable(), node);
				if (source.GetGlyphMap().ContainsKey(c.ToString()))
				{
					glyphNode.GetAttributes().Add(StringPool.Lookup(-187799174), ((TextGlyph)source.GetGlyphMap()[c.ToString()]).GetCategory());
				}
				string transform = StringPool.Lookup(-188054405) + 0.01f.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-188054450);
				transform += StringPool.Lookup(-188054446);
				transform = transform + StringPool.Lookup(-188054830) + ((double)x + (double)offset).ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187725979) + ((double)y).ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187749573);
				glyphNode.GetAttributes().Add(StringPool.Lookup(-187748663), transform);
				this.renderer.RenderElement(glyphNode, group, viewport, ref bounds, options);
				offset += this.MeasureGlyphWidth(c, style);
			}
		}

		/// <summary>
		/// Fills the given style or a new one. Inline declarations are read first, then individual
		/// attributes. For fill and size the later attribute wins over the inline value; for family
		/// the inline value wins through keepFamily.
		/// </summary>
		internal TextStyle ParseStyle(ElementNode6 node, TextStyle style, SizeF viewport)
		{
			if (style == null)
			{
				style = new TextStyle();
			}
			bool keepFamily = false;
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187747897)))
			{
				foreach (string declaration in GeometryUtil.SplitByAny(TextLayouter.StripDecorations(node.GetAttributes()[StringPool.Lookup(-187747897)].ToString()), new string[] { StringPool.Lookup(-187745842) }))
				{
					// A declaration without a colon is skipped. Name and value are trimmed
					// separately.
					int colon = declaration.IndexOf(':');
					if (colon < 0)
					{
						continue;
					}
					string name = declaration.Substring(0, colon).Trim();
					string value = declaration.Substring(colon + 1).Trim();
					if (name == StringPool.Lookup(-187748302) && value != StringPool.Lookup(-187703450))
					{
						style.FillColor = this.renderer.GetStyleApplier().ParseColor(value);
					}
					else if (name == StringPool.Lookup(-187869832))
					{
						style.FontSize = this.evaluator.EvaluateLength(value, string.Empty, node);
					}
					else if (name == StringPool.Lookup(-187869725))
					{
						style.FontName = this.ResolveFontFamily(value);
						keepFamily = true;
					}
				}
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-188054481)))
			{
				if (node.GetAttributes()[StringPool.Lookup(-188054481)].ToString().Equals(StringPool.Lookup(-187710735)))
				{
					// The variant, italic, bold and decoration flags are only ever set to true. A
					// true value from the parent pass therefore carries into the node's style.
					style.FirstVariant = true;
				}
				if (node.GetAttributes()[StringPool.Lookup(-188054481)].ToString().Equals(StringPool.Lookup(-187774060)))
				{
					style.SecondVariant = true;
				}
			}
			// keepFamily is set only by an inline family, so a node without either gets the
			// default family instead of inheriting its parent's.
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187869725)) && !keepFamily)
			{
				style.FontName = this.ResolveFontFamily(node.GetAttributes()[StringPool.Lookup(-187869725)].ToString());
			}
			else if (!keepFamily)
			{
				style.FontName = StringPool.Lookup(-188054470);
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187869832)))
			{
				style.FontSize = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187869832)].ToString(), string.Empty, node);
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187870280)))
			{
				if (node.GetAttributes()[StringPool.Lookup(-187870280)].ToString().Equals(StringPool.Lookup(-187747539)))
				{
					style.Italic = true;
				}
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187870310)))
			{
				string weight = node.GetAttributes()[StringPool.Lookup(-187870310)].ToString();
				// Any of the seven pooled weight values sets Bold; every other weight leaves the
				// flag as it was.
				if (weight.Equals(StringPool.Lookup(-187747496)) || weight.Equals(StringPool.Lookup(-187844460)) || weight.Equals(StringPool.Lookup(-187843759)) || weight.Equals(StringPool.Lookup(-187843749)) || weight.Equals(StringPool.Lookup(-187870669)) || weight.Equals(StringPool.Lookup(-187708742)) || weight.Equals(StringPool.Lookup(-187843795)))
				{
					style.Bold = true;
				}
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-188054508)))
			{
				style.WordSpacing = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-188054508)].ToString(), StringPool.Lookup(-188054508), node);
			}
			bool hasFill = false;
			bool hasStroke = false;
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187826404)) && node.GetAttributes()[StringPool.Lookup(-187826404)].ToString() != StringPool.Lookup(-187703450))
			{
				hasStroke = true;
				style.StrokeColor = this.renderer.GetStyleApplier().ParseColor(node.GetAttributes()[StringPool.Lookup(-187826404)].ToString());
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187748302)) && node.GetAttributes()[StringPool.Lookup(-187748302)].ToString() != StringPool.Lookup(-187703450))
			{
				hasFill = true;
				style.FillColor = this.renderer.GetStyleApplier().ParseColor(node.GetAttributes()[StringPool.Lookup(-187748302)].ToString());
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187826178)))
			{
				style.StrokeWidth = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-187826178)].ToString().Trim(), StringPool.Lookup(-187970998), node);
			}
			// PaintMode changes only when a fill or stroke attribute is present. With neither, the
			// mode from the parent pass or the TextStyle default remains. An inline fill
			// declaration does not count as a fill here.
			if (hasFill & hasStroke)
			{
				style.PaintMode = AnchorMode2.FillAndStroke;
			}
			else if (hasFill && !hasStroke)
			{
				style.PaintMode = AnchorMode2.Fill;
			}
			else if (!hasFill & hasStroke)
			{
				style.PaintMode = AnchorMode2.Stroke;
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-187869699)))
			{
				// The value must equal one pooled value exactly, so a value naming several
				// decorations matches none.
				if (node.GetAttributes()[StringPool.Lookup(-187869699)].ToString() == StringPool.Lookup(-187747536))
				{
					style.Underline = true;
				}
				if (node.GetAttributes()[StringPool.Lookup(-187869699)].ToString() == StringPool.Lookup(-188054301))
				{
					style.Overline = true;
				}
				if (node.GetAttributes()[StringPool.Lookup(-187869699)].ToString() == StringPool.Lookup(-187768930))
				{
					style.LineThrough = true;
				}
			}
			if (node.GetAttributes().ContainsKey(StringPool.Lookup(-188054288)))
			{
				style.BaselineShift = this.evaluator.EvaluateLength(node.GetAttributes()[StringPool.Lookup(-188054288)].ToString(), string.Empty, node);
			}
			return style;
		}

		/// <summary>
		/// Deletes every occurrence of four pooled substrings, in this order, anywhere in the
		/// value, including inside declaration values.
		/// </summary>
		internal static string StripDecorations(string value)
		{
			string text = value;
			return text.Replace(StringPool.Lookup(-187746057), string.Empty).Replace(StringPool.Lookup(-187706211), string.Empty).Replace(StringPool.Lookup(-187721542), string.Empty).Replace(StringPool.Lookup(-187870233), string.Empty);
		}

		/// <summary>
		/// Tries each item of the family list in order against the installed families. An exact
		/// trimmed, case-insensitive match returns at once. The first family that
		/// IoUtil.ContainsText reports as matching any item is remembered as a partial match. Items
		/// are compared untrimmed.
		/// </summary>
		internal string ResolveFontFamily(string families)
		{
			string fallback = this.defaultFamily;
			string partialMatch = string.Empty;
			string[] names = families.Split(new char[]
			{
				','
			});
			foreach (string name in names)
			{
				foreach (FontFamily fontFamily in FontFamily.Families)
				{
					if (IoUtil.ContainsText(fontFamily.Name, name, true))
					{
						if (partialMatch == string.Empty)
						{
							partialMatch = fontFamily.Name;
						}
						if (fontFamily.Name.Trim().ToLower() == name.ToLower())
						{
							return fontFamily.Name;
						}
					}
				}
			}
			// If nothing matched exactly, the partial match is preferred over every later check.
			if (partialMatch != string.Empty)
			{
				return partialMatch;
			}
			if (names.Length != 0)
			{
				fallback = names[0];
			}
			// GDI+ is asked for the whole list as one name. Its result is accepted only when its
			// name contains the list text, ignoring case.
			using (Font font = new Font(families, this.defaultFontSize))
			{
				if (font.Name.IndexOf(families, StringComparison.CurrentCultureIgnoreCase) > -1)
				{
					return font.Name;
				}
			}
			if (this.embeddedFonts.ContainsKey(families))
			{
				return families;
			}
			// Otherwise the first list item is returned as written, even if it is not installed.
			// For example, "Foo,Bar" with neither installed returns "Foo".
			return fallback;
		}

		/// <summary>
		/// Builds one template from a node's children. A face child sets the family and units per
		/// em. Glyph and fallback children add path data, keyed by character and also by glyph name
		/// when one is given; the first entry wins for each key. The template is registered only
		/// when it has a family, and Add throws if that family is already cached.
		/// </summary>
		internal void CollectTemplates(ElementNode6 node)
		{
			TemplateEntry entry = new TemplateEntry();
			foreach (object key in node.GetChildren().Keys)
			{
				ElementNode6 child = (ElementNode6)node.GetChildren()[key];
				if (child.GetTag() == StringPool.Lookup(-187935658))
				{
					if (child.GetAttributes().ContainsKey(StringPool.Lookup(-187869725)))
					{
						entry.SetFamily(child.GetAttributes()[StringPool.Lookup(-187869725)].ToString());
					}
					if (child.GetAttributes().ContainsKey(StringPool.Lookup(-188054323)))
					{
						entry.SetUnitsPerEm(child.GetAttributes()[StringPool.Lookup(-188054323)].ToString());
					}
				}
				if (child.GetTag() == StringPool.Lookup(-188054306) || child.GetTag() == StringPool.Lookup(-188054077))
				{
					string character = string.Empty;
					string pathData = string.Empty;
					if (child.GetAttributes().ContainsKey(StringPool.Lookup(-188054366)))
					{
						character = child.GetAttributes()[StringPool.Lookup(-188054366)].ToString();
					}
					if (child.GetAttributes().ContainsKey(StringPool.Lookup(-187799174)))
					{
						pathData = child.GetAttributes()[StringPool.Lookup(-187799174)].ToString();
					}
					if (child.GetAttributes().ContainsKey(StringPool.Lookup(-187707662)))
					{
						string glyphName = child.GetAttributes()[StringPool.Lookup(-187707662)].ToString();
						if (!string.IsNullOrEmpty(glyphName) && !entry.GetNamedGlyphs().ContainsKey(glyphName))
						{
							entry.GetNamedGlyphs().Add(glyphName, pathData);
						}
					}
					// Fallback children are stored under the fallback key, overriding any
					// character attribute they carry.
					if (child.GetTag() == StringPool.Lookup(-188054077))
					{
						character = StringPool.Lookup(-188054077);
					}
					if (!string.IsNullOrEmpty(character) && !entry.GetGlyphs().ContainsKey(character))
					{
						entry.GetGlyphs().Add(character, pathData);
					}
				}
			}
			if (!string.IsNullOrEmpty(entry.GetFamily()))
			{
				this.templates.Add(entry.GetFamily(), entry);
			}
		}

		/// <summary>
		/// Returns true when any delimited piece equals family exactly, case included. Surrounding
		/// spaces make a piece unequal.
		/// </summary>
		private bool ContainsFamily(string families, string family)
		{
			foreach (string part in GeometryUtil.SplitByDelimiter(families, StringPool.Lookup(-187725979)))
			{
				if (part == family)
				{
					return true;
				}
			}
			return false;
		}
	}
