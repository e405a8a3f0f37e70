/*
 * Turns SVG text elements into drawable content in a ShapeGroup2. Text is drawn either as
 * TextShape2 objects, using system or embedded font data, or as path elements built from vector
 * font glyph outlines. UpdateTextPosition sets the pen position and transform for a text block.
 * RenderText and RenderTextElement then lay out each run and advance textXpos by its drawn width,
 * so the next run starts where the last one ended. Styles are merged parent-first by
 * ParseTextStyle, and family names are resolved by ResolveFontFamily against installed families,
 * loaded font data and stylesheet font rules. The pen position, transform, line-break flags and
 * font dictionaries are shared mutable state, so calls on one instance must follow document order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Class to process text elements.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgTextRenderer
{
	#region Fields

	/// <summary>
	/// Font usage.
	/// </summary>
	[JsonProperty]
	private string[] svgFontDefinitions = { StringDecoder.DecodeString(312812568) };

	/// <summary>
	/// Font size in case of use fallback fonts
	/// </summary>
	[JsonProperty]
	private float defaultSvgFontSize = 10f;

	/// <summary>
	/// Font name for using in cases when required font not available
	/// </summary>
	[JsonProperty]
	private string defaultSvgFontName = StringDecoder.DecodeString(312485381);

	/// <summary>
	/// Last horizontal space.
	/// </summary>
	[JsonProperty]
	private bool lastSpace;

	/// <summary>
	/// Dictionary from font name to font data.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, byte[]> fontsData = new Dictionary<string, byte[]>();

	/// <summary>
	/// Dictionary with vector fonts.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, GlyphFontData> vectorFont = new Dictionary<string, GlyphFontData>();

	/// <summary>
	/// Alternative glyphs source dictionary.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, string> altGlyphDef = new Dictionary<string, string>();

	/// <summary>
	/// Is first text element
	/// </summary>
	[JsonProperty]
	private bool firstElemnt = true;

	/// <summary>
	/// Alt glyph position x.
	/// </summary>
	[JsonProperty]
	private float altGlyphXPos;

	/// <summary>
	/// Font style regex.
	/// </summary>
	private readonly Regex fontStyleRegex = new Regex(
		StringDecoder.DecodeString(312812582),
		RegexOptions.Multiline | RegexOptions.IgnoreCase);

	/// <summary>
	/// Resource loading callback.
	/// </summary>
	[JsonProperty]
	private LoaderBase resouceLoadingCallback;

	/// <summary>
	/// X position for text.
	/// </summary>
	[JsonProperty]
	private float textXpos;

	/// <summary>
	/// Y position for text.
	/// </summary>
	[JsonProperty]
	private float textYpos;

	/// <summary>
	/// Transform matrix.
	/// </summary>
	[JsonProperty]
	private TransformMatrix transform;

	/// <summary>
	/// Size calculator
	/// </summary>
	[JsonProperty]
	private LengthConverter sizeCalculator;

	/// <summary>
	/// Coordinates Transformator
	/// </summary>
	[JsonProperty]
	private TransformParser coordinatTransformator;

	/// <summary>
	/// Path Builder.
	/// </summary>
	[JsonProperty]
	private ShapeRenderer pathBuilder;

	/// <summary>
	/// Style sheet provider
	/// </summary>
	[JsonProperty]
	private StyleSheetHolder sheetProvider;

	/// <summary>
	/// Font cache
	/// </summary>
	[JsonProperty]
	private FontRegistry2 fontCache;
	#endregion


    #region Constructions
    /// <summary>
    /// Initializes a new instance of the <see cref="SvgTextRenderer"/> class.
    /// </summary>
    [JsonConstructor]
    private SvgTextRenderer()
	{
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="SvgTextRenderer"/> class.
	/// </summary>
	/// <param name="path">Path to builder.</param>
	/// <param name="size">Size calculator.</param>
	/// <param name="transformator">Transformator.</param>
	/// <param name="callback">Resources callback instance</param>
	/// <param name="provider">SVG stylesheet provider</param>
	/// <param name="cache">Font cache</param>
	internal SvgTextRenderer(
		ShapeRenderer path,
		LengthConverter size,
		TransformParser transformator, 
		LoaderBase callback, 
		StyleSheetHolder provider, FontRegistry2 cache)
	{
		// All six references are also JsonProperty fields, so an instance built through the
		// private JsonConstructor gets them from the serialized data instead of from these
		// parameters.
		this.sizeCalculator = size;
		this.coordinatTransformator = transformator;
		this.pathBuilder = path;
		this.resouceLoadingCallback = callback;
		this.sheetProvider = provider;
		this.fontCache = cache;
	}

	#endregion

	/// <summary>
	/// Scales the font size in two places. CalculateGlyphWidth draws with a font of FontSize * 0.8,
	/// and an overline sits FontSize * 0.8 above the baseline. With FontSize 20 the measuring font
	/// is 16 points and the overline is drawn at ypos - 16.
	/// </summary>
	private static readonly float Coef = 0.8f;

	/// <summary>
	/// Gets alt glyph position.
	/// </summary>
	/// <returns>Alt glyph postion.</returns>
	public float GetAltGlyphX()
	{
		return this.altGlyphXPos;
	}

	/// <summary>
	/// Sets alt glyph position.
	/// </summary>
	/// <param name="x">Alt glyph position x.</param>
	public void SetAltGlyphX(float x)
	{
		// RenderAltGlyph adds size * 0.7 to this offset after each glyph it draws, so setting it
		// back to 0 restarts the horizontal stepping of alt glyphs.
		this.altGlyphXPos = x;
	}

	/// <summary>
	/// Gets alt glyph definition.
	/// </summary>
	/// <returns>Get alt glyph definition.</returns>
	public Dictionary<string, string> GetAltGlyphDefinitions()
	{
		// The field itself is returned, not a copy. Entries a caller adds are the glyph references
		// that RenderAltGlyph looks up.
		return this.altGlyphDef;
	}

	/// <summary>
	/// Renders a text element.
	/// </summary>
	/// <param name="element">Text element.</param>
	/// <param name="group">Target shape group.</param>
	/// <param name="pageSize">Page size.</param>
	/// <param name="measurer">Text measurer.</param>
	internal void RenderText(
		SvgElement2 element,
		ShapeGroup2 group,
		SizeF pageSize,
		ITextMeasurer measurer)
	{
		// Any exception is reported through ExceptionReporter.ReportFailure and the element is
		// skipped. Changes already made to textXpos or the line-break flags before the failure
		// remain.
		try
		{
			var parent = element.GetParentNode();
			// ParseTextStyle fills the object it is given and returns it. The parent pass creates
			// the style, then the element pass writes over it, so the element's values win
			// wherever it sets them.
			var style = this.ParseTextStyle(parent, null, pageSize);
			style = this.ParseTextStyle(element, style, pageSize);
			// Shifts textXpos left by half or all of the measured content width, depending on the
			// parent's anchor value. This runs before startXpos is captured below, so the shift
			// moves the whole run.
			this.ApplyTextAnchor(element, style);

			// Vector rendering applies when the element has this property and the style font is
			// one of the built-in vector font names. The glyph data for a name is built once and
			// cached in vectorFont, so later runs in the same font skip the table load.
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312958955))
			    && GlyphTableBase.GetVectorFontNames().Contains(style.FontName))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312813331), LogLevel.Info);

				if (!this.vectorFont.ContainsKey(style.FontName))
				{
					var fontData = new GlyphFontData();
					var glyphTable = new GlyphTable3();
					Hashtable glyphs;
					// Three fixed font names map to three glyph tables. Any other name in the
					// vector font list is logged and the element is left undrawn.
					if (style.FontName == StringDecoder.DecodeString(312485381))
					{
						glyphs = glyphTable.GetPrimaryGlyphs();
					}
					else if (style.FontName == StringDecoder.DecodeString(312945355))
					{
						glyphs = glyphTable.GetSecondaryGlyphs();
					}
					else if (style.FontName == StringDecoder.DecodeString(312813373))
					{
						glyphs = glyphTable.GetTertiaryGlyphs();
					}
					else
					{
						TraceHub.TraceInfo(StringDecoder.DecodeString(312813262), LogLevel.Info);
						return;
					}

					fontData.SetName(style.FontName);
					fontData.SetScaleFactor(glyphTable.GetScale().ToString());
					// Only each glyph's path string is kept. When two table entries share a key,
					// the first one stays.
					foreach (DictionaryEntry entry in glyphs)
					{
						if (!fontData.GetGlyphs().ContainsKey(entry.Key.ToString()))
						{
							fontData.GetGlyphs().Add(entry.Key.ToString(), ((GlyphData)entry.Value).GetPath());
						}
					}

					this.vectorFont.Add(style.FontName, fontData);
				}

				// RenderVectorText advances textXpos itself, so nothing after this call moves the
				// pen.
				this.RenderVectorText(element, group, pageSize, style.FontName, style, this.textXpos, this.textYpos, measurer);
				return;
			}

			// Checks fonts already in vectorFont, whether loaded by LoadVectorFonts or cached
			// above. The element's family property is split on a fixed separator, and the first
			// dictionary entry whose name is among the parts wins.
			foreach (var vFont in this.vectorFont)
			{
				var fontKey = vFont.Key.ToString();
				if (element.Properties.ContainsKey(StringDecoder.DecodeString(312702286))
				    && new List<string>(element.Properties[StringDecoder.DecodeString(312702286)].ToString().Split(new string[] { StringDecoder.DecodeString(312692183) }, StringSplitOptions.RemoveEmptyEntries)).Contains(fontKey))
				{
					this.RenderVectorText(element, group, pageSize, fontKey, style, this.textXpos, this.textYpos, measurer);
					return;
				}
			}

			// GetContent is called here for the real run, so it advances the firstElemnt and
			// lastSpace state and may add break markers around the text.
			string text = this.GetContent(element);
			float startXpos = this.textXpos;
			float startYpos = this.textYpos;
			var parentProperties = parent.Properties;
			string value;
			// The parent's value is applied first and the element's second, so an element value
			// overrides the parent's.
			if (parentProperties.TryGetValue(StringDecoder.DecodeString(312696391), out value))
			{
				style.Fill = this.pathBuilder.GetPathStyleApplier().ParseColor(value.ToString());
			}

			if (element.Properties.TryGetValue(StringDecoder.DecodeString(312696391), out value))
			{
				style.Fill = this.pathBuilder.GetPathStyleApplier().ParseColor(value.ToString());
			}

			// When the parent's property has this value, the text is upper-cased and the size is
			// divided by 1.3: a size of 13 becomes 10. Math.Abs also turns a negative size into a
			// positive one.
			if (parentProperties.TryGetValue(StringDecoder.DecodeString(312702211), out value)
			    && value.ToString().Equals(StringDecoder.DecodeString(312697077)))
			{
				text = text.ToUpper();
				style.FontSize = Math.Abs(style.FontSize / 1.3f);
			}

			if (parentProperties.TryGetValue(StringDecoder.DecodeString(312813271), out value))
			{
				// The target width comes from the parent's property. It is compared with the
				// Regular-style width from GetStringDrawLength; for example, a target of 120
				// against a natural width of 100 sets Spacing to 120.
				var textSize = this.sizeCalculator.ParseLength(value.ToString(), StringDecoder.DecodeString(312813271), element);
				var sizeTxt = GetStringDrawLength(text, style, this.fontCache);
				// Spacing holds the wanted total width. CreateTextShape spreads the surplus over the
				// gaps between characters and ignores Spacing for texts shorter than two characters.
				if (textSize > sizeTxt)
				{
					style.Spacing = textSize;
				}
			}

			// By default svgFontDefinitions holds one fixed name. A style font equal to any entry
			// is drawn letter by letter from the built-in glyph outlines instead of as a
			// TextShape2, and the pen is not advanced.
			foreach (string definition in this.svgFontDefinitions)
			{
				if (style.FontName == definition)
				{
					this.RenderEachCharacter(element, group, text, startXpos, startYpos, style, pageSize, measurer);
					return;
				}
			}

			var shape = this.CreateTextShape(style, text, startXpos, startYpos);
			// Starting from the identity matrix gives the shape a defined transform even when the
			// element has none.
			shape.RenderTransform = new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f);
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312690907)))
			{
				this.coordinatTransformator.ApplyTransform(element, shape);
			}

			// A transform stored by UpdateTextPosition replaces whatever was set above; the two
			// are not combined.
			if (this.transform != null)
			{
				shape.RenderTransform = this.transform;
			}

			group.AddChild(shape);
			TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312813284), text, style.FontName), LogLevel.Info);
			// Advances the pen by the Regular-style width measured through fontCache, not by the
			// font the shape uses. A failed measurement gives 0, so the pen stays where it is.
			this.textXpos += GetStringDrawLength(text, style, this.fontCache);
		}
		catch (Exception exc)
		{
			ExceptionReporter.ReportFailure(exc);
		}
	}

    /// <summary>
    /// Processes text element with a vector font.
    /// </summary>
    /// <param name="element">Text element.</param>
    /// <param name="group">Target shape group.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="vectorFontName">Name of vector font.</param>
    /// <param name="style">Text style.</param>
    /// <param name="xpos">Text start position.</param>
    /// <param name="ypos">Text start position.</param>
    /// <param name="measurer">Text measurer.</param>
    internal void RenderVectorText(SvgElement2 element, ShapeGroup2 group, SizeF pageSize, string vectorFontName, TextStyle style, float xpos, float ypos, ITextMeasurer measurer)
    {
        // This GetContent call moves the line-break state on, the same way a RenderText call does.
        var text = this.GetContent(element);
        TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312813209), text, style.FontName), LogLevel.Info);
        float curXpos = xpos;
        float curYpos = ypos;
        float startXpos = curXpos;

        // Indexing throws when the name is missing. The calls in RenderText and RenderTextElement
        // pass only names they have checked or just added to vectorFont.
        var fontKey = this.vectorFont[vectorFontName];

        foreach (char item in text)
        {
            float identifierWidth;
            // A space advances by half the font size. Any other character is measured from a
            // rendered bitmap by CalculateGlyphWidth, which is costly because it renders a bitmap
            // for every character.
            if (item != ' ')
            {
                identifierWidth = this.CalculateGlyphWidth(item, style);
            }
            else
            {
                identifierWidth = style.FontSize / 2f;
            }

            // Glyph outlines are scaled from font units to the text size. For example, FontSize 20
            // with a scale factor of 1000 gives a ratio of 0.02. Without a scale factor the
            // outline is used at its own size.
            var ratio = 1f;
            if (string.IsNullOrEmpty(fontKey.GetScaleFactor()) == false)
            {
                ratio = style.FontSize / (float)Convert.ToDecimal(fontKey.GetScaleFactor());
            }

            // A character without a glyph uses the entry under a fixed key. LoadVectorFonts files
            // its fallback glyph element under that same key.
            if (fontKey.GetGlyphs().ContainsKey(item.ToString()))
            {
                this.ProcessGlyph(element, fontKey.GetGlyphs()[item.ToString()].ToString(), ratio, curXpos, curYpos, group, pageSize, true, measurer);
            }
            else
            {
                this.ProcessGlyph(element, fontKey.GetGlyphs()[StringDecoder.DecodeString(312508165)].ToString(), ratio, curXpos, curYpos, group, pageSize, true, measurer);
            }

            // curXpos places the next glyph in this run. textXpos is the shared pen, so the next
            // run starts after this one.
            curXpos += identifierWidth;
            this.textXpos += identifierWidth;
        }

        // Decoration is drawn as a separate synthetic line through RenderPathOutline. Only one
        // kind is drawn, in the priority underline, then overline, then line-through.
        if (style.Underline || style.Overline || style.LineThrough)
        {
            var line = new SvgElement2(StringDecoder.DecodeString(312675148), null, null);
            // The line's first property is set to a fixed value. The second copies the element's
            // value for that key when present and otherwise uses the same fixed value.
            line.Properties.Add(StringDecoder.DecodeString(312947434), StringDecoder.DecodeString(312695084));
            if (element.Properties.ContainsKey(StringDecoder.DecodeString(312696391)))
            {
                line.Properties.Add(StringDecoder.DecodeString(312696391), element.Properties[StringDecoder.DecodeString(312696391)].ToString());
            }
            else
            {
                line.Properties.Add(StringDecoder.DecodeString(312696391), StringDecoder.DecodeString(312695084));
            }

            line.Properties.Add(StringDecoder.DecodeString(312641105), startXpos.ToString());

            float x;
            // Vertical placement relative to the baseline ypos. With FontSize 30 and ypos 100:
            // underline at 103, overline at 76, line-through at 90.
            if (style.Underline)
            {
                x = ypos + (style.FontSize / 10f);
                line.Properties.Add(StringDecoder.DecodeString(312641129), x.ToString());
            }
            else if (style.Overline)
            {
                x = ypos - (style.FontSize * Coef);
                line.Properties.Add(StringDecoder.DecodeString(312641129), x.ToString());
            }
            else if (style.LineThrough)
            {
                x = ypos - (style.FontSize / 3f);
                line.Properties.Add(StringDecoder.DecodeString(312641129), x.ToString());
            }

            // Length is the distance the pen moved during this run. Both callers pass
            // this.textXpos as xpos, so this is the sum of the glyph advances; three glyphs of 12
            // give 36.
            x = this.textXpos - xpos;
            line.Properties.Add(StringDecoder.DecodeString(312703186), x.ToString());
            // Line thickness grows with the text: FontSize 28 gives 2.
            x = style.FontSize / 14f;
            line.Properties.Add(StringDecoder.DecodeString(312702268), x.ToString());

            // Copying the element's transform keeps the decoration aligned with the glyphs, which
            // receive the same transform in ProcessGlyph.
            if (element.Properties.ContainsKey(StringDecoder.DecodeString(312690907)))
            {
                line.Properties.Add(StringDecoder.DecodeString(312690907), element.Properties[StringDecoder.DecodeString(312690907)].ToString());
            }

            this.pathBuilder.RenderPathOutline(line, group, pageSize, true, measurer);
        }
    }

	private TextShape2 CreateTextShape(
		TextStyle style,
		string text,
		float startXpos,
		float startYpos)
	{
		// Maps the style flags onto FontStyle bits. Overline has no FontStyle bit, so a TextShape2
		// never shows it.
		FontStyle fontStyle = FontStyle.Regular;
		if (style.Italic)
		{
			fontStyle |= FontStyle.Italic;
		}

		if (style.Bold)
		{
			fontStyle |= FontStyle.Bold;
		}

		if (style.LineThrough)
		{
			fontStyle |= FontStyle.Strikeout;
		}

		if (style.Underline)
		{
			fontStyle |= FontStyle.Underline;
		}

		FontSpec font;
		// Font data registered by ResolveFontFamily is loaded from bytes through FontFileProcessor
		// on every call. Other names come from the shared fontCache.
		if (this.fontsData.ContainsKey(style.FontName))
		{
			StreamSource2 source = new ByteArrayStreamSource(this.fontsData[style.FontName]);
			var processor = new FontFileProcessor();
			font = new FontSpec(style.FontSize, fontStyle, processor.Load(source, style.FontName));
		}
		else
		{
			font = CreateFont(style, fontStyle, this.fontCache);
		}

		// The size given to the shape is the natural measurement, taken before any spacing
		// adjustment.
		SizeF textSize = font.MeasureString(text);
		float letterSpacing = style.LetterSpacing;
		var shape = new TextShape2(
			font,
			ColorConversion.ToArgbValue(style.Fill),
			ColorConversion.ToArgbValue(style.Stroke),
			style.StrokeWidth,
			new PointF(startXpos, startYpos),
			text,
			textSize,
			letterSpacing,
			this.ToTextAlignment(style.FillRule));

		// Spacing takes precedence over LetterSpacing, and texts shorter than two characters
		// ignore both. delta spreads the difference between natural and target width over the
		// gaps. Width 100, Spacing 120 and 5 characters give delta = (100 - 120) / 4 = -5, so each
		// glyph advance grows by 5.
		if (!style.Spacing.Equals(0f) && text.Length > 1)
		{
			float width = font.MeasureString(text).Width;
			// When the target equals the natural width, no per-glyph advances are set and the
			// shape keeps its default positioning.
			if (!style.Spacing.Equals(width))
			{
				float delta = (width - style.Spacing) / (text.Length - 1);
				var builder = new IndexList2.GlyphIndexBuilder();
				foreach (char ch in text)
				{
					float advance = font.TrueTypeFont.GetCharWidth(ch, font.SizePoints);
					// Each advance comes from the TrueType width at the font's point size, minus
					// delta. A positive delta, from a target narrower than the text, draws the
					// characters closer together.
					builder.Add(null, advance - delta, 0f, 0f);
				}

				shape.Indices = builder.Build();
			}
		}
		else if (!letterSpacing.Equals(0f) && text.Length > 1)
		{
			// The extra spacing is added to every glyph's advance, including the last one. A
			// 10-wide glyph with a letter spacing of 2 advances 12.
			var builder = new IndexList2.GlyphIndexBuilder();
			foreach (char ch in text)
			{
				float advance = font.TrueTypeFont.GetCharWidth(ch, font.SizePoints);
				builder.Add(null, advance + letterSpacing, 0f, 0f);
			}

			shape.Indices = builder.Build();
		}

		return shape;
	}

	private static FontSpec CreateFont(TextStyle style, FontStyle fontStyle, FontRegistry2 fontCache)
	{
		return fontCache.CreateFont(style.FontName, style.FontSize, fontStyle);
	}

	/// <summary>
	/// Renders a text element with its own position attributes.
	/// </summary>
	/// <param name="element">Text element.</param>
	/// <param name="group">Target shape group.</param>
	/// <param name="pageSize">Page size.</param>
	/// <param name="measurer">Text measurer.</param>
	internal void RenderTextElement(SvgElement2 element, ShapeGroup2 group, SizeF pageSize, ITextMeasurer measurer)
	{
		// Exceptions go to ExceptionReporter.ReportException and the element is skipped. Position
		// changes made before the failure remain.
		try
		{
			var style = this.ParseTextStyle(element.GetParentNode(), null, pageSize);
			style = this.ParseTextStyle(element, style, pageSize);
			// Content is read before the position is parsed, which moves the break state.
			// ApplyTextAnchor below measures without moving it again.
			string text = this.GetContent(element);

			// The absolute attribute replaces the pen position and the offset attribute adds to
			// it. When the absolute attribute is missing, the element continues from the current
			// pen: textXpos 50 with an offset of 5 gives 55.
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312641105)))
			{
				this.textXpos = this.sizeCalculator.ParseLength(element.Properties[StringDecoder.DecodeString(312641105)].ToString(), StringDecoder.DecodeString(312641105), element);
			}

			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312813127)))
			{
				this.textXpos += this.sizeCalculator.ParseLength(element.Properties[StringDecoder.DecodeString(312813127)].ToString(), StringDecoder.DecodeString(312813127), element);
			}

			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312641129)))
			{
				this.textYpos = this.sizeCalculator.ParseLength(element.Properties[StringDecoder.DecodeString(312641129)].ToString(), StringDecoder.DecodeString(312641129), element);
			}

			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312813148)))
			{
				this.textYpos += this.sizeCalculator.ParseLength(element.Properties[StringDecoder.DecodeString(312813148)].ToString(), StringDecoder.DecodeString(312813148), element);
			}

			// The anchor shift is applied after the new position, so it moves the position this
			// element set.
			this.ApplyTextAnchor(element, style);

			float startXpos = this.textXpos;
			float startYpos = this.textYpos;

			// Vector fonts already in vectorFont are matched as in RenderText. No built-in glyph
			// table is loaded on this path.
			foreach (var vFont in this.vectorFont)
			{
				var fontKey = vFont.Key.ToString();
				if (element.Properties.ContainsKey(StringDecoder.DecodeString(312702286))
				    && new List<string>(element.Properties[StringDecoder.DecodeString(312702286)].ToString().Split(new string[] { StringDecoder.DecodeString(312692183) }, StringSplitOptions.RemoveEmptyEntries)).Contains(fontKey))
				{
					this.RenderVectorText(element, group, pageSize, fontKey, style, this.textXpos, this.textYpos, measurer);
					return;
				}
			}

			if (element.GetParentNode().Properties.ContainsKey(StringDecoder.DecodeString(312702211))
			    && element.GetParentNode().Properties[StringDecoder.DecodeString(312702211)].ToString().Equals(StringDecoder.DecodeString(312697077)))
			{
				text = text.ToUpper();
				style.FontSize = Math.Abs(style.FontSize / 1.3f);
			}

			// Unlike RenderText, Spacing is set whatever its size, so text can also be compressed.
			// Natural width 100, Spacing 80 and 5 characters give delta 5, which shortens each
			// advance by 5.
			if (element.GetParentNode().Properties.ContainsKey(StringDecoder.DecodeString(312813271)))
			{
				style.Spacing = this.sizeCalculator.ParseLength(element.GetParentNode().Properties[StringDecoder.DecodeString(312813271)].ToString(), StringDecoder.DecodeString(312813271), element);
			}

			var shape = this.CreateTextShape(style, text, startXpos, startYpos);
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312690907)))
			{
				// The element's transform string is parsed into a matrix. A transform stored by
				// UpdateTextPosition still replaces it below.
				shape.RenderTransform = MatrixFactory2.FromElements(this.coordinatTransformator.ParseTransform(element.Properties[StringDecoder.DecodeString(312690907)].ToString()));
			}

			if (this.transform != null)
			{
				shape.RenderTransform = this.transform;
			}

			group.AddChild(shape);
			TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312813141), text, style.FontName), LogLevel.Info);
			// The pen advances by the Regular-style width, as in RenderText.
			this.textXpos += GetStringDrawLength(text, style, this.fontCache);
		}
		catch (Exception exc)
		{
			ExceptionReporter.ReportException(exc);
		}
	}

    /// <summary>
    /// Looks for the anchor property on the parent node. One fixed value shifts by half the content
    /// width and another by the full width; any other value, or none, leaves textXpos alone. With
    /// width 80 and textXpos 200 the result is 160 or 120. MeasureContent keeps the break flags as
    /// they were.
    /// </summary>
    private void ApplyTextAnchor(SvgElement2 element, TextStyle style)
    {
	    if (element.GetParentNode().Properties.ContainsKey(StringDecoder.DecodeString(312813065)))
	    {
		    string anchor = element.GetParentNode().Properties[StringDecoder.DecodeString(312813065)].ToString();
		    if (anchor == StringDecoder.DecodeString(312695256))
		    {
			    float width = this.MeasureContent(element, style);
			    this.textXpos -= width / 2f;
			    return;
		    }

		    if (anchor == StringDecoder.DecodeString(312697376))
		    {
			    float width = this.MeasureContent(element, style);
			    this.textXpos -= width;
		    }
	    }
    }

    /// <summary>
    /// Measures the element's content, then puts back the firstElemnt and lastSpace state that
    /// GetContent moves on.
    /// </summary>
    private float MeasureContent(SvgElement2 element, TextStyle style)
    {
	    bool wasFirst = this.firstElemnt;
	    bool hadSpace = this.lastSpace;
	    // GetStringDrawLength returns 0 on failure, so anchoring then leaves the position
	    // unchanged.
	    float width = GetStringDrawLength(this.GetContent(element), style, this.fontCache);
	    this.firstElemnt = wasFirst;
	    this.lastSpace = hadSpace;
	    return width;
    }

    /// <summary>
    /// Returns true when the node is the last child at every level up to the root. Reaching an
    /// ancestor with a fixed SVG name also ends the walk: the node must then be last among that
    /// ancestor's children. Any node that is not last returns false. GetContent adds a trailing
    /// break only when this is false.
    /// </summary>
    private bool IsParentDoNotHaveInLineProperty(SvgElement2 node)
    {
	    SvgElement2 parentNodeInfo = node.GetParentElement();

	    if (parentNodeInfo != null)
	    {
		    // GetChildren is keyed by int, so Count - 1 is looked up as a key; this is the last
		    // child when keys run from zero without gaps. The object casts make this a reference
		    // comparison.
		    bool isLastParentNode = (object)node == (object)parentNodeInfo.GetChildren()[parentNodeInfo.GetChildren().Count - 1];
		    if (parentNodeInfo.GetSvgName() == StringDecoder.DecodeString(312696058))
		    {
			    return isLastParentNode;
		    }

		    if (!isLastParentNode)
		    {
			    return false;
		    }

		    return this.IsParentDoNotHaveInLineProperty(parentNodeInfo);
	    }

	    return true;
    }

    /// <summary>
    /// Gets the content from XML element.
    /// </summary>
    /// <param name="node">Element node.</param>
    /// <returns>Xml element content.</returns>
    private string GetContent(SvgElement2 node)
    {
        // GetContent is not a pure read. It clears firstElemnt and sets lastSpace, and the next
        // call uses both to decide whether to add a leading break. Each call on any element moves
        // that state on; MeasureContent, used by ApplyTextAnchor, puts it back.
        string text = node.GetElementBody().Trim();
        var isParentDoNotHaveInNlineProperty = this.IsParentDoNotHaveInLineProperty(node);

        if (text.Length > 0)
        {
            // The trimmed text is found in the raw body to split off its leading and trailing
            // whitespace; its first occurrence is always right after the leading whitespace. A
            // leading break is added only when this is not the first run, the previous run did not
            // end with a break, and a newline occurs in the leading whitespace.
            int textPosition = node.GetElementBody().IndexOf(text);
            bool haveBreakBefore = !this.firstElemnt && !this.lastSpace && node.GetElementBody().IndexOf('\n', 0, textPosition) > -1;

            // if '\n' is found after text
            bool haveBreakAfter = !isParentDoNotHaveInNlineProperty && node.GetElementBody().IndexOf('\n', textPosition + text.Length) > -1;

            text = (haveBreakBefore ? StringDecoder.DecodeString(312691584) : string.Empty) + text
                + (haveBreakAfter ? StringDecoder.DecodeString(312691584) : string.Empty);

            // Remembering a trailing break stops the next run from adding a leading one, so two
            // runs are separated by one break marker, not two.
            this.lastSpace = haveBreakAfter;
        }
        else if (node.GetElementBody().Length > 0)
        {
            // A whitespace-only body becomes a single break marker, under the same conditions as
            // above plus the trailing-break rule, or an empty string.
            bool haveBreak = !isParentDoNotHaveInNlineProperty && !this.firstElemnt && !this.lastSpace && node.GetElementBody().IndexOf('\n') > -1;

            text = haveBreak ? StringDecoder.DecodeString(312691584) : string.Empty;
            this.lastSpace = haveBreak;
        }

        // Cleared after every call, including empty bodies, so only the first content read in a
        // block counts as first.
        this.firstElemnt = false;

        // A case property on the parent upper-cases or lower-cases the result, break markers
        // included, and any other value leaves it as is. Both conversions use the current culture.
        if (!node.GetParentNode().Properties.ContainsKey(StringDecoder.DecodeString(312703297)))
        {
            return text;
        }

        string space = node.GetParentNode().Properties[StringDecoder.DecodeString(312703297)].ToString();
        if (space == StringDecoder.DecodeString(312700598))
        {
            text = text.ToUpper();
        }
        else if (space == StringDecoder.DecodeString(312700582))
        {
            text = text.ToLower();
        }

        return text;
    }

    /// <summary>
    /// Returns the width of the draw text string.
    /// </summary>
    /// <param name="text"> Text</param>
    /// <param name="style"> Font style</param>
    /// <param name="fontCache"> Font cache instance</param>
    /// <returns>String length.</returns>
    private static float GetStringDrawLength(string text, TextStyle style, FontRegistry2 fontCache)
    {
	    try
	    {
		    // Measures with FontStyle.Regular only. Bold, italic and font data loaded by
		    // ResolveFontFamily are not considered, so widths can differ from what CreateTextShape
		    // draws.
		    var font = CreateFont(style, FontStyle.Regular, fontCache);
		    if (font == null)
		    {
			    // When the cache returns no font, the fixed fallback name that also initializes
			    // defaultSvgFontName is used.
			    font = fontCache.CreateFont(StringDecoder.DecodeString(312485381), style.FontSize, FontStyle.Regular);
		    }

		    var fontSize = font.MeasureString(text);

		    return fontSize.Width;
	    }
	    catch (Exception)
	    {
		    // Any failure counts as zero width, so callers neither shift nor advance the pen.
		    return 0f;
	    }
    }

    /// <summary>
    /// Updates the text position from a text element.
    /// </summary>
    /// <param name="entity">Text element.</param>
    /// <param name="pageSize">Page size.</param>
    internal void UpdateTextPosition(SvgElement2 entity, SizeF pageSize)
    {
	    // Resetting both flags starts a new text block: its first run adds no leading break.
	    this.lastSpace = false;
	    this.firstElemnt = true;
	    
	    // The style is parsed here only to read FontSize for the final baseline adjustment.
	    // Parsing can still resolve and load fonts through ResolveFontFamily.
	    var font = this.ParseTextStyle(entity.GetParentNode(), null, pageSize);
	    font = this.ParseTextStyle(entity, font, pageSize);

	    // Unlike RenderTextElement, a missing absolute attribute resets the coordinate to 0 and
	    // does not keep the previous pen position. This call uses the ParseLength overload that
	    // takes the page size.
	    if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312641105)))
	    {
		    this.textXpos = this.sizeCalculator.ParseLength(
			    entity.Properties[StringDecoder.DecodeString(312641105)].ToString(),
			    StringDecoder.DecodeString(312641105),
			    entity,
			    pageSize,
			    false);
	    }
	    else
	    {
		    this.textXpos = 0f;
	    }

	    if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312813127)))
	    {
		    this.textXpos += this.sizeCalculator.ParseLength(
			    entity.Properties[StringDecoder.DecodeString(312813127)].ToString(),
			    StringDecoder.DecodeString(312813127),
			    entity,
			    pageSize,
			    false);
	    }

	    if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312641129)))
	    {
		    this.textYpos =
			    this.sizeCalculator.ParseLength(
				    entity.Properties[StringDecoder.DecodeString(312641129)].ToString(),
				    StringDecoder.DecodeString(312641129),
				    entity,
				    pageSize,
				    false);
	    }
	    else
	    {
		    this.textYpos = 0f;
	    }

	    if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312813148)))
	    {
		    this.textYpos += this.sizeCalculator.ParseLength(
			    entity.Properties[StringDecoder.DecodeString(312813148)].ToString(),
			    StringDecoder.DecodeString(312813148),
			    entity,
			    pageSize,
			    false);
	    }

	    // The stored matrix replaces the transform of every TextShape2 created until the next
	    // call. An element without a transform clears it.
	    if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312690907)))
	    {
		    this.transform = MatrixFactory2.FromElements(this.coordinatTransformator.ParseTransform(entity.Properties[StringDecoder.DecodeString(312690907)].ToString()));
	    }
	    else
	    {
		    this.transform = null;
	    }

	    // When this property has the fixed value, the baseline moves down by half the font size:
	    // FontSize 24 adds 12.
	    if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312674884)) &&
	        entity.Properties[StringDecoder.DecodeString(312674884)].ToString() == StringDecoder.DecodeString(312695221))
	    {
		    this.textYpos += font.FontSize / 2f;
	    }
    }

    private float CalculateGlyphWidth(char glyph, TextStyle font)
    {
	    try
	    {
		    // A space returns the full font size. RenderVectorText handles spaces before calling
		    // here, so that path never reaches this branch.
		    if (glyph == ' ')
		    {
			    return font.FontSize;
		    }

		    // The glyph is drawn black on a white square, 2 * FontSize pixels on a side, with a
		    // font of 0.8 * FontSize in the style's family. Columns are scanned from right to
		    // left, and the index of the first column holding a non-white pixel is the width. With
		    // FontSize 20, on a 40 by 40 bitmap, a rightmost dark pixel in column 11 returns 11.
		    var surfaceX = font.FontSize * 2f;
		    var surfaceY = surfaceX;

		    var rect = new RectangleF(0f, 0f, surfaceX, surfaceY);
		    using var image = new Bitmap(
			    (int)Math.Truncate(surfaceX),
			    (int)Math.Truncate(surfaceY),
			    PixelFormat.Format24bppRgb);

		    using var g = Graphics.FromImage(image);
		    using var glyphFont = new Font(
			    font.FontName,
			    font.FontSize * Coef);
		    g.FillRectangle(Brushes.White, rect);
		    g.DrawString(
			    glyph.ToString(),
			    glyphFont,
			    Brushes.Black,
			    new PointF(0f, 0f));
		    g.DrawImageUnscaled(image, 0, 0);

		    for (var xPos = (int)Math.Truncate(surfaceX - 1f); xPos >= 0; xPos--)
		    {
			    for (var yPos = (int)Math.Truncate(surfaceY - 1f); yPos >= 0; yPos--)
			    {
				    var color = image.GetPixel(xPos, yPos);
				    if (color.R < 255
				        || color.G < 255
				        || color.B < 255)
				    {
					    return xPos;
				    }
			    }
		    }

		    // A glyph that leaves no dark pixel returns the full surface width, here 2 * FontSize.
		    return surfaceX;
	    }
	    catch (Exception)
	    {
		    // Failures return 0, for example a size that truncates to a zero-pixel bitmap, or a
		    // font System.Drawing cannot create.
		    return 0f;
	    }
    }

    /// <summary>
    /// Renders a glyph outline as a path element.
    /// </summary>
    /// <param name="entity">Xml text entity</param>
    /// <param name="vectorFontGlyphPath">Glyph path data.</param>
    /// <param name="ratio">Scale ratio.</param>
    /// <param name="p_x1">Point x.</param>
    /// <param name="p_y1">Point y.</param>
    /// <param name="group">Target shape group.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="pathPreserveAspectRatio">Preserve aspect ratio.</param>
    /// <param name="measurer">Text measurer.</param>
    private void ProcessGlyph(SvgElement2 entity, string vectorFontGlyphPath, float ratio, float p_x1, float p_y1, ShapeGroup2 group, SizeF pageSize, bool pathPreserveAspectRatio, ITextMeasurer measurer)
    {
        // Builds the properties of a synthetic path element: the glyph outline under a fixed path
        // key and one composed transform string. The string holds the element's own transform, a
        // position term with invariant-culture numbers, an optional term from the property that
        // selects vector rendering, the ratio term, and a shift term.
        var properties = new Dictionary<string, string>();
        properties.Add(StringDecoder.DecodeString(312641217), vectorFontGlyphPath);

        var transform = string.Empty;
        if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312690907)))
        {
            transform += entity.Properties[StringDecoder.DecodeString(312690907)];
        }

        transform = transform + StringDecoder.DecodeString(312813093) + Convert.ToString(p_x1, CultureInfo.InvariantCulture) + StringDecoder.DecodeString(312692183)
                    + Convert.ToString(p_y1, CultureInfo.InvariantCulture) + StringDecoder.DecodeString(312689988);

        if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312958955)))
        {
            transform = transform + StringDecoder.DecodeString(312813107) + entity.Properties[StringDecoder.DecodeString(312958955)].ToString() + StringDecoder.DecodeString(312689988);
        }

        transform = transform + StringDecoder.DecodeString(312814018) + Convert.ToString(ratio, CultureInfo.InvariantCulture) + StringDecoder.DecodeString(312692183);

        // With pathPreserveAspectRatio the same ratio is written on both sides of a fixed
        // fragment, so the glyph scales equally in x and y. Every caller shown passes true.
        if (pathPreserveAspectRatio)
        {
            transform += StringDecoder.DecodeString(312717449);
        }

        transform = transform + Convert.ToString(ratio, CultureInfo.InvariantCulture) + StringDecoder.DecodeString(312689988);

        // The parent's property is parsed as a length and written negated. A value of 3 yields a
        // term holding -3.
        if (entity.GetParentNode().Properties.ContainsKey(StringDecoder.DecodeString(312814036)))
        {
            var shift = this.sizeCalculator.ParseLength(entity.GetParentNode().Properties[StringDecoder.DecodeString(312814036)].ToString(), string.Empty, entity);
            var translate = StringDecoder.DecodeString(312813107) + (shift * -1f).ToString() + StringDecoder.DecodeString(312689988);
            transform += translate;
        }

        properties.Add(StringDecoder.DecodeString(312690907), transform);

        // The element's other properties are copied in, trimmed, so its style reaches the glyph
        // path. Keys already set here, and the property that selects vector rendering, are skipped
        // so they are not overwritten or applied twice.
        foreach (var pair in entity.Properties)
        {
            if (!properties.ContainsKey(pair.Key.ToString()) && pair.Key.ToString() != StringDecoder.DecodeString(312958955))
            {
                properties.Add(pair.Key.ToString().Trim(), pair.Value.ToString().Trim());
            }
        }

        // The synthetic element has no parent. RenderPathElement draws it into the same group as
        // the rest of the text.
        var elementInfo = new SvgElement2(StringDecoder.DecodeString(312812243), properties, null);
        this.pathBuilder.RenderPathElement(elementInfo, group, pageSize, measurer);
    }

    /// <summary>
    /// Renders an alternate glyph element.
    /// </summary>
    /// <param name="entity">Alt glyph element.</param>
    /// <param name="group">Target shape group.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="measurer">Text measurer.</param>
    internal void RenderAltGlyph(SvgElement2 entity, ShapeGroup2 group, SizeF pageSize, ITextMeasurer measurer)
    {
        // Any exception, including a missing glyph reference property or an unknown named glyph,
        // is swallowed and the glyph is left undrawn.
        try
        {
            var text = string.Empty;
            if (entity.Properties.ContainsKey(StringDecoder.DecodeString(312702286)))
            {
                text = entity.Properties[StringDecoder.DecodeString(312702286)].ToString();
            }

            // The element's family property picks a loaded vector font. An element without that
            // property looks up an empty name.
            if (this.vectorFont.ContainsKey(text))
            {
                var sf = this.vectorFont[text];

                var glyph = entity.Properties[StringDecoder.DecodeString(312968527)].ToString();
                // A fixed prefix character is stripped once from the glyph reference before it is
                // looked up in altGlyphDef.
                if (glyph.StartsWith(StringDecoder.DecodeString(312677356)))
                {
                    glyph = glyph.Remove(0, 1);
                }

                if (this.altGlyphDef.ContainsKey(glyph))
                {
                    // Position and size come from the parent element's properties. The size
                    // defaults to defaultSvgFontSize, which is 10 unless restored otherwise.
                    var size = this.defaultSvgFontSize;
                    float x = 0f;
                    float y = 0f;
                    if (entity.GetParentElement().Properties.ContainsKey(StringDecoder.DecodeString(312641105)))
                    {
                        x = this.sizeCalculator.ParseLength(
	                        entity.GetParentElement().Properties[StringDecoder.DecodeString(312641105)].ToString(),
	                        StringDecoder.DecodeString(312641105),
	                        entity);
                    }

                    if (entity.GetParentElement().Properties.ContainsKey(StringDecoder.DecodeString(312641129)))
                    {
                        y = this.sizeCalculator.ParseLength(
	                        entity.GetParentElement().Properties[StringDecoder.DecodeString(312641129)].ToString(), 
	                        StringDecoder.DecodeString(312641129), 
	                        entity);
                    }

                    if (entity.GetParentElement().Properties.ContainsKey(StringDecoder.DecodeString(312699953)))
                    {
                        size = this.sizeCalculator.ParseLength(
	                        entity.GetParentElement().Properties[StringDecoder.DecodeString(312699953)].ToString(),
	                        StringDecoder.DecodeString(312699953),
	                        entity);
                    }

                    // Size 10 with a scale factor of 1000 gives a ratio of 0.01.
                    var ratio = size / (float)Convert.ToDecimal(sf.GetScaleFactor());

                    // altGlyphDef maps the reference to a glyph name, and that name selects an
                    // outline from the font's named glyphs.
                    string gl = sf.GetNamedGlyphs()[this.altGlyphDef[glyph].ToString()].ToString();
                    this.ProcessGlyph(entity, gl, ratio, x + this.altGlyphXPos, y, group, pageSize, true, measurer);

                    // Each alt glyph steps 0.7 * size to the right of the previous one: 7 units at
                    // size 10. The offset keeps growing until SetAltGlyphX resets it.
                    this.altGlyphXPos += size * 0.7f;
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Renders each character of the text with built-in glyph outlines.
    /// </summary>
    /// <param name="entity">Text element.</param>
    /// <param name="group">Target shape group.</param>
    /// <param name="text">Text.</param>
    /// <param name="xpos">Start x position.</param>
    /// <param name="ypos">Start y position.</param>
    /// <param name="font">Text style.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="measurer">Text measurer.</param>
    internal void RenderEachCharacter(SvgElement2 entity, ShapeGroup2 group, string text, float xpos, float ypos, TextStyle font, SizeF pageSize, ITextMeasurer measurer)
    {
	    var glyphTable = new GlyphTable3();
	    glyphTable.GetPrimaryGlyphs();
	    float offset = 0f;

	    // Each character becomes its own path element, with the text element as its parent. A
	    // character missing from the glyph table gets no path data.
	    foreach (char item in text)
	    {
		    var glyphElement = new SvgElement2(StringDecoder.DecodeString(312812243), null, entity);
		    if (glyphTable.GetGlyphTable().ContainsKey(item.ToString()))
		    {
			    glyphElement.Properties.Add(StringDecoder.DecodeString(312641217), ((GlyphData)glyphTable.GetGlyphTable()[item.ToString()]).GetPath());
		    }

		    // The transform is made of fixed text with 0.01, followed by a position term at xpos +
		    // offset and ypos. Numbers here use the current culture.
		    string transform = StringDecoder.DecodeString(312814067) + 0.01f.ToString() + StringDecoder.DecodeString(312813956);
		    transform += StringDecoder.DecodeString(312813976);
		    transform = transform + StringDecoder.DecodeString(312813093) + (xpos + offset).ToString() + StringDecoder.DecodeString(312692183) + ypos.ToString() + StringDecoder.DecodeString(312689988);
		    glyphElement.Properties.Add(StringDecoder.DecodeString(312690907), transform);
		    this.pathBuilder.RenderPathElement(glyphElement, group, pageSize, measurer);
		    // The offset advances by the bitmap-measured width, and a space by the full font size.
		    // With FontSize 10 and text "a b", the glyphs start at offsets 0, w(a) and w(a) + 10.
		    // textXpos is not advanced.
		    offset += this.CalculateGlyphWidth(item, font);
	    }
    }

    /// <summary>
    /// Processes the font style.
    /// </summary>
    /// <param name="node">Element node.</param>
    /// <param name="defaultFont">Default font</param>
    /// <param name="size">Page size.</param>
    /// <returns>Font info.</returns>
    internal TextStyle ParseTextStyle(SvgElement2 node, TextStyle defaultFont, SizeF size)
    {
	    try
	    {
		    // The font name falls back to a fixed default only when no inherited style supplied a
		    // non-empty name, so a child without a family keeps its parent's.
		    bool hasDefaultFont = defaultFont != null;
		    bool hasFontName = hasDefaultFont && defaultFont.FontName != string.Empty;
		    if (defaultFont == null)
		    {
			    defaultFont = new TextStyle();
		    }

		    var fontDef = defaultFont;
		    var properties = node.Properties;
		    string attrValue;

		    // Two fixed values of this property set FirstOptionSet or SecondOptionSet. Neither
		    // flag is ever cleared here.
		    if (properties.TryGetValue(StringDecoder.DecodeString(312674622), out attrValue))
		    {
			    if (attrValue.ToString().Equals(StringDecoder.DecodeString(312694818)))
			    {
				    fontDef.FirstOptionSet = true;
			    }

			    if (attrValue.ToString().Equals(StringDecoder.DecodeString(312694840)))
			    {
				    fontDef.SecondOptionSet = true;
			    }
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312702286), out attrValue))
		    {
			    // ResolveFontFamily can add entries to fontsData while resolving, so parsing a
			    // style may load font data.
			    fontDef.FontName = this.ResolveFontFamily(attrValue.ToString());
		    }
		    else if (!hasFontName)
		    {
			    fontDef.FontName = StringDecoder.DecodeString(312648310);
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312699953), out attrValue))
		    {
			    float fontSize = this.sizeCalculator.ParseLength(attrValue.ToString(), StringDecoder.DecodeString(312699953), node);
			    // A zero size is accepted only when there is no inherited style. A child whose
			    // size parses to 0 keeps the parent's size: 16 stays 16.
			    if (fontSize != 0f || !hasDefaultFont)
			    {
				    fontDef.FontSize = fontSize;
			    }
		    }

		    // Italic, Bold and the decoration flags are only ever set to true in this method, so a
		    // child cannot turn off what its parent turned on.
		    if (properties.TryGetValue(StringDecoder.DecodeString(312702322), out attrValue) && attrValue.ToString().Equals(StringDecoder.DecodeString(312697195)))
		    {
			    fontDef.Italic = true;
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312702254), out attrValue))
		    {
			    // Seven fixed weight values count as bold. The shorthand check further down
			    // accepts six of them.
			    if (attrValue.Equals(StringDecoder.DecodeString(312697430)) || attrValue.Equals(StringDecoder.DecodeString(312697453)) || attrValue.Equals(StringDecoder.DecodeString(312813991))
			        || attrValue.Equals(StringDecoder.DecodeString(312814013)) || attrValue.Equals(StringDecoder.DecodeString(312814003)) || attrValue.Equals(StringDecoder.DecodeString(312534850))
			        || attrValue.Equals(StringDecoder.DecodeString(312813897)))
			    {
				    fontDef.Bold = true;
			    }
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312702257), out attrValue))
		    {
			    // A zero letter spacing is ignored, so the inherited value stays.
			    var letterSpacing = this.sizeCalculator.ParseLength(attrValue, string.Empty, node);
			    if (letterSpacing != 0f)
			    {
				    fontDef.LetterSpacing = letterSpacing;
			    }
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312947434), out attrValue))
		    {
			    Color ps = this.pathBuilder.GetPathStyleApplier().ParseColor(attrValue.ToString());
			    fontDef.Stroke = ps;
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312696391), out attrValue))
		    {
			    Color ls = this.pathBuilder.GetPathStyleApplier().ParseColor(attrValue.ToString());
			    fontDef.Fill = ls;
		    }

		    if (properties.TryGetValue(StringDecoder.DecodeString(312812186), out attrValue))
		    {
			    fontDef.StrokeWidth = this.sizeCalculator.ParseLength(attrValue.ToString().Trim(), StringDecoder.DecodeString(312514425), node);
		    }

		    // The paint mode follows the colour alphas. Both above zero give FillAndStroke, fill
		    // alone gives Fill, stroke alone gives Stroke, and neither leaves FillRule as it was.
		    // For example, fill alpha 255 and stroke alpha 0 give Fill.
		    bool hasFillColor = fontDef.Fill.A > 0;
		    bool hasStrokeColor = fontDef.Stroke.A > 0;

		    if (hasFillColor && hasStrokeColor)
		    {
			    fontDef.FillRule = TextStyle.PaintMode.FillAndStroke;
		    }
		    else
		    {
			    if (hasFillColor && !hasStrokeColor)
			    {
				    fontDef.FillRule = TextStyle.PaintMode.Fill;
			    }
			    else
			    {
				    if (!hasFillColor && hasStrokeColor)
				    {
					    fontDef.FillRule = TextStyle.PaintMode.Stroke;
				    }
			    }
		    }

		    // The value is compared whole against three fixed strings, so only a value exactly
		    // equal to one of them sets a flag.
		    if (node.Properties.ContainsKey(StringDecoder.DecodeString(312703387)))
		    {
			    if (node.Properties[StringDecoder.DecodeString(312703387)].ToString() == StringDecoder.DecodeString(312700137))
			    {
				    fontDef.Underline = true;
			    }

			    if (node.Properties[StringDecoder.DecodeString(312703387)].ToString() == StringDecoder.DecodeString(312700153))
			    {
				    fontDef.Overline = true;
			    }

			    if (node.Properties[StringDecoder.DecodeString(312703387)].ToString() == StringDecoder.DecodeString(312700040))
			    {
				    fontDef.LineThrough = true;
			    }
		    }

		    if (node.Properties.ContainsKey(StringDecoder.DecodeString(312703206)))
		    {
			    fontDef.DisplayAlign = this.sizeCalculator.ParseLength(node.Properties[StringDecoder.DecodeString(312703206)].ToString(), string.Empty, node);
		    }

		    Match m;
		    if (node.Properties.ContainsKey(StringDecoder.DecodeString(312675651)))
		    {
			    // The shorthand property is matched by fontStyleRegex, and the first capture of
			    // each named group is used. The size is taken even when it parses to 0. The family
			    // is only trimmed of trailing commas and semicolons, not passed through
			    // ResolveFontFamily, and it overrides any name resolved above.
			    m = this.fontStyleRegex.Match(node.Properties[StringDecoder.DecodeString(312675651)]);
			    if (m.Success)
			    {
				    CaptureCollection style = m.Groups[StringDecoder.DecodeString(312968186)].Captures;
				    if (style.Count > 0 && style[0].Value == StringDecoder.DecodeString(312697195))
				    {
					    fontDef.Italic = true;
				    }

				    CaptureCollection weight = m.Groups[StringDecoder.DecodeString(312813905)].Captures;
				    if (weight.Count > 0)
				    {
					    if (weight[0].Value.Equals(StringDecoder.DecodeString(312697430)) || weight[0].Value.Equals(StringDecoder.DecodeString(312813991)) || weight[0].Value.Equals(StringDecoder.DecodeString(312814013)) ||
						    weight[0].Value.Equals(StringDecoder.DecodeString(312814003)) || weight[0].Value.Equals(StringDecoder.DecodeString(312534850)) || weight[0].Value.Equals(StringDecoder.DecodeString(312813897)))
					    {
						    fontDef.Bold = true;
					    }
				    }

				    CaptureCollection fontsize = m.Groups[StringDecoder.DecodeString(312702578)].Captures;
				    if (fontsize.Count > 0)
				    {
					    fontDef.FontSize = this.sizeCalculator.ParseLength(fontsize[0].Value, string.Empty, node);
				    }

				    CaptureCollection fontName = m.Groups[StringDecoder.DecodeString(312813922)].Captures;
				    if (fontName.Count > 0)
				    {
					    fontDef.FontName = fontName[0].Value.TrimEnd(',', ';');
				    }
			    }
		    }

		    return fontDef;
	    }
	    catch (Exception exc)
	    {
		    // On failure a fresh TextStyle is returned, so inherited values are dropped as well.
		    ExceptionReporter.ReportFailure(exc);
		    return new TextStyle();
	    }
    }

    /// <summary>
    /// Removes quoting and separator characters from the font name.
    /// </summary>
    /// <param name="font">Font name.</param>
    /// <returns>Normalized font name.</returns>
    internal static string NormalizeFontName(string font)
    {
	    // Removes each of four fixed strings everywhere in the name, in order.
	    return font.Replace(StringDecoder.DecodeString(312691584), string.Empty)
		    .Replace(StringDecoder.DecodeString(312691213), string.Empty)
		    .Replace(StringDecoder.DecodeString(312691327), string.Empty)
		    .Replace(StringDecoder.DecodeString(312691227), string.Empty);
    }

    /// <summary>
    /// Parses the font name.
    /// </summary>
    /// <param name="fonts">Font name.</param>
    /// <returns>Corrected font name.</returns>
    internal string ResolveFontFamily(string fonts)
    {
        // Two fixed strings are removed and the result is trimmed. The rest of the method compares
        // against this cleaned string as a whole, while the installed-family scan uses its
        // comma-separated parts untrimmed.
        fonts = fonts.Replace(StringDecoder.DecodeString(312678077), string.Empty).Replace(StringDecoder.DecodeString(312688712), string.Empty).Trim();
        string fontName;
        var defaultFontName = this.defaultSvgFontName;
        string lastSimilarFont = string.Empty;

        try
        {
	        string[] definitions = fonts.Split(new[] { ',' });
	        foreach (string fontSplitted in definitions)
	        {
		        FontFamily[] fams = FontFamily.Families;

		        foreach (FontFamily fam in fams)
		        {
			        // An exact case-insensitive match returns at once. Otherwise the first prefix
			        // match across all parts is remembered and used only after every part is
			        // checked. For "Foo,Bar" with installed families "Foo Sans" and "Bar", "Bar"
			        // wins because an exact match beats an earlier prefix match.
			        if (DataHelper.StartsWith(fam.Name, fontSplitted, true))
			        {
				        if (lastSimilarFont == string.Empty)
				        {
					        lastSimilarFont = fam.Name;
				        }

				        if (fam.Name.Trim().ToLower() == fontSplitted.ToLower())
				        {
					        fontName = fam.Name;
					        return fontName;
				        }
			        }
		        }
	        }

	        if (lastSimilarFont != string.Empty)
	        {
		        fontName = lastSimilarFont;
		        return fontName;
	        }

	        // String.Split without options returns at least one element. From here on the fallback
	        // is the first listed part; only an exception before this line leaves
	        // defaultSvgFontName as the result.
	        if (definitions.Length != 0)
	        {
		        defaultFontName = definitions[0];
	        }

	        // System.Drawing substitutes another family for an unknown name. The name is accepted
	        // only when the created font's name contains the requested string, ignoring case.
	        using var font2 = new Font(fonts, this.defaultSvgFontSize);
	        if (font2.Name.IndexOf(fonts, StringComparison.CurrentCultureIgnoreCase) > -1)
	        {
		        fontName = font2.Name;
		        return fontName;
	        }

	        // Font data registered by an earlier call is reused under the cleaned string. This
	        // also means the Add below never meets a duplicate key.
	        if (this.fontsData.ContainsKey(fonts))
	        {
		        fontName = fonts;
		        return fontName;
	        }

	        if (this.sheetProvider.StyleSheet == null)
	        {
		        fontName = defaultFontName;
		        return fontName;
	        }

	        foreach (ICssRule rule in this.sheetProvider.StyleSheet.CssRules)
	        {
		        // Only rules of type 5 are used, the number the CSSOM gives to font-face rules. A
		        // rule whose title differs from the cleaned string is skipped.
		        if (rule.Type != 5)
		        {
			        continue;
		        }

		        IDocumentItem fontDef = DefinitionEntry.FromRule(rule as CssFontRule);
		        if (fontDef.GetTitle() != fonts)
		        {
			        continue;
		        }

		        foreach (FontSourceDescriptor src in fontDef.GetItems())
		        {
			        try
			        {
				        // An active source is tried as an installed font name, checked the same
				        // way as above. If the check fails, the next source is tried without
				        // loading anything.
				        if (src.IsActive())
				        {
					        var fa = new Font(src.GetTitle(), this.defaultSvgFontSize);
					        if (fa.Name.IndexOf(fonts, StringComparison.CurrentCultureIgnoreCase) > -1)
					        {
						        fontName = fa.Name;
						        return fontName;
					        }

					        continue;
				        }

				        // if we have URL resource - we have to immediately load the data and register the sources for this font
				        TextPayload resStream = this.resouceLoadingCallback.LoadResource(this, new TextEventArgs(src.GetTitle()));

				        // in case of packed resource - unpack it
				        byte[] data;
				        // A fixed description value, a fixed file extension or a fixed marker in
				        // the title marks the data for conversion through FontTableWriter3. Other
				        // data is stored as loaded.
				        if ((!string.IsNullOrEmpty(src.GetDescription()) && string.Equals(src.GetDescription(), StringDecoder.DecodeString(312475656), StringComparison.OrdinalIgnoreCase)) ||
				            (!string.IsNullOrEmpty(src.GetTitle())
				             && string.Equals(Path.GetExtension(src.GetTitle()), StringDecoder.DecodeString(312813943), StringComparison.OrdinalIgnoreCase)) ||
				            (!string.IsNullOrEmpty(src.GetTitle()) && src.GetTitle().Contains(StringDecoder.DecodeString(312813835))))
				        {
					        var writer = new FontTableWriter3();
					        var outStream = new MemoryStream();
					        writer.WriteFont(new MemoryStream(resStream.GetBytes()), outStream);
					        data = outStream.ToArray();
				        }
				        else
				        {
					        data = resStream.GetBytes();
				        }

				        // register as the data source for this font
				        this.fontsData.Add(fonts, data);
				        // The returned name is the key CreateTextShape later uses to load this
				        // font data from fontsData.
				        fontName = fonts;

				        return fontName;
			        }
			        catch (Exception)
			        {
				        // ignored
			        }
		        }
	        }

	        // No matching rule or usable source leaves the first listed part. A failure in one
	        // source only moves on to the next source.
	        fontName = defaultFontName;
        }
        catch (Exception)
        {
	        // An exception gives defaultFontName. That is the configured default if it was thrown
	        // before the fallback was set to the first part, and the first part afterwards.
	        fontName = defaultFontName;
        }

        return fontName;

    }

    /// <summary>
    /// Loads vector font glyphs from a font element.
    /// </summary>
    /// <param name="e">Font element</param>
    internal void LoadVectorFonts(SvgElement2 e)
    {
        // Fills one GlyphFontData from the children of a font element. A child with one fixed name
        // gives the font name and scale factor. Children with two other fixed names give glyph
        // outlines.
        GlyphFontData m = new GlyphFontData();

        foreach (KeyValuePair<int, SvgElement2> pair in e.GetChildren())
        {
            var item = pair.Value;

            if (item.GetSvgName() == StringDecoder.DecodeString(312507520))
            {
                if (item.Properties.ContainsKey(StringDecoder.DecodeString(312702286)))
                {
                    m.SetName(item.Properties[StringDecoder.DecodeString(312702286)].ToString());
                }

                if (item.Properties.ContainsKey(StringDecoder.DecodeString(312507536)))
                {
                    m.SetScaleFactor(item.Properties[StringDecoder.DecodeString(312507536)].ToString());
                }
            }

            if (item.GetSvgName() == StringDecoder.DecodeString(312475885) || item.GetSvgName() == StringDecoder.DecodeString(312508165))
            {
                string unicode = string.Empty;
                string name = string.Empty;
                string d = string.Empty;

                if (item.Properties.ContainsKey(StringDecoder.DecodeString(312508108)))
                {
                    unicode = item.Properties[StringDecoder.DecodeString(312508108)].ToString();
                }

                if (item.Properties.ContainsKey(StringDecoder.DecodeString(312641217)))
                {
                    d = item.Properties[StringDecoder.DecodeString(312641217)].ToString();
                }

                // Named glyphs map a glyph name to its path data, and the first definition of a
                // name wins. RenderAltGlyph resolves glyph references through this map.
                if (item.Properties.ContainsKey(StringDecoder.DecodeString(312677335)))
                {
                    name = item.Properties[StringDecoder.DecodeString(312677335)].ToString();
                    if (!string.IsNullOrEmpty(name) && !m.GetNamedGlyphs().ContainsKey(name))
                    {
                        m.GetNamedGlyphs().Add(name, d);
                    }
                }

                // The fallback glyph is stored under its own element name, the same key
                // RenderVectorText uses for characters the font lacks.
                if (item.GetSvgName() == StringDecoder.DecodeString(312508165))
                {
                    unicode = StringDecoder.DecodeString(312508165);
                }

                // Glyphs are keyed by their unicode value and the first definition wins. Glyphs
                // without a key are kept only as named glyphs.
                if (!string.IsNullOrEmpty(unicode) && !m.GetGlyphs().ContainsKey(unicode))
                {
                    m.GetGlyphs().Add(unicode, d);
                }
            }
        }

        // A font without a name is dropped. A name already in vectorFont makes Dictionary.Add
        // throw, and nothing here catches it.
        if (!string.IsNullOrEmpty(m.GetName()))
        {
            this.vectorFont.Add(m.GetName(), m);
        }
    }

    /// <summary>
    /// Maps the text paint mode onto ShapeKind3. Any value outside the three known modes gives
    /// Fill.
    /// </summary>
    internal ShapeKind3 ToTextAlignment(TextStyle.PaintMode a)
    {
        ShapeKind3 textAilgnmtnt = ShapeKind3.Fill;
        switch (a)
        {
            case TextStyle.PaintMode.FillAndStroke:
	            {
		            textAilgnmtnt = ShapeKind3.FillAndStroke;
		            break;
	            }

            case TextStyle.PaintMode.Fill:
	            {
		            textAilgnmtnt = ShapeKind3.Fill;
		            break;
	            }

            case TextStyle.PaintMode.Stroke:
	            {
		            textAilgnmtnt = ShapeKind3.Stroke;
		            break;
	            }

            default:
            {
	            break;
            }
        }

        return textAilgnmtnt;
    }
}
