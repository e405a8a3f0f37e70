/*
 * Resolves the effective value of a character-formatting key for a paragraph by walking a fixed
 * precedence chain: the directly applied character style, the paragraph style (with a table-style
 * override for Normal), conditional table formatting, document defaults, a text frame's run
 * defaults and finally built-in defaults. Toggle values from the character style are reconciled
 * against the paragraph style and document defaults. FindShading follows a similar first-match
 * cascade over the paragraph, its shape, cell and document background. The remaining members pick
 * a style for a revisions view, read revised values, or pass format checks straight to the
 * source's property store.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

/// <summary>
/// Resolves character formatting of paragraphs from styles, table styles and document defaults.
/// </summary>
internal static partial class ParagraphStyleResolver
{
    /// <summary>
    /// Gets the character style of the given paragraph source, falling back to the default one.
    /// </summary>
    internal static Style GetStyle(IParagraphSource source)
    {
        // Passing true makes ResolveCharacterStyle use GetStyleOrDefault, so an unknown index
        // still yields a style, unlike the lookup in GetPropertyValue.
        return ResolveCharacterStyle(source, FontSlot.None, true);
    }

    /// <summary>
    /// Creates a fresh FontProperties and fills it, so callers get formatting without changing an
    /// existing instance.
    /// </summary>
    internal static FontProperties CreateFormatting(IParagraphSource source, FontSlot slot)
    {
        FontProperties props = new FontProperties();
        ApplyFormatting(source, props, slot);
        return props;
    }

    internal static void ApplyFormatting(IParagraphSource source, FontProperties target, FontSlot slot)
    {
        // Unpacks the source into document, paragraph and properties for the five-argument
        // overload.
        ApplyFormatting(source.GetDocument(), source.GetParagraph(), source.GetProperties(), target, slot);
    }

    internal static void ApplyParagraphFormatting(Paragraph paragraph, FontProperties target, FontSlot slot)
    {
        // Same as the source overload, but takes the paragraph's own run properties as the
        // property set.
        ApplyFormatting(paragraph.Document, paragraph, paragraph.GetRunProperties(), target, slot);
    }

    private static void RemoveInheritedShading(FontProperties props, FontProperties other)
    {
        // Key 830 is dropped only when it holds a ShadingNode, the other set has key 160, and the
        // other set does not carry 830 itself; if any condition fails, props is left unchanged.
        if (props.Contains(830) && other.Contains(160) && !other.Contains(830) && props[830] is ShadingNode)
        {
            props.Remove(830);
        }
    }

    /// <summary>
    /// Gets the effective style of the paragraph for the revisions view selected by the slot.
    /// </summary>
    internal static Style GetRevisionStyle(Paragraph paragraph, FontSlot slot)
    {
        if (paragraph == null)
            return null;

        // Either view bit selects Final; only a slot with both bits clear uses Original, e.g.
        // MarkupView alone gives Final.
        RevisionsView revView = (slot & FontSlot.FinalView) == 0 && (slot & FontSlot.MarkupView) == 0
            ? RevisionsView.Original
            : RevisionsView.Final;
        return paragraph.GetEffectiveStyle(revView);
    }

    /// <summary>
    /// Gets the style of the table that contains the given paragraph.
    /// </summary>
    internal static Style GetCellStyle(Paragraph paragraph)
    {
        if (paragraph == null)
            return null;

        // Paragraphs outside a cell, or in a cell with no parent table, have no table style.
        if (!paragraph.IsInCell || paragraph.GetParentTable() == null)
            return null;

        return paragraph.GetParentTable().Style;
    }

    internal static object GetPropertyValue(IParagraphSource source, int key)
    {
        // False means only an index set on the properties is used, with no fallback style, so an
        // unset index yields null here.
        Style charStyle = ResolveCharacterStyle(source, FontSlot.None, false);

        // A style of any other type contributes nothing and the lookup moves on to the paragraph
        // style.
        object retVal = charStyle != null && charStyle.Type == StyleType.Character
            ? charStyle.GetEffectiveValue(key, false)
            : null;

        if (retVal != null)
        {
            // A toggle from the character style is combined with the paragraph style's value
            // instead of being returned as is.
            if (retVal is BoolValueWrapper toggle)
                retVal = ResolveToggle(source, key, toggle);
        }
        else
        {
            // Conditional table formatting is only consulted when the paragraph style also gave
            // nothing.
            retVal = GetParagraphStyleValue(source, key);

            if (retVal == null && IsInTable(source))
                retVal = GetConditionalTableValue(source, key);
        }

        if (retVal == null)
            retVal = source.GetDocument().Styles.GetDocumentDefaults().GetValue(key);

        // The text frame fallback applies only to key 160 and only after document defaults were
        // null.
        if (retVal == null && key == 160 && IsInTextFrame(source))
        {
            retVal = GetTextFrameValue(source);
        }

        if (retVal == null)
            return FontProperties.GetDefault(key);

        return retVal;
    }

    private static ColorValue2 GetTextFrameValue(IParagraphSource source)
    {
        // The cast to Shape fails for any other parent type; a drawing shape that is not a
        // TextFrameShape returns null.
        TextFrameShape shape = ((Shape)source.GetParagraph().GetParentShape()).GetDrawingShape() as TextFrameShape;
        // Null is also returned when the frame has no font or its text style is inherited, leaving
        // the built-in default to GetPropertyValue.
        if (shape == null || shape.Font() == null || shape.Font().GetTextStyle().IsInherited())
            return null;

        DocumentBase doc = source.GetDocument();
        return shape.Font().GetTextStyle().GetDefaultRunProperties().Resolve(doc.GetTheme(), null);
    }

    /// <summary>
    /// Both overloads share one rule: with useDefault, key 50 is read with GetValue and looked up
    /// with GetStyleOrDefault; otherwise GetDirectValue is read and a null result leaves the style
    /// null.
    /// </summary>
    private static Style ResolveCharacterStyle(IParagraphSource source, FontSlot slot, bool useDefault)
    {
        Style style = null;
        FontProperties props = source.GetProperties();
        DocumentBase doc = source.GetDocument();
        object istdValue;
        if (useDefault)
        {
            int istd = (int)props.GetValue(50, slot);
            style = doc.Styles.GetStyleOrDefault(istd, 10);
        }
        else
        {
            istdValue = props.GetDirectValue(50, slot);
            if (istdValue != null)
                style = doc.Styles.FindStyle((int)istdValue, false);
        }
        return style;
    }

    private static Style ResolveCharacterStyle(DocumentBase doc, FontProperties props, FontSlot slot, bool useDefault)
    {
        Style style = null;
        if (useDefault)
        {
            int istd = (int)props.GetValue(50, slot);
            style = doc.Styles.GetStyleOrDefault(istd, 10);
        }
        else
        {
            object istdValue = props.GetDirectValue(50, slot);
            if (istdValue != null)
                style = doc.Styles.FindStyle((int)istdValue, false);
        }
        return style;
    }

    private static bool IsInTable(IParagraphSource source)
    {
        Paragraph paragraph = source.GetParagraph();
        return paragraph != null && paragraph.GetParentTable() != null;
    }

    private static bool IsInTextFrame(IParagraphSource source)
    {
        Paragraph paragraph = source.GetParagraph();
        return paragraph != null && paragraph.IsInTextFrame();
    }

    /// <summary>
    /// Comparisons use reference identity, not value. If the paragraph style has no value, the
    /// character value stands. If the document default is the TrueValue instance, it wins.
    /// Otherwise, matching instances give FalseValue: character TrueValue with style TrueValue
    /// gives FalseValue, and TrueValue with FalseValue gives TrueValue.
    /// </summary>
    private static BoolValueWrapper ResolveToggle(IParagraphSource source, int key, BoolValueWrapper value)
    {
        BoolValueWrapper result = value;
        BoolValueWrapper styleValue = (BoolValueWrapper)GetParagraphStyleValue(source, key);

        if (styleValue != null && value != null)
        {
            BoolValueWrapper defaultValue = (BoolValueWrapper)GetDefaultValue(source, key);
            if (object.ReferenceEquals(defaultValue, BoolValueWrapper.TrueValue))
                result = defaultValue;
            else
                result = object.ReferenceEquals(value, styleValue)
                    ? BoolValueWrapper.FalseValue
                    : BoolValueWrapper.TrueValue;
        }

        return result;
    }

    private static object GetParagraphStyleValue(IParagraphSource source, int key)
    {
        Paragraph paragraph = source.GetParagraph();
        if (paragraph == null)
            return null;

        Style style = paragraph.GetParagraphStyle();
        // For the Normal style and keys 190 or 350, a non-null table-style value takes priority
        // over the style's own value.
        if (style.StyleIdentifier == StyleIdentifier.Normal && IsTableOverridableKey(key))
        {
            object tableValue = GetTableStyleValue(paragraph, key);
            if (tableValue != null)
                return tableValue;
        }

        return style.GetEffectiveValue(key, false);
    }

    private static bool IsTableOverridableKey(int key)
    {
        return key == 190 || key == 350;
    }

    private static object GetTableStyleValue(Paragraph paragraph, int key)
    {
        object value;
        TableStyle tableStyle;
        DocumentBase doc = paragraph.Document;
        Table table = paragraph.GetParentTable();
        if (table == null)
            return null;

        Style paraStyle = paragraph.GetParagraphStyle();
        value = null;
        tableStyle = doc.Styles.FindStyle(table.GetStyleIstd(), false) as TableStyle;
        if (tableStyle == null)
            return null;

        // The table style is consulted only if it is applicable and the paragraph style sets this
        // key directly to 24.
        if (IsTableStyleApplicable(doc, tableStyle) && paraStyle.GetDirectProperties().HasKey(key)
            && (int)paraStyle.GetDirectProperties()[key] == 24)
        {
            // Fallback order: the table style's own store, then its table value, then document
            // defaults.
            value = ((IPropertyStore)tableStyle).GetValue(key);
            if (value == null)
                value = tableStyle.GetTableValue(key, false);
            if (value == null)
                value = doc.Styles.GetDocumentDefaults()[key];
            // A value of 20 for these keys becomes null, so GetParagraphStyleValue falls back to
            // the paragraph style.
            if (IsTableOverridableKey(key) && value != null && (int)value == 20)
                value = null;
        }

        return value;
    }

    private static object GetConditionalTableValue(IParagraphSource source, int key)
    {
        // Callers reach this only after IsInTable confirmed a parent table.
        Table table = source.GetParagraph().GetParentTable();
        object value = null;
        if (source.GetDocument().Styles.FindStyle(table.GetStyleIstd(), false) != null)
        {
            TableStyle tableStyle = table.Style as TableStyle;
            Cell cell = source.GetParagraph().GetParentCell();
            // A value is read only when the table's Style is a TableStyle and the paragraph has a
            // parent cell; otherwise null.
            if (tableStyle != null && cell != null)
                value = tableStyle.GetConditionalValue(key, cell);
        }
        return value;
    }

    private static object GetDefaultValue(IParagraphSource source, int key)
    {
        // Same default chain as the tail of GetPropertyValue, without the text frame step.
        object value = source.GetDocument().Styles.GetDocumentDefaults().GetValue(key);

        if (value == null)
            value = FontProperties.GetDefault(key);

        return value;
    }

    internal static bool IsTableStyleApplicable(DocumentBase doc, TableStyle ts)
    {
        if (ts == null)
            return false;

        // Style id 11 is never applicable.
        if (ts.GetStyleId() == 11)
            return false;

        PartReference reference = doc.GetPackage().Parts.GetRelationships().Find(StringTable2.Lookup(-2077215362));
        // Applicable when the package has no relationship under the looked-up name, or its target
        // equals a second looked-up string.
        return reference == null || reference.Target() == StringTable2.Lookup(-2076847721);
    }

    /// <summary>
    /// These Has* checks pass straight through to the source's property store.
    /// </summary>
    internal static bool HasRowFormat(IParagraphSource source)
    {
        return source.GetProperties().HasRowFormat();
    }

    internal static bool HasCellFormat(IParagraphSource source)
    {
        return source.GetProperties().HasCellFormat();
    }

    internal static bool HasBorderFormat(IParagraphSource source)
    {
        return source.GetProperties().HasBorderFormat();
    }

    internal static bool HasShadingFormat(IParagraphSource source)
    {
        return source.GetProperties().HasShadingFormat();
    }

    internal static bool HasFontFormat(IParagraphSource source)
    {
        return source.GetProperties().HasFontFormat();
    }

    internal static object GetRevisedValue(IPropertyStore store, int key, RevisionsView revisionsView)
    {
        if (store == null)
            return null;

        // A null view value falls back to the raw stored value; toggles are resolved against the
        // same store and key.
        object value = store.GetValueForView(key, revisionsView);
        if (value == null)
            return store.GetRaw(key);

        if (value is BoolValueWrapper toggle)
            return toggle.Resolve(store, key);

        return value;
    }

    internal static object GetOriginalValue(IPropertyStore store, int key)
    {
        return GetRevisedValue(store, key, RevisionsView.Original);
    }

    internal static bool IsToggleOn(IPropertyStore store, int key)
    {
        // Casts the Original-view value, so a non-toggle value throws InvalidCastException.
        return ((BoolValueWrapper)GetOriginalValue(store, key)).IsOn();
    }

    internal static bool HasDirectFormatting(IPropertyStore store)
    {
        // Any non-null value under key 400 counts as direct formatting.
        return store.GetValue(400) != null;
    }

    /// <summary>
    /// Finds the first visible shading that applies to the given properties.
    /// </summary>
    internal static Shading FindShading(IPropertyStore store)
    {
        // The store's own key 370 wins first; each later source is tried only when every earlier
        // one had no fill, and null means none was found.
        Shading shading = (Shading)GetOriginalValue(store, 370);
        if (shading.HasFill())
            return shading;

        // The two branches are exclusive: a store that is both kinds takes the legacy branch only.
        if (store is ILegacyCollection)
        {
            shading = (Shading)((ILegacyCollection)store).GetLength(1460);
            if (shading.HasFill())
                return shading;
        }
        else if (store is IParagraphSource)
        {
            Paragraph paragraph = ((IParagraphSource)store).GetParagraph();
            if (paragraph != null)
            {
                shading = (Shading)((ILegacyCollection)paragraph).GetLength(1460);
                if (shading.HasFill())
                    return shading;

                Shape shape = paragraph.GetParentShape() as Shape;
                // Only DrawingML shapes contribute their fill; shapes in other markup languages
                // are skipped.
                if (shape != null && shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
                {
                    shading = shape.GetFill().GetFillShading(new RenderContext6(shape));
                    if (shading != null && shading.HasFill())
                        return shading;
                }

                if (paragraph.IsInCell)
                {
                    // Cell shading is read only for paragraphs inside a cell, after the paragraph
                    // and shape checks.
                    shading = (Shading)((IItemAccessor)paragraph.GetParentCell()).GetItem(3170);
                    if (shading.HasFill())
                        return shading;
                }

                if (paragraph.Document.BackgroundShape != null)
                {
                    // The document background is the last fallback before returning null.
                    shading = paragraph.Document.BackgroundShape.GetFill().GetFillShading(null);
                    if (shading != null && shading.HasFill())
                        return shading;
                }
            }
        }

        return null;
    }
}
