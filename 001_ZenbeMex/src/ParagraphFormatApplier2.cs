using ZenbeMex;

/// <summary>
/// Converts legacy paragraph formatting into ParagraphFormat. The shared properties are applied
/// first, and the subclass hook runs last so it can override them.
/// </summary>
internal abstract class ParagraphFormatApplier2
{
    private readonly BorderResolver borderResolver;

    protected abstract void ApplyParagraphFormat(ParagraphFormat contextPara, DocumentStyleWriter source);

    protected abstract void ApplyStoredFormat(ParagraphFormat contextPara, PropertyBag2 source);        

    protected ParagraphFormatApplier2(BorderResolver resolver) 
    {
        borderResolver = resolver;
    }

    /// <summary>
    /// Applies an existing document's formatting onto another document paragraph format.
    /// </summary>
    /// <param name="paragraphFormat">The paragraph format to update</param>
    /// <param name="source">The formats of another document that will be converted.</param>
    internal void ApplyBidiAndParagraph(ParagraphFormat paragraphFormat, DocumentStyleWriter source)
    {
        // Bidi is changed only when the source states a direction; with None, the existing value
        // is kept.
        if (source.GetTopFrame().Direction != BorderKindEnum.None)
            paragraphFormat.Bidi = (source.GetTopFrame().Direction == BorderKindEnum.RightToLeft);

        PropertyBag2 aspose5Formatting = source.GetTopAttributes();

        ParagraphPropertyHelper.Apply(aspose5Formatting, paragraphFormat, borderResolver);
        // Must run after Bidi is set, because the alignment is resolved against the current Bidi
        // value.
        ParagraphAlignmentHelper.ApplyAlignment(aspose5Formatting, paragraphFormat.Bidi, paragraphFormat);
        ApplyProperties(paragraphFormat, aspose5Formatting);
        ApplyShading(paragraphFormat, new ShadingInfo(source.GetEventSnapshot().GetShadingSource()));
        this.ApplyParagraphFormat(paragraphFormat, source);
    }

    /// <summary>
    /// Applies an existing document's formatting onto another document paragraph format.
    /// </summary>
    /// <param name="paragraphFormat">The paragraph format to update</param>
    /// <param name="aspose5Formatting">The formats of another document that will be converted.</param>
    internal void ApplyStoredProperties(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        // This path has no direction information, so alignment is always resolved as
        // left-to-right, and no border resolver is used.
        ParagraphPropertyHelper.Apply(aspose5Formatting, paragraphFormat);
        ParagraphAlignmentHelper.ApplyAlignment(aspose5Formatting, false, paragraphFormat);
        ApplyProperties(paragraphFormat, aspose5Formatting);
        ApplyShading(paragraphFormat, new ShadingInfo(aspose5Formatting));
        this.ApplyStoredFormat(paragraphFormat, aspose5Formatting);
    }

    /// <summary>
    /// Returns null when the key is absent, so callers can leave the target property unchanged.
    /// </summary>
    protected static Value2 FindProperty(PropertyBag2 aspose5Formatting, string key)
    {
        PropertyValue e = aspose5Formatting[key];
        if (e == null)
            return null;

        return e.GetRawValue().ToValue();
    }

    /// <summary>
    /// The general reader runs last, so any property it sets wins over the specific steps before
    /// it.
    /// </summary>
    private static void ApplyProperties(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        ApplyBorderWidths(paragraphFormat, aspose5Formatting);
        ApplyKeepTogether(paragraphFormat, aspose5Formatting);
        ApplyPageBreakBefore(paragraphFormat, aspose5Formatting);
        ApplyKeepWithNext(paragraphFormat, aspose5Formatting);
        ApplyWidowControl(paragraphFormat, aspose5Formatting);
        ApplyOrphanControl(paragraphFormat, aspose5Formatting);
        ApplyTextOrientation(paragraphFormat, aspose5Formatting);
        ApplyFirstLineIndent(paragraphFormat, aspose5Formatting);
        ApplyBaselineAlignment(paragraphFormat, aspose5Formatting);
        ApplyReaderFormat(paragraphFormat, aspose5Formatting);
    }

    private static void ApplyBorderWidths(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        ApplyBorderWidth(StringTable.GetString(1247612277), BorderType.Top, paragraphFormat, aspose5Formatting);
        ApplyBorderWidth(StringTable.GetString(1247615957), BorderType.Right, paragraphFormat, aspose5Formatting);
        ApplyBorderWidth(StringTable.GetString(1247612290), BorderType.Bottom, paragraphFormat, aspose5Formatting);
        ApplyBorderWidth(StringTable.GetString(1247615987), BorderType.Left, paragraphFormat, aspose5Formatting);
    }

    private static void ApplyBorderWidth(string borderKey, BorderType borderType, ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, borderKey);

        if (value == null)
            return;

        double widthInPoint = BorderHelper2.GetLineWidth(value);

        // double.MinValue from GetLineWidth means no usable width, and the border keeps its
        // current width.
        if (!MathUtil.AreEqual(widthInPoint, double.MinValue))
            paragraphFormat.Borders[borderType].SetWidthInternal(widthInPoint);
    }

    private static void ApplyKeepTogether(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247612227));

        if (value == null)
            return;

        // Any stored value other than the matching symbol clears KeepTogether rather than leaving
        // it as it was.
        paragraphFormat.KeepTogether = value.MatchesValue(Value2.TextSymbol010);
    }

    private static void ApplyPageBreakBefore(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247612251));

        if (value == null)
            return;

        // A present key with any other value turns PageBreakBefore off.
        paragraphFormat.PageBreakBefore = value.MatchesValue(Value2.TextSymbol026);
    }

    private static void ApplyKeepWithNext(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247103370));

        if (value == null)
            return;

        paragraphFormat.KeepWithNext = value.MatchesValue(Value2.TextSymbol010);
    }

    private static void ApplyWidowControl(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247612304));

        if (value == null)
            return;

        // Only one of these keys can be used in Word, so they are mutually exclusive. Silently here to avoid
        // extra if() - and as long as the value set is zero, it does not matter which key actually lead to it.
        if (value.GetKind() == ValueKind4.Number)
            paragraphFormat.WidowControl = (value.GetNumber() > 0);
    }

    private static void ApplyOrphanControl(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247612093));

        if (value == null)
            return;

        // Only one of these keys can be used in Word, so they are mutually exclusive. Silently here to avoid
        // extra if() - and as long as the value set is zero, it does not matter which key actually lead to it.
        if (value.GetKind() == ValueKind4.Number)
            paragraphFormat.WidowControl = (value.GetNumber() > 0);
    }

    private static void ApplyTextOrientation(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247614527));

        if (value == null)
            return;

        // Non-text values are ignored, and the current orientation is kept.
        if (value.GetKind() == ValueKind4.Text) // check type to prevent errors
            paragraphFormat.SetTextOrientation(BorderHelper2.ParseTextOrientation(((EncodableObject)value).GetText()));
    }

    private static void ApplyFirstLineIndent(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        // Line indent is suppressed when style implies the part of the list. 
        if (paragraphFormat.IsListItem)
            return;

        // This is the most prioritized setting.
        double width = aspose5Formatting.GetLength(StringTable.GetString(1247612111));

        if (MathUtil.IsUndefined(width))
        {
            // If it is missing then check the percent setting.
            double percent = aspose5Formatting.GetPercent(StringTable.GetString(1247612111));
            if (!MathUtil.IsUndefined(percent))
                width = percent * 612.0 / 100.0;
        }

        if (!MathUtil.IsUndefined(width))
        {
            // Round-tripping through twips snaps the indent to a whole twip. The short cast limits
            // it to what fits in 16 bits.
            width = UnitConverter4.FromTwips((short)UnitConverter4.ToTwips(width));

            paragraphFormat.FirstLineIndent = width;
        }
    }

    private static void ApplyShading(ParagraphFormat paragraphFormat, ShadingInfo shd)
    {
        // Shading is touched only when the source defines some; otherwise the existing shading is
        // kept.
        if (shd.HasShading())
        {
            shd.ApplyTo(paragraphFormat.Shading);
        }            
    }
    
    private static void ApplyBaselineAlignment(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        Value2 value = FindProperty(aspose5Formatting, StringTable.GetString(1247612037));
        if (value == null)
            return;

        if (value.GetKind() == ValueKind4.Text) // check type to prevent errors
            paragraphFormat.BaselineAlignment = BorderHelper2.ParseBaseline(((EncodableObject)value).GetText());
    }

    private static void ApplyReaderFormat(ParagraphFormat paragraphFormat, PropertyBag2 aspose5Formatting)
    {
        ParagraphFormatReader.ApplyParagraphFormat(aspose5Formatting, paragraphFormat);
    }
}
