/*
 * Lays out runs of text from ConfigNode trees and draws them onto a GarmenixCanvas, either as
 * GarmenixGlyphs built from a real font or as per-character path nodes handed to PathConverter4.
 * InitializeLayout must run once per text block before its chunks, because it resets the pen
 * position (currentX, currentY), the block transform and the first-chunk and line-break state that
 * GetText reads and updates. For each chunk, RenderNode or RenderPositionedNode merges styles with
 * ParseTextStyle (parent first, then node), shifts the pen for anchoring, draws, and then advances
 * currentX by the measured width. RegisterFontDefinitions fills glyphFonts with path-based fonts,
 * and ResolveFontFamily maps family names to installed fonts or loads font bytes into
 * embeddedFonts for CreateGlyphs.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Data;
using Aspose.Rendering;
using Aspose.Rendering.Garmenix;

/// <summary>
/// The instance carries layout state between calls, so one renderer must be used for one block's
/// chunks in order and must not be shared across blocks drawn at the same time.
/// </summary>
[Configuration(FormatKind.Fields)]
internal sealed class TextRunRenderer
{
	/// <summary>
	/// Used only by ResolveFontFamily, to fetch the bytes of a font face that is not installed.
	/// </summary>
	[Serialized]
	private FileLoaderBase fileLoader;
	/// <summary>
	/// Horizontal offset used only by RenderMappedGlyph, which adds it to each glyph's x and then
	/// grows it. Nothing here resets it; callers reset it through SetAdvance.
	/// </summary>
	[Serialized]
	private float glyphAdvance;
	/// <summary>
	/// Pen x position. It is set by InitializeLayout and RenderPositionedNode, moved left by
	/// ApplyTextAnchor, and advanced after each drawn run, so the next chunk starts where the
	/// previous one ended.
	/// </summary>
	[Serialized]
	private float currentX;
	[Serialized]
	private float currentY;
	/// <summary>
	/// Block-level transform from InitializeLayout, or null. It is appended to each glyph run after
	/// the run's own transform.
	/// </summary>
	[Serialized]
	private Transform2D currentTransform;
	[Serialized]
	private UnitConverter unitConverter;
	[Serialized]
	private TransformParser transformParser;
	[Serialized]
	private PathConverter4 pathConverter;
	/// <summary>
	/// The value's packets are searched by ResolveFontFamily for font-family records. A null value
	/// ends resolution at the fallback name.
	/// </summary>
	[Serialized]
	private TypedValueHolder fontSource;
	[Serialized]
	private FontFactory2 fontFactory;
	/// <summary>
	/// True when the last GetText call appended a trailing break. The next chunk then skips its own
	/// leading break, so a single newline never yields two breaks.
	/// </summary>
	[Serialized]
	private bool endsWithLineBreak;
	/// <summary>
	/// Family names listed here make RenderNode draw the text one character at a time through
	/// RenderEachCharacter instead of as a glyph run.
	/// </summary>
	[Serialized]
	private string[] characterFonts = new string[] {
		StringTable.GetString(1522561059)
	};
	/// <summary>
	/// Size used by RenderMappedGlyph when the parent gives none, and by the probe Font objects
	/// that ResolveFontFamily creates.
	/// </summary>
	[Serialized]
	private float defaultFontSize = 10f;
	/// <summary>
	/// Fallback for ResolveFontFamily and MeasureTextWidth. RenderNode also compares captions
	/// against it to choose the default glyph table.
	/// </summary>
	[Serialized]
	private string defaultFontFamily = StringTable.GetString(1522890082);
	/// <summary>
	/// Matched against the shorthand font property in ParseTextStyle. Only the first capture of
	/// each of its four named groups is read.
	/// </summary>
	private readonly System.Text.RegularExpressions.Regex fontShorthandRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522561053), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
	/// <summary>
	/// Font file bytes keyed by the exact family string passed to ResolveFontFamily. When a caption
	/// has an entry, CreateGlyphs parses these bytes instead of asking the font factory.
	/// </summary>
	[Serialized]
	private System.Collections.Generic.Dictionary<string, byte[]> embeddedFonts = new System.Collections.Generic.Dictionary<string, byte[]>();
	/// <summary>
	/// Path-based fonts keyed by font name. If a key appears in a node's comma-style family list,
	/// the node is routed to RenderCachedText instead of being drawn as a glyph run.
	/// </summary>
	[Serialized]
	private System.Collections.Generic.Dictionary<string, TextLayoutStyle> glyphFonts = new System.Collections.Generic.Dictionary<string, TextLayoutStyle>();
	/// <summary>
	/// Maps glyph references to keys of a glyph font's attribute table. Nothing in this class adds
	/// entries; callers fill it through GetGlyphMap.
	/// </summary>
	[Serialized]
	private System.Collections.Generic.Dictionary<string, string> glyphMap = new System.Collections.Generic.Dictionary<string, string>();
	/// <summary>
	/// True until the first GetText call after InitializeLayout, so the first chunk of a block
	/// never gets a leading line break.
	/// </summary>
	[Serialized]
	private bool isFirstChunk = true;
	/// <summary>
	/// Leaves every collaborator null and only runs field initializers, so rendering calls fail
	/// until the fields are filled by deserialization.
	/// </summary>
	[DefaultConstructor]
	private TextRunRenderer()
	{
	}
	/// <summary>
	/// Only stores the collaborators. Pen position, chunk state and transform stay at their
	/// defaults until InitializeLayout runs.
	/// </summary>
	internal TextRunRenderer(PathConverter4 pathConverter, UnitConverter unitConverter, TransformParser transformParser, FileLoaderBase fileLoader, TypedValueHolder fontSource, FontFactory2 fontFactory)
	{
		this.unitConverter = unitConverter;
		this.transformParser = transformParser;
		this.pathConverter = pathConverter;
		this.fileLoader = fileLoader;
		this.fontSource = fontSource;
		this.fontFactory = fontFactory;
	}
	/// <summary>
	/// MeasureCharWidth draws its probe glyph at 80% of the font size inside a square bitmap twice
	/// the font size wide, so the glyph normally fits inside the bitmap.
	/// </summary>
	private static float glyphScale = 0.8f;
	public float GetAdvance()
	{
		return glyphAdvance;
	}
	public void SetAdvance(float advance)
	{
		glyphAdvance = advance;
	}
	/// <summary>
	/// Returns the live dictionary, so entries a caller adds are the ones RenderMappedGlyph looks
	/// up.
	/// </summary>
	public Dictionary<string, string> GetGlyphMap()
	{
		return this.glyphMap;
	}
	/// <summary>
	/// Draws one text chunk at the pen. After styles and anchoring it takes the first matching
	/// route: a built-in glyph table, a registered glyph font named in the family list, a
	/// per-character font, or a normal glyph run. Any exception is logged and swallowed, and
	/// currentX is then left unadvanced for that chunk.
	/// </summary>
	internal void RenderNode(ConfigNode node, GarmenixCanvas canvas, SizeF viewport, IRenderer2 renderer)
	{
		try
		{
			RenderOptions2 options;
			string text;
			TextLayoutStyle style;
			ItemTableSource tableSource;
			GarmenixGlyphs glyphs;
			Hashtable glyphTable;
			string value;
			ConfigNode parent = node.GetParentNode();
			// The parent is parsed first and its options are passed in, so the node's own
			// properties override inherited ones.
			options = this.ParseTextStyle(parent, null, viewport);
			options = this.ParseTextStyle(node, options, viewport);
			// Anchoring changes currentX, so it must run before x is read below and before any
			// RenderCachedText call, which starts at currentX.
			this.ApplyTextAnchor(node, options);
			string fontKey;
			float x, y, targetLength, textWidth;
			// Built-in tables are used only when the node has this property and the caption is one
			// of the default names from NameFilter2.
			if (node.Properties.ContainsKey(StringTable.GetString(1522678891)) && NameFilter2.GetDefaultNames().Contains(options.Caption))
			{
				Log2.Write(StringTable.GetString(1522561832), LogLevel.Info);
				// Each built-in table is built once per caption and cached in glyphFonts. After
				// that, the family-list loop below can also route other nodes to it.
				if (!this.glyphFonts.ContainsKey(options.Caption))
				{
					style = new TextLayoutStyle();
					tableSource = new ItemTableSource();
					if (options.Caption == StringTable.GetString(1522890082))
					{
						glyphTable = tableSource.CreateDefaultTable();
					}
					else if (options.Caption == StringTable.GetString(1522692989))
					{
						glyphTable = tableSource.CreateCompactTable();
					}
					else if (options.Caption == StringTable.GetString(1522561798))
					{
						glyphTable = tableSource.CreateExtendedTable();
					}
					else
					{
						// A default name without one of the three tables is logged and drawn as
						// nothing; currentX does not move.
						Log2.Write(StringTable.GetString(1522562037), LogLevel.Info);
						return;
					}
					style.SetFontName(options.Caption);
					// The table's scale is stored as the style string, and RenderCachedText
					// divides the font size by it. For example, size 20 with scale 1000 gives a
					// path scale of 0.02.
					style.SetFontStyle(tableSource.GetScale().ToString());
					foreach (DictionaryEntry entry in glyphTable)
					{
						// Only the first entry for each key is kept, so a duplicate key in the
						// table cannot throw on Add.
						if (!style.GetStyleTable().ContainsKey(entry.Key.ToString()))
						{
							style.GetStyleTable().Add(entry.Key.ToString(), ((AttributeValue)entry.Value).GetValue());
						}
					}
					this.glyphFonts.Add(options.Caption, style);
				}
				this.RenderCachedText(node, canvas, viewport, options.Caption, options, this.currentX, this.currentY, renderer);
				return;
			}
			// The family value is split on a separator and the first glyphFonts key found in the
			// resulting list wins, in the dictionary's enumeration order.
			foreach (KeyValuePair<string, TextLayoutStyle> font in this.glyphFonts)
			{
				fontKey = font.Key.ToString();
				if (node.Properties.ContainsKey(StringTable.GetString(1522936281)) && new List<string>(node.Properties[StringTable.GetString(1522936281)].ToString().Split(new string[] {
						StringTable.GetString(1522929999)
					}, StringSplitOptions.RemoveEmptyEntries)).Contains(fontKey))
				{
					this.RenderCachedText(node, canvas, viewport, fontKey, options, this.currentX, this.currentY, renderer);
					return;
				}
			}
			text = this.GetText(node);
			x = this.currentX;
			y = this.currentY;
			Dictionary<string, string> parentProperties = parent.Properties;
			// The parent's color is applied first and the node's color second, so the node wins
			// when both are present.
			if (parentProperties.TryGetValue(StringTable.GetString(1522926272), out value))
			{
				options.ForeColor = this.pathConverter.GetPainter().ParseColor(value.ToString());
			}
			if (node.Properties.TryGetValue(StringTable.GetString(1522926272), out value))
			{
				options.ForeColor = this.pathConverter.GetPainter().ParseColor(value.ToString());
			}
			// When the parent property has this value, the text is upper-cased and the size is
			// divided by 1.3. For example, 13 becomes 10. Abs keeps the result non-negative.
			if (parentProperties.TryGetValue(StringTable.GetString(1522936204), out value) && value.ToString().Equals(StringTable.GetString(1522940946)))
			{
				text = text.ToUpper();
				options.FontSize = System.Math.Abs(options.FontSize / 1.3f);
			}
			// The target width is stored only when it exceeds the measured width. For example, a
			// target of 120 against 100 stores 120, while a target of 80 leaves Opacity as it was,
			// so this route only stretches.
			if (parentProperties.TryGetValue(StringTable.GetString(1522562028), out value))
			{
				targetLength = this.unitConverter.ParseLength(value.ToString(), StringTable.GetString(1522562028), node);
				textWidth = MeasureTextWidth(text, options, this.fontFactory);
				if (targetLength > textWidth)
				{
					// Opacity holds the wanted total length. CreateGlyphs spreads the extra space
					// over the gaps between characters.
					options.Opacity = targetLength;
				}
			}
			foreach (string characterFont in this.characterFonts)
			{
				if (options.Caption == characterFont)
				{
					this.RenderEachCharacter(node, canvas, text, x, y, options, viewport, renderer);
					return;
				}
			}
			// The identity is added first, then the node's own transform, then the block
			// transform. Changing this order changes how the transforms compose.
			glyphs = this.CreateGlyphs(options, text, x, y);
			glyphs.AddTransform(new Transform2D(1f, 0f, 0f, 1f, 0f, 0f));
			if (node.Properties.ContainsKey(StringTable.GetString(1522931532)))
			{
				this.transformParser.ApplyTransform(node, glyphs);
			}
			if (this.currentTransform != null)
			{
				glyphs.AddTransform(this.currentTransform);
			}
			canvas.Add(glyphs);
			Log2.Write(string.Format(StringTable.GetString(1522562015), text, options.Caption), LogLevel.Info);
			// The advance is the regular-style width from MeasureTextWidth. If measuring fails it
			// returns 0 and the pen does not move.
			this.currentX += MeasureTextWidth(text, options, this.fontFactory);
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.LogError(ex);
		}
	}
	/// <summary>
	/// Draws each character as a path from the glyph font's style table, then optionally adds one
	/// decoration line. Both callers pass currentX as startX, which the line width relies on. A
	/// non-numeric units string throws from Convert.ToDecimal, and the calling method catches it.
	/// </summary>
	internal void RenderCachedText(ConfigNode node, GarmenixCanvas canvas, SizeF viewport, string fontKey, RenderOptions2 options, float startX, float startY, IRenderer2 renderer)
	{
		ConfigNode line;
		float x;
		TextLayoutStyle style;
		int index;
		float value;
		string text = this.GetText(node);
		Log2.Write(string.Format(StringTable.GetString(1522561954), text, options.Caption), LogLevel.Info);
		x = startX;
		float y = startY;
		float lineStartX = x;
		style = this.glyphFonts[fontKey];
		string chars = text;
		for (index = 0; index < chars.Length; index++)
		{
			char ch = chars[index];
			float charWidth;
			// Spaces advance by half the font size. Every other character is measured by
			// rasterizing it in MeasureCharWidth.
			if (ch != ' ')
			{
				charWidth = this.MeasureCharWidth(ch, options);
			}
			else
			{
				charWidth = options.FontSize / 2f;
			}
			float scale = 1f;
			// With no units string the path scale is 1. Otherwise it is the font size divided by
			// the units. For example, size 12 with units 1000 gives 0.012.
			if (!string.IsNullOrEmpty(style.GetFontStyle()))
			{
				scale = options.FontSize / (float)System.Convert.ToDecimal(style.GetFontStyle());
			}
			// A character missing from the table is drawn with the entry stored under the fallback
			// key, which RegisterFontDefinitions stores for the fallback-named child.
			if (style.GetStyleTable().ContainsKey(ch.ToString()))
			{
				this.RenderGlyphPath(node, style.GetStyleTable()[ch.ToString()].ToString(), scale, x, y, canvas, viewport, true, renderer);
			}
			else
			{
				this.RenderGlyphPath(node, style.GetStyleTable()[StringTable.GetString(1522868834)].ToString(), scale, x, y, canvas, viewport, true, renderer);
			}
			x += charWidth;
			// currentX advances together with the local x, so after the loop currentX minus startX
			// is the width of the drawn run.
			this.currentX += charWidth;
		}
		// At most one line is drawn. ShowLabels takes precedence over ShowOverline, which takes
		// precedence over Snap. For font size 20 the y values are startY+2, startY-16 and
		// startY-6.67, and the stroke width is 20/14, about 1.43.
		if (options.ShowLabels || options.ShowOverline || options.Snap)
		{
			line = new ConfigNode(StringTable.GetString(1522948059), null, null);
			line.Properties.Add(StringTable.GetString(1522690880), StringTable.GetString(1522926715));
			// The line takes the node's color property if it has one, otherwise the same default
			// value used for its paint property.
			if (node.Properties.ContainsKey(StringTable.GetString(1522926272)))
			{
				line.Properties.Add(StringTable.GetString(1522926272), node.Properties[StringTable.GetString(1522926272)].ToString());
			}
			else
			{
				line.Properties.Add(StringTable.GetString(1522926272), StringTable.GetString(1522926715));
			}
			line.Properties.Add(StringTable.GetString(1523047070), lineStartX.ToString());
			if (options.ShowLabels)
			{
				Dictionary<string, string> underlineProperties = line.Properties;
				string underlineKey = StringTable.GetString(1523047046);
				value = startY + options.FontSize / 10f;
				underlineProperties.Add(underlineKey, value.ToString());
			}
			else if (options.ShowOverline)
			{
				Dictionary<string, string> overlineProperties = line.Properties;
				string overlineKey = StringTable.GetString(1523047046);
				value = startY - options.FontSize * 0.8f;
				overlineProperties.Add(overlineKey, value.ToString());
			}
			else if (options.Snap)
			{
				Dictionary<string, string> strikeProperties = line.Properties;
				string strikeKey = StringTable.GetString(1523047046);
				value = startY - options.FontSize / 3f;
				strikeProperties.Add(strikeKey, value.ToString());
			}
			Dictionary<string, string> widthProperties = line.Properties;
			string widthKey = StringTable.GetString(1522934845);
			value = this.currentX - startX;
			widthProperties.Add(widthKey, value.ToString());
			Dictionary<string, string> strokeProperties = line.Properties;
			string strokeKey = StringTable.GetString(1522935915);
			value = options.FontSize / 14f;
			strokeProperties.Add(strokeKey, value.ToString());
			// The node's transform is copied so the line moves with the glyphs drawn by
			// RenderGlyphPath, which prefix the same transform.
			if (node.Properties.ContainsKey(StringTable.GetString(1522931532)))
			{
				line.Properties.Add(StringTable.GetString(1522931532), node.Properties[StringTable.GetString(1522931532)].ToString());
			}
			this.pathConverter.RenderPolygon(line, canvas, viewport, true, renderer);
		}
	}
	/// <summary>
	/// Builds one glyph run. The flags map to FontStyle bits: IsFilled to italic, IsClosed to bold,
	/// Snap to strikeout and ShowLabels to underline. A nonzero Opacity, used as the target width,
	/// takes precedence over Zoom, used as word spacing. Both are applied only to text of two or
	/// more characters.
	/// </summary>
	private GarmenixGlyphs CreateGlyphs(RenderOptions2 options, string text, float x, float y)
	{
		FontStyle style = FontStyle.Regular;
		if (options.IsFilled)
		{
			style |= FontStyle.Italic;
		}
		if (options.IsClosed)
		{
			style |= FontStyle.Bold;
		}
		if (options.Snap)
		{
			style |= FontStyle.Strikeout;
		}
		if (options.ShowLabels)
		{
			style |= FontStyle.Underline;
		}
		int index;
		TextFont font;
		string chars;
		GarmenixGlyphs glyphs;
		float wordSpacing, naturalWidth;
		ChannelData.ChannelBuilder spacingBuilder, wordBuilder;
		// Embedded font bytes from ResolveFontFamily are used before the font factory, so a
		// downloaded face is not replaced by a system substitute.
		if (this.embeddedFonts.ContainsKey(options.Caption))
		{
			FontDataSource fontData = new FontDataHandle(this.embeddedFonts[options.Caption]);
			FontFileParser parser = new FontFileParser();
			font = new TextFont(options.FontSize, style, parser.Parse(fontData, options.Caption));
		}
		else
		{
			font = CreateFont(options, style, this.fontFactory);
		}
		SizeF size = font.MeasureString(text);
		wordSpacing = options.Zoom;
		glyphs = new GarmenixGlyphs(font, ColorConversions.FromColor(options.ForeColor), ColorConversions.FromColor(options.BorderColor), options.LineWidth, new PointF(x, y), text, size, wordSpacing, this.ToTextRenderingMode(options.Mode));
		float shrink;
		if (!options.Opacity.Equals(0f) && text.Length > 1)
		{
			naturalWidth = font.MeasureString(text).Width;
			if (!options.Opacity.Equals(naturalWidth))
			{
				// The width difference is split over the n-1 gaps. For example, "abcd" measuring
				// 100 with a target of 130 gives shrink (100-130)/3 = -10, so each character
				// advances 10 units more than its own width.
				shrink = (naturalWidth - options.Opacity) / (text.Length - 1);
				spacingBuilder = new ChannelData.ChannelBuilder();
				chars = text;
				for (
					index = 0;
					index < chars.Length;
					index++)
				{
					char ch = chars[index];
					float width = font.GetTypeface().GetCharWidth(ch, font.GetSize());
					spacingBuilder.Add(null, width - shrink, 0f, 0f);
				}
				glyphs.SetChannelData(spacingBuilder.Build());
			}
		}
		else if (!wordSpacing.Equals(0f) && text.Length > 1)
		{
			wordBuilder = new ChannelData.ChannelBuilder();
			chars = text;
			for (
				index = 0;
				index < chars.Length;
				index++)
			{
				char ch = chars[index];
				float width = font.GetTypeface().GetCharWidth(ch, font.GetSize());
				wordBuilder.Add(null, width + wordSpacing, 0f, 0f);
			}
			glyphs.SetChannelData(wordBuilder.Build());
		}
		return glyphs;
	}
	/// <summary>
	/// Always uses the caption and size from the options; only the style bits come from the caller.
	/// </summary>
	private static TextFont CreateFont(RenderOptions2 options, FontStyle style, FontFactory2 fontFactory)
	{
		return fontFactory.GetFont(options.Caption, options.FontSize, style);
	}
	/// <summary>
	/// Like RenderNode, but the node can set its own position. An absolute x or y replaces the pen
	/// value, and a relative offset is added to it. Missing values keep the current pen, unlike
	/// InitializeLayout, which falls back to 0. Errors are logged as warnings and swallowed.
	/// </summary>
	internal void RenderPositionedNode(ConfigNode node, GarmenixCanvas canvas, SizeF viewport, IRenderer2 renderer)
	{
		try
		{
			RenderOptions2 options = this.ParseTextStyle(node.GetParentNode(), null, viewport);
			options = this.ParseTextStyle(node, options, viewport);
			string text = this.GetText(node);
			// Position is resolved before ApplyTextAnchor, so the anchor shift is measured from
			// the node's own x.
			if (node.Properties.ContainsKey(StringTable.GetString(1523047070)))
			{
				this.currentX = this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1523047070)].ToString(), StringTable.GetString(1523047070), node);
			}
			if (node.Properties.ContainsKey(StringTable.GetString(1522561660)))
			{
				this.currentX += this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1522561660)].ToString(), StringTable.GetString(1522561660), node);
			}
			if (node.Properties.ContainsKey(StringTable.GetString(1523047046)))
			{
				this.currentY = this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1523047046)].ToString(), StringTable.GetString(1523047046), node);
			}
			if (node.Properties.ContainsKey(StringTable.GetString(1522561639)))
			{
				this.currentY += this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1522561639)].ToString(), StringTable.GetString(1522561639), node);
			}
			this.ApplyTextAnchor(node, options);
			GarmenixGlyphs glyphs;
			string fontKey;
			float x = this.currentX;
			float y = this.currentY;
			foreach (KeyValuePair<string, TextLayoutStyle> font in this.glyphFonts)
			{
				fontKey = font.Key.ToString();
				if (node.Properties.ContainsKey(StringTable.GetString(1522936281)) && new List<string>(node.Properties[StringTable.GetString(1522936281)].ToString().Split(new string[] {
						StringTable.GetString(1522929999)
					}, StringSplitOptions.RemoveEmptyEntries)).Contains(fontKey))
				{
					this.RenderCachedText(node, canvas, viewport, fontKey, options, this.currentX, this.currentY, renderer);
					return;
				}
			}
			if (node.GetParentNode().Properties.ContainsKey(StringTable.GetString(1522936204)) && node.GetParentNode().Properties[StringTable.GetString(1522936204)].ToString().Equals(StringTable.GetString(1522940946)))
			{
				text = text.ToUpper();
				options.FontSize = System.Math.Abs(options.FontSize / 1.3f);
			}
			// Unlike RenderNode, the target width is stored without comparing it to the measured
			// width, so CreateGlyphs can also squeeze the text here.
			if (node.GetParentNode().Properties.ContainsKey(StringTable.GetString(1522562028)))
			{
				options.Opacity = this.unitConverter.ParseLength(node.GetParentNode().Properties[StringTable.GetString(1522562028)].ToString(), StringTable.GetString(1522562028), node);
			}
			glyphs = this.CreateGlyphs(options, text, x, y);
			if (node.Properties.ContainsKey(StringTable.GetString(1522931532)))
			{
				// The node transform is built directly as a matrix, and no identity transform is
				// added before it as in RenderNode.
				glyphs.AddTransform(MatrixConverter.FromMatrix(this.transformParser.BuildMatrix(node.Properties[StringTable.GetString(1522931532)].ToString())));
			}
			if (this.currentTransform != null)
			{
				glyphs.AddTransform(this.currentTransform);
			}
			canvas.Add(glyphs);
			Log2.Write(string.Format(StringTable.GetString(1522561646), text, options.Caption), LogLevel.Info);
			this.currentX += MeasureTextWidth(text, options, this.fontFactory);
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.LogWarning(ex);
		}
	}
	/// <summary>
	/// Shifts currentX left according to the parent's anchor property. One value subtracts half the
	/// measured width and another subtracts the full width; any other value or a missing property
	/// leaves the pen alone. For example, a width of 80 gives shifts of 40 and 80.
	/// </summary>
	private void ApplyTextAnchor(ConfigNode node, RenderOptions2 options)
	{
		if (node.GetParentNode().Properties.ContainsKey(StringTable.GetString(1522561586)))
		{
			string anchor = node.GetParentNode().Properties[StringTable.GetString(1522561586)].ToString();
			if (anchor == StringTable.GetString(1522926903))
			{
				float width = this.MeasureAnchoredWidth(node, options);
				this.currentX -= width / 2f;
				return;
			}
			if (anchor == StringTable.GetString(1522940271))
			{
				float width = this.MeasureAnchoredWidth(node, options);
				this.currentX -= width;
			}
		}
	}
	/// <summary>
	/// Measures the node's text for anchoring. GetText moves the first-chunk and line-break state,
	/// so that state is put back afterwards and the drawn text gets the same breaks.
	/// </summary>
	private float MeasureAnchoredWidth(ConfigNode node, RenderOptions2 options)
	{
		bool wasFirstChunk = this.isFirstChunk;
		bool hadLineBreak = this.endsWithLineBreak;
		// The width is the regular-style width from MeasureTextWidth, so bold or letter spacing
		// applied later is not part of the anchor shift.
		float width = MeasureTextWidth(this.GetText(node), options, this.fontFactory);
		this.isFirstChunk = wasFirstChunk;
		this.endsWithLineBreak = hadLineBreak;
		return width;
	}
	/// <summary>
	/// True when the node is the last child at every level, up to and including the first ancestor
	/// with the block name; a node with no parent counts as last. Looking up key Count-1 relies on
	/// the children being keyed from zero in order.
	/// </summary>
	private bool IsLastInBlock(ConfigNode node)
	{
		ConfigNode parent = node.GetParent();
		if (parent != null)
		{
			bool isLast = node == parent.GetChildren()[parent.GetChildren().Count - 1];
			if (parent.GetName() == StringTable.GetString(1522925589))
			{
				return isLast;
			}
			if (!isLast)
			{
				return false;
			}
			return this.IsLastInBlock(parent);
		}
		return true;
	}
	/// <summary>
	/// Returns the node's trimmed text with at most one break string on each side. A leading break
	/// is added only when the whitespace before the text contains '\n' and the chunk is neither
	/// first nor preceded by a trailing break. A trailing break is added only when the node is not
	/// last and the whitespace after contains '\n'. The parent can then upper- or lower-case the
	/// result.
	/// </summary>
	private string GetText(ConfigNode node)
	{
		string text = node.GetPath().Trim();
		bool isLast = this.IsLastInBlock(node);
		if (text.Length > 0)
		{
			int start = node.GetPath().IndexOf(text);
			// IndexOf with count start searches only the leading whitespace. For example, "\n  Hi"
			// has start 3 and finds the newline at 0.
			bool leadingBreak = !isFirstChunk && !endsWithLineBreak && node.GetPath().IndexOf('\n',0,start) > -1;
			bool trailingBreak = !isLast && node.GetPath().IndexOf('\n',start + text.Length) > -1;
			text = (leadingBreak ? StringTable.GetString(1522931482) : string.Empty) + text + (trailingBreak ? StringTable.GetString(1522931482) : string.Empty);
			endsWithLineBreak = trailingBreak;
		}
		else if (node.GetPath().Length > 0)
		{
			bool lineBreak = !isLast && !isFirstChunk && !endsWithLineBreak && node.GetPath().IndexOf('\n') > -1;
			text = lineBreak ? StringTable.GetString(1522931482) : string.Empty;
			endsWithLineBreak = lineBreak;
		}
		// Cleared on every call, including empty chunks and the anchor measurement, which
		// MeasureAnchoredWidth then undoes.
		isFirstChunk = false;
		if (!node.GetParentNode().Properties.ContainsKey(StringTable.GetString(1522935246)))
		{
			return text;
		}
		string textTransform = node.GetParentNode().Properties[StringTable.GetString(1522935246)].ToString();
		if (textTransform == StringTable.GetString(1522938577))
		{
			text = text.ToUpper();
		}
		else if (textTransform == StringTable.GetString(1522938593))
		{
			text = text.ToLower();
		}
		return text;
	}
	/// <summary>
	/// Measures with the regular style. When the factory returns null it retries with the default
	/// family, and any exception yields 0 instead of failing the run.
	/// </summary>
	private static float MeasureTextWidth(string text, RenderOptions2 options, FontFactory2 fontFactory)
	{
		try
		{
			TextFont font = CreateFont(options, FontStyle.Regular, fontFactory);
			if (font == null)
			{
				font = fontFactory.GetFont(StringTable.GetString(1522890082), options.FontSize, FontStyle.Regular);
			}
			SizeF size = font.MeasureString(text);
			return size.Width;
		}
		catch (System.Exception)
		{
			return 0f;
		}
	}
	/// <summary>
	/// Starts a text block. It clears the chunk state and sets the pen from the node's absolute
	/// position (or 0) plus any relative offsets. It also stores the block transform, or clears it.
	/// This call must come before the block's chunks.
	/// </summary>
	internal void InitializeLayout(ConfigNode node, SizeF viewport)
	{
		endsWithLineBreak = false;
		isFirstChunk = true;
		RenderOptions2 options = this.ParseTextStyle(node.GetParentNode(), null, viewport);
		options = this.ParseTextStyle(node, options, viewport);
		if (node.Properties.ContainsKey(StringTable.GetString(1523047070)))
		{
			this.currentX = this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1523047070)].ToString(), StringTable.GetString(1523047070), node, viewport, false);
		}
		else
		{
			this.currentX = 0f;
		}
		if (node.Properties.ContainsKey(StringTable.GetString(1522561660)))
		{
			this.currentX += this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1522561660)].ToString(), StringTable.GetString(1522561660), node, viewport, false);
		}
		if (node.Properties.ContainsKey(StringTable.GetString(1523047046)))
		{
			this.currentY = this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1523047046)].ToString(), StringTable.GetString(1523047046), node, viewport, false);
		}
		else
		{
			this.currentY = 0f;
		}
		if (node.Properties.ContainsKey(StringTable.GetString(1522561639)))
		{
			this.currentY += this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1522561639)].ToString(), StringTable.GetString(1522561639), node, viewport, false);
		}
		if (node.Properties.ContainsKey(StringTable.GetString(1522931532)))
		{
			this.currentTransform = MatrixConverter.FromMatrix(this.transformParser.BuildMatrix(node.Properties[StringTable.GetString(1522931532)].ToString()));
		}
		else
		{
			this.currentTransform = null;
		}
		// When this property has this value, the pen moves down by half the font size. For
		// example, size 16 adds 8.
		if (node.Properties.ContainsKey(StringTable.GetString(1522947779)) && node.Properties[StringTable.GetString(1522947779)].ToString() == StringTable.GetString(1522927058))
		{
			this.currentY += options.FontSize / 2f;
		}
	}
	/// <summary>
	/// Estimates a glyph's width by drawing it black on a white bitmap and returning the index of
	/// the rightmost column holding any non-white pixel. For example, with size 10 the bitmap is
	/// 20×20, and ink ending at column 7 returns 7. A blank glyph returns the full bitmap width.
	/// </summary>
	private float MeasureCharWidth(char ch, RenderOptions2 options)
	{
		try
		{
			float width;
			if (ch == ' ')
			{
				// A space returns the whole font size, but RenderCachedText never asks for spaces
				// and uses half the size instead.
				return options.FontSize;
			}
			width = options.FontSize * 2f;
			float height = width;
			RectangleF bounds = new RectangleF(0f, 0f, width, height);
			// With a font size below 0.5 the bitmap size truncates to 0 and the constructor
			// throws, so the catch below returns 0.
			using (Bitmap bitmap = new Bitmap((int)System.Math.Truncate(width), (int)System.Math.Truncate(height), PixelFormat.Format24bppRgb))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (Font font = new Font(options.Caption, options.FontSize * glyphScale))
			{
				graphics.FillRectangle(Brushes.White, bounds);
				graphics.DrawString(ch.ToString(), font, Brushes.Black, new PointF(0f, 0f));
				graphics.DrawImageUnscaled(bitmap, 0, 0);
				for (int column = (int)System.Math.Truncate(width - 1f); column >= 0; column--)
				{
					for (int row = (int)System.Math.Truncate(height - 1f); row >= 0; row--)
					{
						Color pixel = bitmap.GetPixel(column, row);
						if (pixel.R < 255 || pixel.G < 255 || pixel.B < 255)
						{
							return column;
						}
					}
				}
				return width;
			}
		}
		catch (System.Exception)
		{
			return 0f;
		}
	}
	/// <summary>
	/// Wraps one path in a new element node and hands it to RenderElement. The transform string is
	/// the node's own transform, then the x and y fragment, then an optional fragment from the
	/// node's glyph property, then the scale written twice, with the flip fragment between the two
	/// values when flipY is set, and finally an optional shift from the parent.
	/// </summary>
	private void RenderGlyphPath(ConfigNode node, string pathData, float scale, float x, float y, GarmenixCanvas canvas, SizeF viewport, bool flipY, IRenderer2 renderer)
	{
		string transform;
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes.Add(StringTable.GetString(1523046958), pathData);
		transform = string.Empty;
		if (node.Properties.ContainsKey(StringTable.GetString(1522931532)))
		{
			transform += node.Properties[StringTable.GetString(1522931532)];
		}
		// Numbers are written with the invariant culture so the decimal separator is a dot
		// whatever the current culture is.
		transform = transform + StringTable.GetString(1522561566) + System.Convert.ToString(x, CultureInfo.InvariantCulture) + StringTable.GetString(1522929999) + System.Convert.ToString(y, CultureInfo.InvariantCulture) + StringTable.GetString(1522931795);
		if (node.Properties.ContainsKey(StringTable.GetString(1522678891)))
		{
			transform = transform + StringTable.GetString(1522561544) + node.Properties[StringTable.GetString(1522678891)].ToString() + StringTable.GetString(1522931795);
		}
		transform = transform + StringTable.GetString(1522561785) + System.Convert.ToString(scale, CultureInfo.InvariantCulture) + StringTable.GetString(1522929999);
		if (flipY)
		{
			transform += StringTable.GetString(1522985990);
		}
		transform = transform + System.Convert.ToString(scale, CultureInfo.InvariantCulture) + StringTable.GetString(1522931795);
		if (node.GetParentNode().Properties.ContainsKey(StringTable.GetString(1522561775)))
		{
			// The parent's shift is parsed as a length and negated before being written into the
			// transform, so a positive shift moves the glyph the opposite way along that
			// fragment's axis.
			float shift = this.unitConverter.ParseLength(node.GetParentNode().Properties[StringTable.GetString(1522561775)].ToString(), string.Empty, node);
			string shiftTransform = StringTable.GetString(1522561544) + System.Convert.ToString(shift * -1f, CultureInfo.InvariantCulture) + StringTable.GetString(1522931795);
			transform += shiftTransform;
		}
		attributes.Add(StringTable.GetString(1522931532), transform);
		ConfigNode glyphNode;
		foreach (KeyValuePair<string, string> property in node.Properties)
		{
			// The node's other properties are copied with trimmed keys and values. The keys set
			// above are kept, and the glyph property is skipped because its value was already
			// written into the transform.
			if (!attributes.ContainsKey(property.Key.ToString()) && property.Key.ToString() != StringTable.GetString(1522678891))
			{
				attributes.Add(property.Key.ToString().Trim(), property.Value.ToString().Trim());
			}
		}
		glyphNode = new ConfigNode(StringTable.GetString(1522563048), attributes, null);
		this.pathConverter.RenderElement(glyphNode, canvas, viewport, renderer);
	}
	/// <summary>
	/// Draws one glyph referenced through glyphMap from a registered glyph font. It is positioned
	/// from the parent's x, y and size, and glyphAdvance grows by 0.7 times the size afterwards, so
	/// size 10 moves the next glyph by 7. Any exception, including a missing reference property, is
	/// swallowed silently.
	/// </summary>
	internal void RenderMappedGlyph(ConfigNode node, GarmenixCanvas canvas, SizeF viewport, IRenderer2 renderer)
	{
		try
		{
			string fontName = string.Empty;
			if (node.Properties.ContainsKey(StringTable.GetString(1522936281)))
			{
				fontName = node.Properties[StringTable.GetString(1522936281)].ToString();
			}
			if (this.glyphFonts.ContainsKey(fontName))
			{
				TextLayoutStyle style = this.glyphFonts[fontName];
				string glyphRef = node.Properties[StringTable.GetString(1522718211)].ToString();
				// When the reference starts with the marker string, only its first character is
				// removed.
				if (glyphRef.StartsWith(StringTable.GetString(1522945851)))
				{
					glyphRef = glyphRef.Remove(0,1);
				}
				if (this.glyphMap.ContainsKey(glyphRef))
				{
					float fontSize = this.defaultFontSize;
					float x = 0f;
					float y = 0f;
					if (node.GetParent().Properties.ContainsKey(StringTable.GetString(1523047070)))
					{
						x = this.unitConverter.ParseLength(node.GetParent().Properties[StringTable.GetString(1523047070)].ToString(), StringTable.GetString(1523047070), node);
					}
					if (node.GetParent().Properties.ContainsKey(StringTable.GetString(1523047046)))
					{
						y = this.unitConverter.ParseLength(node.GetParent().Properties[StringTable.GetString(1523047046)].ToString(), StringTable.GetString(1523047046), node);
					}
					if (node.GetParent().Properties.ContainsKey(StringTable.GetString(1522938718)))
					{
						fontSize = this.unitConverter.ParseLength(node.GetParent().Properties[StringTable.GetString(1522938718)].ToString(), StringTable.GetString(1522938718), node);
					}
					// The glyph font's units string must be numeric; otherwise Convert.ToDecimal
					// throws and the glyph is skipped by the catch.
					float scale = fontSize / (float)System.Convert.ToDecimal(style.GetFontStyle());
					string pathData = style.GetAttributeTable()[this.glyphMap[glyphRef].ToString()].ToString();
					this.RenderGlyphPath(node, pathData, scale, x + this.glyphAdvance, y, canvas, viewport, true, renderer);
					this.glyphAdvance += fontSize * 0.7f;
				}
			}
		}
		catch (System.Exception)
		{
		}
	}
	/// <summary>
	/// Emits one path node per character, parented to the node, using path data from the default
	/// name table when the character is in it. Each node gets a fixed 0.01 factor and its own
	/// position, and the offset grows by MeasureCharWidth. Neither this method nor the RenderNode
	/// branch that calls it moves currentX.
	/// </summary>
	internal void RenderEachCharacter(ConfigNode node, GarmenixCanvas canvas, string text, float x, float y, RenderOptions2 options, SizeF viewport, IRenderer2 renderer)
	{
		string transform;
		ItemTableSource nameTable = new ItemTableSource();
		nameTable.CreateDefaultTable();
		float offset = 0f;
		string chars = text;
		for (int index = 0; index < chars.Length; index++)
		{
			char ch = chars[index];
			ConfigNode glyphNode = new ConfigNode(StringTable.GetString(1522563048), null, node);
			// A character missing from the table still produces a node, but without path data.
			if (nameTable.GetNameTable().ContainsKey(ch.ToString()))
			{
				glyphNode.Properties.Add(StringTable.GetString(1523046958), ((AttributeValue)nameTable.GetNameTable()[ch.ToString()]).GetValue());
			}
			transform = StringTable.GetString(1522561736) + 0.01f.ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522561727);
			transform += StringTable.GetString(1522561699);
			transform = transform + StringTable.GetString(1522561566) + (x + offset).ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522929999) + y.ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522931795);
			glyphNode.Properties.Add(StringTable.GetString(1522931532), transform);
			this.pathConverter.RenderElement(glyphNode, canvas, viewport, renderer);
			offset += this.MeasureCharWidth(ch, options);
		}
	}
	/// <summary>
	/// Merges one node's style properties into the options passed in, or into new options when null
	/// is passed. Later properties in this method override earlier ones; the shorthand font
	/// property is read last. On any exception the error is logged and fresh default options are
	/// returned, which also drops the inherited values.
	/// </summary>
	internal RenderOptions2 ParseTextStyle(ConfigNode node, RenderOptions2 options, SizeF viewport)
	{
		string value;
		Dictionary<string, string> properties;
		System.Text.RegularExpressions.Match match;
		System.Text.RegularExpressions.CaptureCollection weights;
		bool hasFill, hasStroke, isInherited;
		float fontSize, wordSpacing;
		System.Text.RegularExpressions.CaptureCollection styles, sizes, families;
		RenderOptions2 result;
		try
		{
			isInherited = options != null;
			bool hasFamily = isInherited && options.Caption != string.Empty;
			if (options == null)
			{
				options = new RenderOptions2();
			}
			properties = node.Properties;
			if (properties.TryGetValue(StringTable.GetString(1522947177), out value))
			{
				if (value.ToString().Equals(StringTable.GetString(1522927469)))
				{
					options.IsEnabled = true;
				}
				if (value.ToString().Equals(StringTable.GetString(1522927447)))
				{
					options.IsVisible = true;
				}
			}
			// An explicit family goes through ResolveFontFamily. Without one, a non-inherited or
			// unnamed style gets a fixed default name, while an inherited name is kept.
			if (properties.TryGetValue(StringTable.GetString(1522936281), out value))
			{
				options.Caption = this.ResolveFontFamily(value.ToString());
			}
			else if (!hasFamily)
			{
				options.Caption = StringTable.GetString(1523054961);
			}
			if (properties.TryGetValue(StringTable.GetString(1522938718), out value))
			{
				fontSize = this.unitConverter.ParseLength(value.ToString(), StringTable.GetString(1522938718), node);
				// When inheriting, a size that parses to 0 is ignored, so a child keeps the
				// parent's size. For the first (parent) level, 0 is stored as is.
				if (fontSize != 0f || !isInherited)
				{
					options.FontSize = fontSize;
				}
			}
			if (properties.TryGetValue(StringTable.GetString(1522936221), out value) && value.ToString().Equals(StringTable.GetString(1522941348)))
			{
				options.IsFilled = true;
			}
			if (properties.TryGetValue(StringTable.GetString(1522935929), out value))
			{
				// Any of these weight values sets IsClosed, which CreateGlyphs turns into bold.
				if (value.Equals(StringTable.GetString(1522941617)) || value.Equals(StringTable.GetString(1522941626)) || value.Equals(StringTable.GetString(1522561692)) || value.Equals(StringTable.GetString(1522561670)) || value.Equals(StringTable.GetString(1522561672)) || value.Equals(StringTable.GetString(1522907946)) || value.Equals(StringTable.GetString(1522560370)))
				{
					options.IsClosed = true;
				}
			}
			if (properties.TryGetValue(StringTable.GetString(1522935902), out value))
			{
				wordSpacing = this.unitConverter.ParseLength(value, string.Empty, node);
				// A zero spacing is ignored, so an inherited Zoom survives.
				if (wordSpacing != 0f)
				{
					options.Zoom = wordSpacing;
				}
			}
			if (properties.TryGetValue(StringTable.GetString(1522690880), out value))
			{
				Color strokeColor = this.pathConverter.GetPainter().ParseColor(value.ToString());
				options.BorderColor = strokeColor;
			}
			if (properties.TryGetValue(StringTable.GetString(1522926272), out value))
			{
				Color fillColor = this.pathConverter.GetPainter().ParseColor(value.ToString());
				options.ForeColor = fillColor;
			}
			if (properties.TryGetValue(StringTable.GetString(1522562977), out value))
			{
				options.LineWidth = this.unitConverter.ParseLength(value.ToString().Trim(), StringTable.GetString(1522910419), node);
			}
			// The fill mode follows the alpha of the two colors. With both transparent, Mode keeps
			// its previous or default value.
			hasFill = options.ForeColor.A > 0;
			hasStroke = options.BorderColor.A > 0;
			if (hasFill & hasStroke)
			{
				options.Mode = RenderOptions2.TextFillMode.FillAndStroke;
			}
			else if (hasFill && !hasStroke)
			{
				options.Mode = RenderOptions2.TextFillMode.Fill;
			}
			else if (!hasFill & hasStroke)
			{
				options.Mode = RenderOptions2.TextFillMode.Stroke;
			}
			// The decoration value must match one of three strings exactly; a value naming several
			// decorations sets none.
			if (node.Properties.ContainsKey(StringTable.GetString(1522935284)))
			{
				if (node.Properties[StringTable.GetString(1522935284)].ToString() == StringTable.GetString(1522937894))
				{
					options.ShowLabels = true;
				}
				if (node.Properties[StringTable.GetString(1522935284)].ToString() == StringTable.GetString(1522937878))
				{
					options.ShowOverline = true;
				}
				if (node.Properties[StringTable.GetString(1522935284)].ToString() == StringTable.GetString(1522937863))
				{
					options.Snap = true;
				}
			}
			if (node.Properties.ContainsKey(StringTable.GetString(1522934817)))
			{
				options.Tolerance = this.unitConverter.ParseLength(node.Properties[StringTable.GetString(1522934817)].ToString(), string.Empty, node);
			}
			if (node.Properties.ContainsKey(StringTable.GetString(1522946508)))
			{
				match = this.fontShorthandRegex.Match(node.Properties[StringTable.GetString(1522946508)]);
				if (match.Success)
				{
					styles = match.Groups[StringTable.GetString(1522717788)].Captures;
					if (styles.Count > 0 && styles[0].Value == StringTable.GetString(1522941348))
					{
						options.IsFilled = true;
					}
					weights = match.Groups[StringTable.GetString(1522560362)].Captures;
					if (weights.Count > 0)
					{
						if (weights[0].Value.Equals(StringTable.GetString(1522941617)) || weights[0].Value.Equals(StringTable.GetString(1522561692)) || weights[0].Value.Equals(StringTable.GetString(1522561670)) || weights[0].Value.Equals(StringTable.GetString(1522561672)) || weights[0].Value.Equals(StringTable.GetString(1522907946)) || weights[0].Value.Equals(StringTable.GetString(1522560370)))
						{
							options.IsClosed = true;
						}
					}
					sizes = match.Groups[StringTable.GetString(1522936477)].Captures;
					if (sizes.Count > 0)
					{
						options.FontSize = this.unitConverter.ParseLength(sizes[0].Value, string.Empty, node);
					}
					families = match.Groups[StringTable.GetString(1522560345)].Captures;
					if (families.Count > 0)
					{
						// The shorthand family is used as written, minus trailing commas and
						// semicolons. Unlike the family property, it is not passed through
						// ResolveFontFamily.
						options.Caption = families[0].Value.TrimEnd(new char[] {
								',',
								';'
							});
					}
				}
			}
			result = options;
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.LogError(ex);
			result = new RenderOptions2();
		}
		return result;
	}
	/// <summary>
	/// Removes every occurrence of four fixed substrings and keeps no state. A null value throws.
	/// </summary>
	internal static string StripUnits(string value)
	{
		return value.Replace(StringTable.GetString(1522931482), string.Empty).Replace(StringTable.GetString(1522931345), string.Empty).Replace(StringTable.GetString(1522931367), string.Empty).Replace(StringTable.GetString(1522931331), string.Empty);
	}
	/// <summary>
	/// Returns a usable family name. For each comma-separated name it returns the first installed
	/// family matching that name exactly (case-insensitive after trimming the family name).
	/// Otherwise it returns the first partial match, then a probe Font's name, then an
	/// embedded-font key, and then a face loaded from fontSource. It falls back to the first name,
	/// or to defaultFontFamily on failure.
	/// </summary>
	internal string ResolveFontFamily(string fontFamily)
	{
		fontFamily = fontFamily.Replace(StringTable.GetString(1522944746), string.Empty).Replace(StringTable.GetString(1522931961), string.Empty).Trim();
		string fallback = this.defaultFontFamily;
		string partialMatch = string.Empty;
		try
		{
			// Names are not trimmed after the split, so a space after a comma stays part of the
			// next name. Split always returns at least one element, so the fallback below becomes
			// the first name.
			string[] names = fontFamily.Split(new char[] {
						','
					});
			foreach (string name in names)
			{
				foreach (FontFamily family in FontFamily.Families)
				{
					if (GeneralUtils.ContainsText(family.Name, name, true))
					{
						if (partialMatch == string.Empty)
						{
							partialMatch = family.Name;
						}
						if (family.Name.Trim().ToLower() == name.ToLower())
						{
							return family.Name;
						}
					}
				}
			}
			if (partialMatch != string.Empty)
			{
				return partialMatch;
			}
			if (names.Length != 0)
			{
				fallback = names[0];
			}
			// GDI+ substitutes another family for an unknown name, so the probe is accepted only
			// when its name contains the requested string.
			Font systemFont = new Font(fontFamily, this.defaultFontSize);
			if (systemFont.Name.IndexOf(fontFamily, System.StringComparison.CurrentCultureIgnoreCase) > -1)
			{
				return systemFont.Name;
			}
			if (this.embeddedFonts.ContainsKey(fontFamily))
			{
				return fontFamily;
			}
			if (this.fontSource.GetValue() == null)
			{
				return fallback;
			}
			// Only records of kind 5 whose descriptor name equals the whole family string are
			// used. Each face is tried in order until one succeeds.
			foreach (IPacket packet in this.fontSource.GetValue().GetPackets())
			{
				if (packet.GetKind() == 5)
				{
					IFontDescriptor descriptor = FontFaceDescriptor.FromRecord(packet as FontFamilyRecord);
					if (descriptor.GetName() == fontFamily)
					{
						foreach (FontFaceEntry face in descriptor.GetFeatures())
						{
							try
							{
								Font installedFont;
								if (face.IsInstalled())
								{
									installedFont = new Font(face.GetSource(), this.defaultFontSize);
									if (installedFont.Name.IndexOf(fontFamily, System.StringComparison.CurrentCultureIgnoreCase) > -1)
									{
										return installedFont.Name;
									}
									// An installed face whose probe name does not match is skipped
									// instead of being downloaded.
									continue;
								}
								EncodedBytes fontData = this.fileLoader.Load(this, new StringEventArgs(face.GetSource()));
								byte[] bytes;
								// The bytes are converted through FontSubsetter when the face's
								// format, file extension or source marks a format that needs
								// conversion; otherwise the loaded bytes are stored as they are.
								if (!string.IsNullOrEmpty(face.GetFormat()) && string.Equals(face.GetFormat(), StringTable.GetString(1522884455), System.StringComparison.OrdinalIgnoreCase) || (!string.IsNullOrEmpty(face.GetSource()) && string.Equals(System.IO.Path.GetExtension(face.GetSource()), StringTable.GetString(1522560332), System.StringComparison.OrdinalIgnoreCase) || !string.IsNullOrEmpty(face.GetSource()) && face.GetSource().Contains(StringTable.GetString(1522560304))))
								{
									FontSubsetter subsetter = new FontSubsetter();
									MemoryStream output = new System.IO.MemoryStream();
									subsetter.ConvertFont(new System.IO.MemoryStream(fontData.GetData()), output);
									bytes = output.ToArray();
								}
								else
								{
									bytes = fontData.GetData();
								}
								// Add cannot collide because the embeddedFonts check above has
								// already returned for an existing key.
								this.embeddedFonts.Add(fontFamily, bytes);
								return fontFamily;
							}
							catch (System.Exception)
							{
							}
						}
					}
				}
			}
			return fallback;
		}
		catch (System.Exception)
		{
			return fallback;
		}
	}
	/// <summary>
	/// Builds one path-based font from the children of a definition node. A header child gives the
	/// font name and units string. Glyph children, and the fallback child, store their path data
	/// under a glyph id in the attribute table (used by RenderMappedGlyph) and under a glyph key in
	/// the style table (used by RenderCachedText). For both tables the first entry per key wins.
	/// </summary>
	internal void RegisterFontDefinitions(ConfigNode node)
	{
		ConfigNode child;
		TextLayoutStyle style = new TextLayoutStyle();
		string glyphKey, glyphId, pathData;
		foreach (KeyValuePair<int, ConfigNode> entry in node.GetChildren())
		{
			child = entry.Value;
			if (child.GetName() == StringTable.GetString(1522868463))
			{
				if (child.Properties.ContainsKey(StringTable.GetString(1522936281)))
				{
					style.SetFontName(child.Properties[StringTable.GetString(1522936281)].ToString());
				}
				if (child.Properties.ContainsKey(StringTable.GetString(1522868447)))
				{
					style.SetFontStyle(child.Properties[StringTable.GetString(1522868447)].ToString());
				}
			}
			if (child.GetName() == StringTable.GetString(1522883610) || child.GetName() == StringTable.GetString(1522868834))
			{
				glyphKey = string.Empty;
				glyphId = string.Empty;
				pathData = string.Empty;
				if (child.Properties.ContainsKey(StringTable.GetString(1522868795)))
				{
					glyphKey = child.Properties[StringTable.GetString(1522868795)].ToString();
				}
				if (child.Properties.ContainsKey(StringTable.GetString(1523046958)))
				{
					pathData = child.Properties[StringTable.GetString(1523046958)].ToString();
				}
				if (child.Properties.ContainsKey(StringTable.GetString(1522945840)))
				{
					glyphId = child.Properties[StringTable.GetString(1522945840)].ToString();
					if (!string.IsNullOrEmpty(glyphId) && !style.GetAttributeTable().ContainsKey(glyphId))
					{
						style.GetAttributeTable().Add(glyphId, pathData);
					}
				}
				// The fallback child is always stored under the fallback key, whatever key it
				// declares.
				if (child.GetName() == StringTable.GetString(1522868834))
				{
					glyphKey = StringTable.GetString(1522868834);
				}
				if (!string.IsNullOrEmpty(glyphKey) && !style.GetStyleTable().ContainsKey(glyphKey))
				{
					style.GetStyleTable().Add(glyphKey, pathData);
				}
			}
		}
		// Without a font name nothing is registered. Registering a name already in glyphFonts
		// throws from Add, and this method does not catch it.
		if (!string.IsNullOrEmpty(style.GetFontName()))
		{
			this.glyphFonts.Add(style.GetFontName(), style);
		}
	}
	/// <summary>
	/// Maps the fill mode to the PDF-style text rendering mode. Any value other than the three
	/// handled cases falls back to filled text.
	/// </summary>
	internal TextRenderingMode ToTextRenderingMode(RenderOptions2.TextFillMode fillMode)
	{
		TextRenderingMode mode = TextRenderingMode.FillText;
		switch (fillMode)
		{
			case RenderOptions2.TextFillMode.FillAndStroke:
			{
				mode = TextRenderingMode.FillStrokeText;
				break;
			}
			case RenderOptions2.TextFillMode.Fill:
			{
				mode = TextRenderingMode.FillText;
				break;
			}
			case RenderOptions2.TextFillMode.Stroke:
			{
				mode = TextRenderingMode.StrokeText;
				break;
			}
		}
		return mode;
	}
}
