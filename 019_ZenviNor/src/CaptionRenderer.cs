/*
 * Turns text nodes of a parsed node tree into drawable children of a parent node, either as
 * font-based text shapes or as path glyphs, while keeping a shared pen position across calls.
 * ReadLayoutAttributes sets cursorX, cursorY and currentTransform from a text element.
 * RenderElement and RenderInline then draw its pieces and advance cursorX by each piece's measured
 * width, so the next piece starts where the last one ended. Style comes from
 * ParseElementAttributes, applied to the parent first and then to the element. Glyph-path fonts
 * live in textContexts, filled by LoadStyleSets or built on first use. ResolveFontName maps a
 * family list to an installed, embedded or style-defined font and caches any loaded font bytes in
 * embeddedFonts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class CaptionRenderer
{
    /// <summary>
    /// Multiplies the font size when MeasureCharacterWidth draws a glyph, so the glyph fits in a
    /// square bitmap twice the font size on each side. For example, size 10 gives a 20 by 20 bitmap
    /// and an 8-point font.
    /// </summary>
    private static float glyphScale = 0.8f;

    /// <summary>
    /// RenderElement draws families listed here one character at a time through RenderCharacters
    /// instead of as a single TextShape. The array holds one entry.
    /// </summary>
    private string[] characterFonts = new string[] { ResourceStrings2.GetString(-922768704) };
    /// <summary>
    /// Size used for the probe fonts in ResolveFontName, and the starting size in RenderStyledText
    /// when the owner node has no size attribute. In that case penX advances by 10 * 0.7 = 7 per
    /// glyph.
    /// </summary>
    private float defaultFontSize = 10f;
    /// <summary>
    /// Initial fallback for ResolveFontName. It is only returned if an exception occurs before the
    /// first requested name replaces it, because Split on a non-null string always yields at least
    /// one entry.
    /// </summary>
    private string defaultFontName = ResourceStrings2.GetString(-923316577);
    /// <summary>
    /// Used by ParseElementAttributes on a shorthand attribute. Its named groups supply style,
    /// weight, size and family, and only the first capture of each group is used.
    /// </summary>
    private readonly Regex fontShorthandPattern = new Regex(ResourceStrings2.GetString(-922768674), RegexOptions.IgnoreCase | RegexOptions.Multiline);
    /// <summary>
    /// Font bytes keyed by the family name that ResolveFontName was asked for. CreateTextShape
    /// checks this first and loads the font from these bytes before it falls back to the registry.
    /// ResolveFontName returns early for keys already present, so Add is never reached twice for
    /// the same key.
    /// </summary>
    private readonly Dictionary<string, byte[]> embeddedFonts = new Dictionary<string, byte[]>();
    /// <summary>
    /// Glyph-path fonts keyed by font name, filled by LoadStyleSets and lazily by RenderElement.
    /// When an element's family list names one of these keys, the element is drawn as path glyphs
    /// through RenderText instead of as a text shape.
    /// </summary>
    private readonly Dictionary<string, TextContext> textContexts = new Dictionary<string, TextContext>();
    /// <summary>
    /// Maps a reference string to a glyph name in a TextContext property table. This class only
    /// reads it in RenderStyledText, and callers fill it through GetFontNameMap.
    /// </summary>
    private readonly Dictionary<string, string> fontNameMap = new Dictionary<string, string>();

    private ContentLoader contentLoader;
    /// <summary>
    /// Horizontal advance used only by RenderStyledText. It grows with every glyph drawn and is
    /// reset only through SetPenX.
    /// </summary>
    private float penX;
    /// <summary>
    /// Shared current text position. ReadLayoutAttributes, RenderInline and ApplyTextAnchor set or
    /// shift it, and every rendered run adds its width to cursorX.
    /// </summary>
    private float cursorX;
    private float cursorY;
    /// <summary>
    /// Transform taken from the last element passed to ReadLayoutAttributes, or null. When it is
    /// set, it replaces any transform a shape received from its own element.
    /// </summary>
    private Transform2 currentTransform;
    private UnitConverter6 unitConverter;
    private ImageStore imageStore;
    private SvgElementRenderer elementRenderer;
    private ContextHolder2 contextHolder;
    private FontRegistry2 fontRegistry;

    internal CaptionRenderer(SvgElementRenderer elementRenderer, UnitConverter6 unitConverter, ImageStore imageStore, ContentLoader contentLoader, ContextHolder2 contextHolder, FontRegistry2 fontRegistry)
    {
        this.unitConverter = unitConverter;
        this.imageStore = imageStore;
        this.elementRenderer = elementRenderer;
        this.contentLoader = contentLoader;
        this.contextHolder = contextHolder;
        this.fontRegistry = fontRegistry;
    }

    /// <summary>
    /// These accessors let callers restart the RenderStyledText advance, for example at 0 before a
    /// new run of glyphs.
    /// </summary>
    public float GetPenX()
    {
        return this.penX;
    }

    public void SetPenX(float value)
    {
        this.penX = value;
    }

    /// <summary>
    /// Returns the field itself, not a copy, so entries added by callers are visible to
    /// RenderStyledText.
    /// </summary>
    public Dictionary<string, string> GetFontNameMap()
    {
        return this.fontNameMap;
    }

    /// <summary>
    /// Chooses one of four ways to draw an element, in this order: built-in glyph tables for
    /// default families, glyph-path fonts from textContexts, per-character drawing for
    /// characterFonts, and otherwise a single TextShape. Any exception is swallowed, and the
    /// element then contributes nothing further.
    /// </summary>
    internal void RenderElement(ConfigNode2 element, VisitableNode2 parent, FloatPoint origin, IRenderer renderer)
    {
        try
        {
            // The parent is parsed first into new settings, then the element overwrites them.
            // ParseElementAttributes always reassigns fontFamily, so the element's family (or the
            // default) replaces the parent's even when the element has no family attribute.
            RenderSettings7 settings = ParseElementAttributes(element.GetParent(), null, origin);
            settings = ParseElementAttributes(element, settings, origin);
            // Shifts cursorX left by the anchor offset before x is captured below. For example,
            // centred text 40 points wide starts 20 points left of the cursor.
            ApplyTextAnchor(element, settings);

            // The built-in table route applies only when the element carries this attribute and
            // the resolved family is one of the registry's default names.
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923309066))
                && SettingsRegistry.GetDefaultNames().Contains(settings.fontFamily))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922768439), LogLevel.Info);
                // Tables are built once per family and cached in textContexts, so later elements
                // with the same family reuse that context.
                if (!textContexts.ContainsKey(settings.fontFamily))
                {
                    TextContext context = new TextContext();
                    GlyphWidthTables tables = new GlyphWidthTables();
                    Hashtable glyphs;
                    // Three families map to three built tables. Any other default name is logged
                    // and the method returns without drawing.
                    if (settings.fontFamily == ResourceStrings2.GetString(-923316577))
                    {
                        glyphs = tables.BuildPrimaryTable();
                    }
                    else if (settings.fontFamily == ResourceStrings2.GetString(-922768477))
                    {
                        glyphs = tables.BuildSecondaryTable();
                    }
                    else if (settings.fontFamily == ResourceStrings2.GetString(-922768457))
                    {
                        glyphs = tables.BuildTertiaryTable();
                    }
                    else
                    {
                        MessageBus.Publish(ResourceStrings2.GetString(-922768454), LogLevel.Info);
                        return;
                    }

                    context.SetFontName(settings.fontFamily);
                    // The table tolerance is stored as the font-file string, which RenderText
                    // divides the font size by to get the glyph scale. For example, with 1000
                    // stored and size 12, the scale is 0.012.
                    context.SetFontFile(tables.GetTolerance().ToString());
                    // Copies each glyph's alternate text (its path data) keyed by the character
                    // string. If a key repeats, the first entry is kept.
                    foreach (DictionaryEntry entry in glyphs)
                    {
                        if (!context.GetExtendedTable().ContainsKey(entry.Key.ToString()))
                        {
                            context.GetExtendedTable().Add(entry.Key.ToString(), ((TextRunInfo)entry.Value).GetAlternateText());
                        }
                    }
                    textContexts.Add(settings.fontFamily, context);
                }
                RenderText(element, parent, origin, settings.fontFamily, settings, cursorX, cursorY, renderer);
                return;
            }

            // The element's family attribute is split on a separator with empty parts dropped.
            // Matching follows the enumeration order of textContexts, not the order of names in
            // the element's list.
            foreach (KeyValuePair<string, TextContext> pair in textContexts)
            {
                string fontName = pair.Key;
                if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923514100))
                    && new List<string>(element.GetAttributes()[ResourceStrings2.GetString(-923514100)].ToString().Split(new string[] { ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries)).Contains(fontName))
                {
                    RenderText(element, parent, origin, fontName, settings, cursorX, cursorY, renderer);
                    return;
                }
            }

            // The text is the trimmed node suffix, with any case transform from the parent already
            // applied.
            string text = GetElementText(element);
            float x = cursorX;
            float y = cursorY;

            // The fill colour is taken from the parent, then from the element, so the element
            // wins. These assignments do not skip the value that ParseElementAttributes excludes,
            // so ParseColor receives whatever string is present.
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923435927)))
            {
                settings.anchor = elementRenderer.GetStyler().ParseColor(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-923435927)].ToString());
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923435927)))
            {
                settings.anchor = elementRenderer.GetStyler().ParseColor(element.GetAttributes()[ResourceStrings2.GetString(-923435927)].ToString());
            }
            // When the parent attribute has this value, the text is upper-cased and the size
            // divided by 1.3. For example, 13 becomes 10. Math.Abs keeps the size non-negative.
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513633))
                && element.GetParent().GetAttributes()[ResourceStrings2.GetString(-923513633)].ToString().Equals(ResourceStrings2.GetString(-923518637)))
            {
                text = text.ToUpper();
                settings.tolerance = Math.Abs(settings.tolerance / 1.3f);
            }

            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768495)))
            {
                // The target length is converted to points and compared with the regular-style
                // width from the registry font.
                float targetLength = (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-922768495)].ToString(), ResourceStrings2.GetString(-922768495), element);
                float measuredLength = MeasureTextWidth(text, settings, fontRegistry);
                if (targetLength > measuredLength)
                {
                    // settings.scale receives the target length, which CreateTextShape compares
                    // against the measured width, and it is only set when the target is longer
                    // than the measured text. Shorter targets leave the text unchanged.
                    settings.scale = targetLength;
                }
            }

            // Families in characterFonts take the per-character route and return here, so cursorX
            // is not advanced on this path.
            foreach (string fontName in characterFonts)
            {
                if (settings.fontFamily == fontName)
                {
                    RenderCharacters(element, parent, text, x, y, settings, origin, renderer);
                    return;
                }
            }

            TextShape shape = CreateTextShape(settings, text, x, y);
            // An identity transform is set first so the shape always has one. The element
            // transform applied through imageStore and then currentTransform can each replace it.
            shape.SetCurrent(new Transform2(1d, 0d, 0d, 1d, 0d, 0d));
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
            {
                imageStore.ApplyTransform(element, shape, origin);
            }
            if (currentTransform != null)
            {
                shape.SetCurrent(currentTransform);
            }
            parent.AddChild(shape);
            MessageBus.Publish(string.Format(ResourceStrings2.GetString(-922768544), text, settings.fontFamily), LogLevel.Info);
            // The advance uses regular-style width even for bold or italic text. A measuring
            // failure adds 0.
            cursorX += MeasureTextWidth(text, settings, fontRegistry);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Draws each character as a path glyph from the context's extended table and advances both a
    /// local x and the shared cursorX. Callers pass cursorX as startX, so cursorX - startX at the
    /// end is the run length used for the decoration line. There is no catch here, so exceptions
    /// reach the calling method's handler.
    /// </summary>
    internal void RenderText(ConfigNode2 element, VisitableNode2 parent, FloatPoint origin, string fontName, RenderSettings7 settings, float startX, float startY, IRenderer renderer)
    {
        string text = GetElementText(element);
        MessageBus.Publish(string.Format(ResourceStrings2.GetString(-922768557), text, settings.fontFamily), LogLevel.Info);
        float x = startX;
        float y = startY;
        TextContext context = textContexts[fontName];

        foreach (char character in text)
        {
            float advance;
            // Spaces advance by half the font size, for example 6 for size 12. Other characters
            // use the rasterised width from MeasureCharacterWidth.
            if (character != ' ')
            {
                advance = MeasureCharacterWidth(character, settings);
            }
            else
            {
                advance = settings.tolerance / 2f;
            }

            float scale = 1f;
            // An empty font-file value leaves the scale at 1, so path units are drawn unscaled. A
            // non-numeric value makes Convert.ToDecimal throw.
            if (!string.IsNullOrEmpty(context.GetFontFile()))
            {
                scale = settings.tolerance / (float)Convert.ToDecimal(context.GetFontFile());
            }

            // Characters missing from the table are drawn with the entry stored under the fallback
            // key, which is the key LoadStyleSets uses for its fallback child.
            if (context.GetExtendedTable().ContainsKey(character.ToString()))
            {
                RenderGlyph(element, context.GetExtendedTable()[character.ToString()].ToString(), scale, x, y, parent, origin, true, renderer);
            }
            else
            {
                RenderGlyph(element, context.GetExtendedTable()[ResourceStrings2.GetString(-922768639)].ToString(), scale, x, y, parent, origin, true, renderer);
            }
            x += advance;
            cursorX += advance;
        }

        // Builds a synthetic path node for the first flag that is set, in the order underline,
        // locked, selectable, and draws it with EmitPath. It starts at startX, spans the run
        // length and has a height of size / 14. Its vertical position is startY + size/10, startY
        // - 0.8*size or startY - size/3, depending on the flag. For example, an underline at size
        // 14 sits 1.4 below startY and is 1 high.
        if (settings.underline || settings.locked || settings.selectable)
        {
            ConfigNode2 line = new ConfigNode2(ResourceStrings2.GetString(-923512369), new Hashtable(), null);
            // The stroke attribute is given the fixed value, and the fill is copied from the
            // element or falls back to that same value.
            line.GetAttributes().Add(ResourceStrings2.GetString(-923431705), ResourceStrings2.GetString(-923326288));
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923435927)))
            {
                line.GetAttributes().Add(ResourceStrings2.GetString(-923435927), element.GetAttributes()[ResourceStrings2.GetString(-923435927)].ToString());
            }
            else
            {
                line.GetAttributes().Add(ResourceStrings2.GetString(-923435927), ResourceStrings2.GetString(-923326288));
            }
            line.GetAttributes().Add(ResourceStrings2.GetString(-923320733), startX.ToString());

            float value;
            if (settings.underline)
            {
                value = startY + settings.tolerance / 10f;
                line.GetAttributes().Add(ResourceStrings2.GetString(-923301314), value.ToString());
            }
            else if (settings.locked)
            {
                value = startY - settings.tolerance * 0.8f;
                line.GetAttributes().Add(ResourceStrings2.GetString(-923301314), value.ToString());
            }
            else if (settings.selectable)
            {
                value = startY - settings.tolerance / 3f;
                line.GetAttributes().Add(ResourceStrings2.GetString(-923301314), value.ToString());
            }

            value = cursorX - startX;
            line.GetAttributes().Add(ResourceStrings2.GetString(-923301025), value.ToString());
            value = settings.tolerance / 14f;
            line.GetAttributes().Add(ResourceStrings2.GetString(-923301044), value.ToString());
            // Copies the element's transform so the line is transformed like its glyphs.
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
            {
                line.GetAttributes().Add(ResourceStrings2.GetString(-923336536), element.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString());
            }
            elementRenderer.EmitPath(line, parent, origin, true, renderer);
        }
    }

    /// <summary>
    /// Builds a TextShape at (x, y) with the fill colour used for both colour arguments. The font
    /// comes from embedded bytes when the family has them, otherwise from the registry. Afterwards,
    /// per-character advances are stretched to a target length or widened by letter spacing.
    /// </summary>
    private TextShape CreateTextShape(RenderSettings7 settings, string text, float x, float y)
    {
        // Style bits follow the parsed flags: showLabels sets Italic, bold sets Bold, selectable
        // sets Strikeout and underline sets Underline. The locked flag adds nothing here.
        FontStyle3 style = FontStyle3.Regular;
        if (settings.showLabels)
        {
            style |= FontStyle3.Italic;
        }
        if (settings.bold)
        {
            style |= FontStyle3.Bold;
        }
        if (settings.selectable)
        {
            style |= FontStyle3.Strikeout;
        }
        if (settings.underline)
        {
            style |= FontStyle3.Underline;
        }

        TextFont2 font;
        if (embeddedFonts.ContainsKey(settings.fontFamily))
        {
            ResourceFileReader reader = new ResourceFileReader(new MemoryBlock(embeddedFonts[settings.fontFamily]));
            font = new TextFont2(settings.tolerance, style, reader.Load(settings.fontFamily));
        }
        else
        {
            font = CreateTextFont(settings, style, fontRegistry);
        }

        FloatPoint size = font.MeasureSize(text);
        TextShape shape = new TextShape(font, ResultConverter2.Wrap(settings.anchor), ResultConverter2.Wrap(settings.anchor), settings.zoom, new Vector3D2(x, y), text, size, 0f, ToTextAlignment(settings.renderMode));

        // A target length takes precedence over letter spacing. Texts of one character skip both,
        // because the gap divides by text.Length - 1.
        if (!settings.scale.Equals(0f) && text.Length > 1)
        {
            float measuredWidth = font.MeasureSize(text).GetX();
            if (!settings.scale.Equals(measuredWidth))
            {
                // For example, a measured width of 100, a target of 120 and 5 characters give a
                // gap of (100 - 120) / 4 = -5, so each character's advance grows by 5. A target
                // shorter than the measured width gives a positive gap, which shrinks each
                // advance.
                float gap = (measuredWidth - settings.scale) / (text.Length - 1);
                CompactMeshData.Builder builder = new CompactMeshData.Builder();
                foreach (char character in text)
                {
                    float charWidth = font.GetFont().GetCharWidth(character, font.GetSize());
                    builder.Add(null, charWidth - gap, 0f, 0f);
                }
                shape.SetColor(builder.Build());
            }
        }
        else if (!settings.offset.Equals(0f) && text.Length > 1)
        {
            CompactMeshData.Builder builder = new CompactMeshData.Builder();
            foreach (char character in text)
            {
                float charWidth = font.GetFont().GetCharWidth(character, font.GetSize());
                builder.Add(null, charWidth + settings.offset, 0f, 0f);
            }
            shape.SetColor(builder.Build());
        }
        return shape;
    }

    private static TextFont2 CreateTextFont(RenderSettings7 settings, FontStyle3 style, FontRegistry2 registry)
    {
        return registry.CreateFont(settings.fontFamily, settings.tolerance, style);
    }

    /// <summary>
    /// Positions and draws a text piece from its parent's coordinate attributes. Unlike
    /// RenderElement, it has no built-in table route and no per-character route. Any exception is
    /// swallowed.
    /// </summary>
    internal void RenderInline(ConfigNode2 element, VisitableNode2 parent, FloatPoint origin, IRenderer renderer)
    {
        try
        {
            RenderSettings7 settings = ParseElementAttributes(element.GetParent(), null, origin);
            settings = ParseElementAttributes(element, settings, origin);
            string text = GetElementText(element);

            // Absolute values replace the cursor, and relative values are added afterwards. For
            // example, an absolute 10 and a relative 5 give 15. Without an absolute value, the
            // relative shift continues from where the previous piece ended.
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923320733)))
            {
                cursorX = (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), element);
            }
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768611)))
            {
                cursorX = cursorX + (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-922768611)].ToString(), ResourceStrings2.GetString(-922768611), element);
            }
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301314)))
            {
                cursorY = (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), element);
            }
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768156)))
            {
                cursorY = cursorY + (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-922768156)].ToString(), ResourceStrings2.GetString(-922768156), element);
            }

            // The anchor is applied after the parent coordinates are set, so centring is measured
            // from the new position.
            ApplyTextAnchor(element, settings);
            float x = cursorX;
            float y = cursorY;

            foreach (KeyValuePair<string, TextContext> pair in textContexts)
            {
                string fontName = pair.Key;
                if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923514100))
                    && new List<string>(element.GetAttributes()[ResourceStrings2.GetString(-923514100)].ToString().Split(new string[] { ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries)).Contains(fontName))
                {
                    RenderText(element, parent, origin, fontName, settings, cursorX, cursorY, renderer);
                    return;
                }
            }

            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513633))
                && element.GetParent().GetAttributes()[ResourceStrings2.GetString(-923513633)].ToString().Equals(ResourceStrings2.GetString(-923518637)))
            {
                text = text.ToUpper();
                settings.tolerance = Math.Abs(settings.tolerance / 1.3f);
            }
            if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768495)))
            {
                // Unlike RenderElement, the target length is assigned whether it is longer or
                // shorter than the text, so CreateTextShape can also compress the text.
                settings.scale = (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-922768495)].ToString(), ResourceStrings2.GetString(-922768495), element);
            }

            TextShape shape = CreateTextShape(settings, text, x, y);
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
            {
                // The element transform is parsed relative to origin. A non-null currentTransform
                // still replaces it.
                shape.SetCurrent(TransformHexConverter.ToTransform(imageStore.ParseTransform(element.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString(), origin)));
            }
            if (currentTransform != null)
            {
                shape.SetCurrent(currentTransform);
            }
            parent.AddChild(shape);
            MessageBus.Publish(string.Format(ResourceStrings2.GetString(-922768149), text, settings.fontFamily), LogLevel.Info);
            cursorX += MeasureTextWidth(text, settings, fontRegistry);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Reads the anchor value from the parent. One value moves cursorX left by half the
    /// regular-style text width, and another moves it by the full width. Any other value, or a
    /// width of 0 after a measuring failure, leaves the cursor unchanged.
    /// </summary>
    private void ApplyTextAnchor(ConfigNode2 element, RenderSettings7 settings)
    {
        if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768161)))
        {
            string anchor = element.GetParent().GetAttributes()[ResourceStrings2.GetString(-922768161)].ToString();
            if (anchor == ResourceStrings2.GetString(-923524742))
            {
                float width = MeasureTextWidth(GetElementText(element), settings, fontRegistry);
                cursorX -= width / 2f;
                return;
            }
            if (anchor == ResourceStrings2.GetString(-923331336))
            {
                float width = MeasureTextWidth(GetElementText(element), settings, fontRegistry);
                cursorX -= width;
            }
        }
    }

    /// <summary>
    /// Returns the trimmed suffix text. If the parent has the case attribute, one value upper-cases
    /// it and another lower-cases it using the current culture, and any other value leaves it as
    /// is.
    /// </summary>
    private static string GetElementText(ConfigNode2 element)
    {
        string text = element.GetSuffix().Trim();
        if (!element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513083)))
        {
            return text;
        }
        string transform = element.GetParent().GetAttributes()[ResourceStrings2.GetString(-923513083)].ToString();
        if (transform == ResourceStrings2.GetString(-923519007))
        {
            text = text.ToUpper();
        }
        else if (transform == ResourceStrings2.GetString(-923519471))
        {
            text = text.ToLower();
        }
        return text;
    }

    /// <summary>
    /// Measures with a regular-style registry font. If the registry returns null, it measures with
    /// the default family at the same size. Any exception yields 0, which callers treat as no
    /// advance.
    /// </summary>
    private static float MeasureTextWidth(string text, RenderSettings7 settings, FontRegistry2 registry)
    {
        try
        {
            TextFont2 font = CreateTextFont(settings, FontStyle3.Regular, registry);
            if (font == null)
            {
                font = registry.CreateFont(ResourceStrings2.GetString(-923316577), settings.tolerance, FontStyle3.Regular);
            }
            FloatPoint size = font.MeasureSize(text);
            return size.GetX();
        }
        catch (Exception)
        {
            return 0f;
        }
    }

    /// <summary>
    /// Sets the shared cursor and currentTransform from a text element before its pieces are
    /// rendered. Missing absolute coordinates reset the cursor to 0 here, whereas RenderInline
    /// keeps the current value. Relative values are added after the absolute ones.
    /// </summary>
    internal void ReadLayoutAttributes(ConfigNode2 element, FloatPoint origin)
    {
        RenderSettings7 settings = ParseElementAttributes(element.GetParent(), null, origin);
        settings = ParseElementAttributes(element, settings, origin);

        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923320733)))
        {
            cursorX = (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), element, origin);
        }
        else
        {
            cursorX = 0f;
        }
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768611)))
        {
            cursorX += (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-922768611)].ToString(), ResourceStrings2.GetString(-922768611), element, origin);
        }
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301314)))
        {
            cursorY = (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), element, origin);
        }
        else
        {
            cursorY = 0f;
        }
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768156)))
        {
            cursorY += (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-922768156)].ToString(), ResourceStrings2.GetString(-922768156), element, origin);
        }
        // The element's transform is stored for later pieces. An element without one clears the
        // transform left by the previous element.
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
        {
            currentTransform = TransformHexConverter.ToTransform(imageStore.ParseTransform(element.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString(), origin));
        }
        else
        {
            currentTransform = null;
        }
        // When this attribute has the given value, cursorY moves down by half the font size, for
        // example by 6 at size 12.
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923512105))
            && element.GetAttributes()[ResourceStrings2.GetString(-923512105)].ToString() == ResourceStrings2.GetString(-923524379))
        {
            cursorY += settings.tolerance / 2f;
        }
    }

    /// <summary>
    /// Measures a glyph's inked width by drawing it into a square bitmap of twice the font size.
    /// Columns are scanned from right to left, and rows within each column from bottom to top. It
    /// returns the index of the rightmost column with any pixel channel below 255. If no such pixel
    /// is found, it returns the full width. Spaces return the font size, and any exception returns
    /// 0.
    /// </summary>
    private float MeasureCharacterWidth(char character, RenderSettings7 settings)
    {
        try
        {
            if (character == ' ')
            {
                return settings.tolerance;
            }

            // Bitmap sides are truncated to whole pixels. For example, size 10.6 gives a width of
            // 21.2, a 21-pixel bitmap and a scan starting at column 20.
            float width = settings.tolerance * 2f;
            float height = width;
            FloatRect bounds = new FloatRect(0f, 0f, width, height);
            using RasterImage3 image = new RasterImage3((int)Math.Truncate((double)width), (int)Math.Truncate((double)height), PixelFormat3.Format24bppRgb);
            using RenderBridge bridge = RenderBridge.FromHandle(image);
            using TextFont glyphFont = new TextFont(settings.fontFamily, settings.tolerance * glyphScale);
            bridge.Resize(PrimitiveFactory.CreateWrapper138(), bounds);
            bridge.Export(character.ToString(), glyphFont, PrimitiveFactory.CreateWrapper009(), new Offset2D(0f, 0f));
            bridge.Copy(image, 0, 0);

            for (int column = (int)Math.Truncate((double)(width - 1f)); column >= 0; column--)
            {
                for (int row = (int)Math.Truncate((double)(height - 1f)); row >= 0; row--)
                {
                    Color2 pixel = image.GetPixel(column, row);
                    if (pixel.GetR() < 255 || pixel.GetG() < 255 || pixel.GetB() < 255)
                    {
                        // The result is the column index, not index + 1. For example, ink reaching
                        // column 6 returns 6.
                        return column;
                    }
                }
            }
            return width;
        }
        catch (Exception)
        {
            return 0f;
        }
    }

    /// <summary>
    /// Draws one glyph by building a synthetic path node and passing it to
    /// elementRenderer.RenderElement. The transform string is assembled in this order: the
    /// element's transform, a translate to (x, y), an optional value from the element, a two-part
    /// scale and an optional negated rotation from the parent.
    /// </summary>
    private void RenderGlyph(ConfigNode2 element, string pathData, float scale, float x, float y, VisitableNode2 parent, FloatPoint origin, bool flip, IRenderer renderer)
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add(ResourceStrings2.GetString(-923349890), pathData);

        string transform = string.Empty;
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
        {
            transform += element.GetAttributes()[ResourceStrings2.GetString(-923336536)]?.ToString();
        }
        // The numbers are formatted with the invariant culture, so 1.5 stays 1.5 and is not
        // written as 1,5 under other locales.
        transform = transform + ResourceStrings2.GetString(-922768197) + Convert.ToString(x, CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923330500) + Convert.ToString(y, CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923333629);
        if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923309066)))
        {
            transform = transform + ResourceStrings2.GetString(-922768247) + element.GetAttributes()[ResourceStrings2.GetString(-923309066)].ToString() + ResourceStrings2.GetString(-923333629);
        }
        transform = transform + ResourceStrings2.GetString(-922768230) + Convert.ToString(scale, CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923330500);
        // When flip is true, an extra token goes before the second scale factor, so the vertical
        // and horizontal factors differ only by that token.
        if (flip)
        {
            transform += ResourceStrings2.GetString(-923331280);
        }
        transform = transform + Convert.ToString(scale, CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923333629);
        if (element.GetParent().GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768276)))
        {
            // The parent's angle is negated before it is appended.
            float angle = (float)unitConverter.ToPoints(element.GetParent().GetAttributes()[ResourceStrings2.GetString(-922768276)].ToString(), string.Empty, element);
            string rotation = ResourceStrings2.GetString(-922768247) + Convert.ToString(angle * -1f, CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923333629);
            transform += rotation;
        }
        attributes.Add(ResourceStrings2.GetString(-923336536), transform);

        // Copies the element's remaining attributes, trimmed. Keys already set, the path data and
        // the composed transform, are skipped so they are not overwritten. The attribute already
        // folded into the transform is skipped as well.
        foreach (DictionaryEntry entry in element.GetAttributes())
        {
            if (!attributes.ContainsKey(entry.Key.ToString()) && entry.Key.ToString() != ResourceStrings2.GetString(-923309066))
            {
                attributes.Add(entry.Key.ToString().Trim(), entry.Value.ToString().Trim());
            }
        }

        ConfigNode2 path = new ConfigNode2(ResourceStrings2.GetString(-923354188), new Hashtable(attributes), null);
        elementRenderer.RenderElement(path, parent, origin, renderer);
    }

    /// <summary>
    /// Draws one glyph chosen by reference from a glyph-path font. The font is the element's raw
    /// family attribute, which must be a textContexts key. The reference has its first character
    /// removed when it starts with the marker, and it is mapped through fontNameMap to a glyph name
    /// in the property table. Any exception is swallowed.
    /// </summary>
    internal void RenderStyledText(ConfigNode2 element, VisitableNode2 parent, FloatPoint origin, IRenderer renderer)
    {
        try
        {
            string fontName = string.Empty;
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923514100)))
            {
                fontName = element.GetAttributes()[ResourceStrings2.GetString(-923514100)].ToString();
            }
            if (textContexts.ContainsKey(fontName))
            {
                TextContext context = textContexts[fontName];
                string reference = element.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString();
                if (reference.StartsWith(ResourceStrings2.GetString(-923331296)))
                {
                    reference = reference.Remove(0, 1);
                }
                if (fontNameMap.ContainsKey(reference))
                {
                    float fontSize = defaultFontSize;
                    float x = 0f;
                    float y = 0f;
                    // Position and size come from the owner node, not from the shared cursor. The
                    // x position is offset by penX, so repeated calls lay glyphs out left to
                    // right.
                    if (element.GetOwnerNode().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923320733)))
                    {
                        x = (float)unitConverter.ToPoints(element.GetOwnerNode().GetAttributes()[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), element);
                    }
                    if (element.GetOwnerNode().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301314)))
                    {
                        y = (float)unitConverter.ToPoints(element.GetOwnerNode().GetAttributes()[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), element);
                    }
                    if (element.GetOwnerNode().GetAttributes().ContainsKey(ResourceStrings2.GetString(-923519617)))
                    {
                        fontSize = (float)unitConverter.ToPoints(element.GetOwnerNode().GetAttributes()[ResourceStrings2.GetString(-923519617)].ToString(), ResourceStrings2.GetString(-923519617), element);
                    }
                    // The scale is the font size divided by the context's unit value. For example,
                    // size 10 with 1000 units gives 0.01.
                    float scale = fontSize / (float)Convert.ToDecimal(context.GetFontFile());
                    string pathData = context.GetPropertyTable()[fontNameMap[reference].ToString()].ToString();
                    RenderGlyph(element, pathData, scale, x + penX, y, parent, origin, true, renderer);
                    // The advance is a fixed 70% of the font size and is not measured, for example
                    // 7 at size 10.
                    penX += fontSize * 0.7f;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Draws each character as a separate path node under the element, using path data from the
    /// primary built-in table. A character missing from that table gets a node without path data.
    /// Each node's transform uses a fixed 0.01 scale, a fixed token and a translate to the
    /// accumulated x. The advance comes from MeasureCharacterWidth, which returns the full font
    /// size for spaces, and cursorX is left unchanged.
    /// </summary>
    internal void RenderCharacters(ConfigNode2 element, VisitableNode2 parent, string text, float x, float y, RenderSettings7 settings, FloatPoint origin, IRenderer renderer)
    {
        GlyphWidthTables tables = new GlyphWidthTables();
        tables.BuildPrimaryTable();
        float advance = 0f;

        foreach (char character in text)
        {
            ConfigNode2 glyph = new ConfigNode2(ResourceStrings2.GetString(-923354188), new Hashtable(), element);
            if (tables.GetEntries().ContainsKey(character.ToString()))
            {
                glyph.GetAttributes().Add(ResourceStrings2.GetString(-923349890), ((TextRunInfo)tables.GetEntries()[character.ToString()]).GetAlternateText());
            }
            string transform = ResourceStrings2.GetString(-922768311) + 0.01f.ToString() + ResourceStrings2.GetString(-922768292);
            transform += ResourceStrings2.GetString(-922768352);
            transform = transform + ResourceStrings2.GetString(-922768197) + (x + advance).ToString() + ResourceStrings2.GetString(-923330500) + y.ToString() + ResourceStrings2.GetString(-923333629);
            glyph.GetAttributes().Add(ResourceStrings2.GetString(-923336536), transform);
            elementRenderer.RenderElement(glyph, parent, origin, renderer);
            advance += MeasureCharacterWidth(character, settings);
        }
    }

    /// <summary>
    /// Fills the given settings, or new settings when it is null, from one element's attributes.
    /// Fields other than fontFamily change only when their attribute is present, so values
    /// inherited from the parent survive. The shorthand attribute is applied last and overrides
    /// family, size, weight and italic. Any exception returns fresh default settings and drops the
    /// inherited values too.
    /// </summary>
    internal RenderSettings7 ParseElementAttributes(ConfigNode2 element, RenderSettings7 settings, FloatPoint origin)
    {
        try
        {
            if (settings == null)
            {
                settings = new RenderSettings7();
            }

            // These flags are only ever turned on here, never off, so a parent's true value
            // persists.
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923508879)))
            {
                if (element.GetAttributes()[ResourceStrings2.GetString(-923508879)].ToString().Equals(ResourceStrings2.GetString(-923431702)))
                {
                    settings.showGrid = true;
                }
                if (element.GetAttributes()[ResourceStrings2.GetString(-923508879)].ToString().Equals(ResourceStrings2.GetString(-923524141)))
                {
                    settings.snapToGrid = true;
                }
            }

            // The family passes through ResolveFontName, which may load and cache font bytes.
            // Without the attribute, a fixed default name is used.
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923514100)))
            {
                settings.fontFamily = ResolveFontName(element.GetAttributes()[ResourceStrings2.GetString(-923514100)].ToString());
            }
            else
            {
                settings.fontFamily = ResourceStrings2.GetString(-923445218);
            }

            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923519617)))
            {
                settings.tolerance = (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-923519617)].ToString(), ResourceStrings2.GetString(-923519617), element);
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513664))
                && element.GetAttributes()[ResourceStrings2.GetString(-923513664)].ToString().Equals(ResourceStrings2.GetString(-923398787)))
            {
                settings.showLabels = true;
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513684)))
            {
                string weight = element.GetAttributes()[ResourceStrings2.GetString(-923513684)].ToString();
                // Any of these weight values sets bold. The shorthand check further down accepts
                // the same list except the second value.
                if (weight.Equals(ResourceStrings2.GetString(-923398808))
                    || weight.Equals(ResourceStrings2.GetString(-923517706))
                    || weight.Equals(ResourceStrings2.GetString(-922768323))
                    || weight.Equals(ResourceStrings2.GetString(-922768381))
                    || weight.Equals(ResourceStrings2.GetString(-922768375))
                    || weight.Equals(ResourceStrings2.GetString(-923694238))
                    || weight.Equals(ResourceStrings2.GetString(-922768353)))
                {
                    settings.bold = true;
                }
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513670)))
            {
                // Letter spacing, which CreateTextShape adds to each character's width when no
                // target length is set.
                settings.offset = (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-923513670)].ToString(), string.Empty, element);
            }

            bool hasFill = false;
            bool hasStroke = false;
            // Stroke and fill count only when present and not equal to the excluded value. The
            // parsed colours go into origin and anchor respectively.
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923431705))
                && element.GetAttributes()[ResourceStrings2.GetString(-923431705)].ToString() != ResourceStrings2.GetString(-923326288))
            {
                hasStroke = true;
                settings.origin = elementRenderer.GetStyler().ParseColor(element.GetAttributes()[ResourceStrings2.GetString(-923431705)].ToString());
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923435927))
                && element.GetAttributes()[ResourceStrings2.GetString(-923435927)].ToString() != ResourceStrings2.GetString(-923326288))
            {
                hasFill = true;
                settings.anchor = elementRenderer.GetStyler().ParseColor(element.GetAttributes()[ResourceStrings2.GetString(-923435927)].ToString());
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769241)))
            {
                settings.zoom = (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-922769241)].ToString().Trim(), ResourceStrings2.GetString(-923692230), element);
            }

            // With neither stroke nor fill, renderMode keeps its previous value, either from the
            // parent or the default.
            if (hasFill && hasStroke)
            {
                settings.renderMode = RenderSettings7.RenderMode2.FillAndStroke;
            }
            else if (hasFill && !hasStroke)
            {
                settings.renderMode = RenderSettings7.RenderMode2.Fill;
            }
            else if (!hasFill && hasStroke)
            {
                settings.renderMode = RenderSettings7.RenderMode2.Stroke;
            }

            // At most one decoration value matches on a single element. A flag set on the parent
            // stays set, so the element can add a second one.
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923513009)))
            {
                if (element.GetAttributes()[ResourceStrings2.GetString(-923513009)].ToString() == ResourceStrings2.GetString(-923519961))
                {
                    settings.underline = true;
                }
                if (element.GetAttributes()[ResourceStrings2.GetString(-923513009)].ToString() == ResourceStrings2.GetString(-923519945))
                {
                    settings.locked = true;
                }
                if (element.GetAttributes()[ResourceStrings2.GetString(-923513009)].ToString() == ResourceStrings2.GetString(-923519944))
                {
                    settings.selectable = true;
                }
            }
            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923516792)))
            {
                settings.epsilon = (float)unitConverter.ToPoints(element.GetAttributes()[ResourceStrings2.GetString(-923516792)].ToString(), string.Empty, element);
            }

            if (element.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391873)))
            {
                // The attribute value is cast directly to string. The family from the shorthand is
                // only trimmed of trailing commas and semicolons and does not pass through
                // ResolveFontName.
                Match match = fontShorthandPattern.Match((string)element.GetAttributes()[ResourceStrings2.GetString(-923391873)]);
                if (match.Success)
                {
                    CaptureCollection styles = match.Groups[ResourceStrings2.GetString(-922773691)].Captures;
                    if (styles.Count > 0 && styles[0].Value == ResourceStrings2.GetString(-923398787))
                    {
                        settings.showLabels = true;
                    }
                    CaptureCollection weights = match.Groups[ResourceStrings2.GetString(-923531398)].Captures;
                    if (weights.Count > 0)
                    {
                        if (weights[0].Value.Equals(ResourceStrings2.GetString(-923398808))
                            || weights[0].Value.Equals(ResourceStrings2.GetString(-922768323))
                            || weights[0].Value.Equals(ResourceStrings2.GetString(-922768381))
                            || weights[0].Value.Equals(ResourceStrings2.GetString(-922768375))
                            || weights[0].Value.Equals(ResourceStrings2.GetString(-923694238))
                            || weights[0].Value.Equals(ResourceStrings2.GetString(-922768353)))
                        {
                            settings.bold = true;
                        }
                    }
                    CaptureCollection sizes = match.Groups[ResourceStrings2.GetString(-923391932)].Captures;
                    if (sizes.Count > 0)
                    {
                        settings.tolerance = (float)unitConverter.ToPoints(sizes[0].Value, string.Empty, element);
                    }
                    CaptureCollection families = match.Groups[ResourceStrings2.GetString(-922767881)].Captures;
                    if (families.Count > 0)
                    {
                        settings.fontFamily = families[0].Value.TrimEnd(new char[] { ',', ';' });
                    }
                }
            }
            return settings;
        }
        catch (Exception)
        {
            return new RenderSettings7();
        }
    }

    /// <summary>
    /// Removes every occurrence of four unit suffixes, not just a trailing one, applied in the
    /// order written.
    /// </summary>
    internal static string StripUnitSuffixes(string value)
    {
        return value.Replace(ResourceStrings2.GetString(-923334665), string.Empty)
            .Replace(ResourceStrings2.GetString(-923330462), string.Empty)
            .Replace(ResourceStrings2.GetString(-923330412), string.Empty)
            .Replace(ResourceStrings2.GetString(-923330448), string.Empty);
    }

    /// <summary>
    /// Resolves a family list in stages: an exact installed match, the first partial installed
    /// match, a probe font, the embedded cache, and finally style-defined font sources. If nothing
    /// matches, it returns the first requested name.
    /// </summary>
    internal string ResolveFontName(string fontFamily)
    {
        string fallback = defaultFontName;
        string firstMatch = string.Empty;
        try
        {
            // Provided ContainsText accepts both, an exact match for a later name beats a partial
            // match for an earlier one. For example, with "Foo,Bar" and "Foo Sans" and "Bar"
            // installed, "Foo Sans" is remembered but "Bar" is returned.
            string[] names = fontFamily.Split(new char[] { ',' });
            foreach (string name in names)
            {
                FontFace[] installedFonts = FontFace.GetInstalledFonts();
                foreach (FontFace face in installedFonts)
                {
                    if (BinaryUtil.ContainsText(face.GetFamilyName(), name, true))
                    {
                        if (firstMatch == string.Empty)
                        {
                            firstMatch = face.GetFamilyName();
                        }
                        if (face.GetFamilyName().Trim().ToLower() == name.ToLower())
                        {
                            return face.GetFamilyName();
                        }
                    }
                }
            }

            if (firstMatch != string.Empty)
            {
                return firstMatch;
            }
            if (names.Length != 0)
            {
                fallback = names[0];
            }

            // The probe uses the whole unsplit list, and its family name must contain that whole
            // string, ignoring case.
            TextFont probe = new TextFont(fontFamily, defaultFontSize);
            if (probe.GetFamilyName().IndexOf(fontFamily, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return probe.GetFamilyName();
            }
            if (embeddedFonts.ContainsKey(fontFamily))
            {
                return fontFamily;
            }
            if (contextHolder.Context() == null)
            {
                return fallback;
            }

            // Only styles whose code is 5 and whose description equals the requested family are
            // searched.
            foreach (IStyleInfo style in contextHolder.Context().GetStyles())
            {
                if (style.GetCode() != 5)
                {
                    continue;
                }
                FontResourceDefinition definition = TemplateAdapter.ToFontResource(style as IDrawingTemplate);
                if (definition.GetDescription() != fontFamily)
                {
                    continue;
                }
                foreach (ReaderOptions source in definition.GetSources())
                {
                    try
                    {
                        // An enabled source is only tried as a locally installed font. If that
                        // font does not match, the loop moves to the next source without loading
                        // bytes.
                        if (source.GetEnabled())
                        {
                            TextFont localFont = new TextFont(source.GetName(), defaultFontSize);
                            if (localFont.GetFamilyName().IndexOf(fontFamily, StringComparison.CurrentCultureIgnoreCase) <= -1)
                            {
                                continue;
                            }
                            return localFont.GetFamilyName();
                        }

                        TextPayload payload = contentLoader.Invoke(this, new TextEventArgs(source.GetName()));
                        byte[] data;
                        // The bytes are passed through ArchiveWriter when the title, the file
                        // extension or a substring of the name matches. Otherwise they are stored
                        // unchanged.
                        if ((!string.IsNullOrEmpty(source.GetTitle()) && string.Equals(source.GetTitle(), ResourceStrings2.GetString(-922767878), StringComparison.OrdinalIgnoreCase))
                            || (!string.IsNullOrEmpty(source.GetName()) && string.Equals(Path.GetExtension(source.GetName()), ResourceStrings2.GetString(-922767921), StringComparison.OrdinalIgnoreCase))
                            || (!string.IsNullOrEmpty(source.GetName()) && source.GetName().Contains(ResourceStrings2.GetString(-922767917))))
                        {
                            ArchiveWriter writer = new ArchiveWriter();
                            MemoryStream output = new MemoryStream();
                            writer.WriteArchive(new MemoryStream(payload.GetBytes()), output);
                            data = output.ToArray();
                        }
                        else
                        {
                            data = payload.GetBytes();
                        }
                        // The bytes are cached under the requested family, so later calls return
                        // from the embedded check above. An exception for one source only skips
                        // that source.
                        embeddedFonts.Add(fontFamily, data);
                        return fontFamily;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return fallback;
        }
        catch (Exception)
        {
            return fallback;
        }
    }

    /// <summary>
    /// Builds one glyph-path font from the children of a font node. One child kind gives the font
    /// name and the unit value, which is stored as the font file and divided into sizes when glyphs
    /// are scaled. Glyph children, and the fallback child, give path data keyed by character in the
    /// extended table and by glyph name in the property table. Duplicate keys keep the first entry.
    /// </summary>
    internal void LoadStyleSets(ConfigNode2 fontNode)
    {
        TextContext context = new TextContext();
        foreach (DictionaryEntry entry in fontNode.GetChildren())
        {
            ConfigNode2 child = (ConfigNode2)entry.Value;
            if (child.GetName() == ResourceStrings2.GetString(-922767967))
            {
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923514100)))
                {
                    context.SetFontName(child.GetAttributes()[ResourceStrings2.GetString(-923514100)].ToString());
                }
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922767951)))
                {
                    context.SetFontFile(child.GetAttributes()[ResourceStrings2.GetString(-922767951)].ToString());
                }
            }

            if (child.GetName() == ResourceStrings2.GetString(-922767986) || child.GetName() == ResourceStrings2.GetString(-922768639))
            {
                string unicode = string.Empty;
                string glyphName = string.Empty;
                string pathData = string.Empty;
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391980)))
                {
                    unicode = child.GetAttributes()[ResourceStrings2.GetString(-923391980)].ToString();
                }
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923349890)))
                {
                    pathData = child.GetAttributes()[ResourceStrings2.GetString(-923349890)].ToString();
                }
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391418)))
                {
                    glyphName = child.GetAttributes()[ResourceStrings2.GetString(-923391418)].ToString();
                    if (!string.IsNullOrEmpty(glyphName) && !context.GetPropertyTable().ContainsKey(glyphName))
                    {
                        context.GetPropertyTable().Add(glyphName, pathData);
                    }
                }
                // The fallback child is stored under its own node name, the key RenderText looks
                // up for characters that are missing.
                if (child.GetName() == ResourceStrings2.GetString(-922768639))
                {
                    unicode = ResourceStrings2.GetString(-922768639);
                }
                if (!string.IsNullOrEmpty(unicode) && !context.GetExtendedTable().ContainsKey(unicode))
                {
                    context.GetExtendedTable().Add(unicode, pathData);
                }
            }
        }
        // The font is registered only when a name was found. A second font node with the same name
        // makes Add throw, and nothing here catches that.
        if (!string.IsNullOrEmpty(context.GetFontName()))
        {
            textContexts.Add(context.GetFontName(), context);
        }
    }

    /// <summary>
    /// Maps the parsed render mode to the brush kind passed to TextShape. Any mode outside the
    /// three listed cases yields Fill.
    /// </summary>
    internal Brush4 ToTextAlignment(RenderSettings7.RenderMode2 mode)
    {
        Brush4 result = Brush4.Fill;
        switch (mode)
        {
            case RenderSettings7.RenderMode2.FillAndStroke:
                result = Brush4.FillAndStroke;
                break;
            case RenderSettings7.RenderMode2.Fill:
                result = Brush4.Fill;
                break;
            case RenderSettings7.RenderMode2.Stroke:
                result = Brush4.Stroke;
                break;
        }
        return result;
    }
}
