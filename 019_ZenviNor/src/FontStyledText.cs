/// <summary>
/// Adapts a source whose GetBounds() result must be a SourceAdapter2, exposing its subtitle, title
/// and footer as the description, title and name. The document, page lookup, render and item
/// operations throw FeatureNotSupportedException, and SetDocument ignores its argument. GetTemplate
/// derives a font style from the footer text and the horizontal offset.
/// </summary>
internal sealed class FontStyledText : DocumentAdapter
{
    internal override GraphicsState3 GetDocument()
    {
        throw new FeatureNotSupportedException(ResourceStrings2.GetString(-923705971));
    }

    internal override void SetDocument(GraphicsState3 document)
    {
    }

    public override IEntryTable GetPalette()
    {
        return base.GetPalette();
    }

    public override string GetDescription()
    {
        return ((SourceAdapter2) GetBounds()).GetSubtitle();
    }

    public override string GetTitle()
    {
        return ((SourceAdapter2) GetBounds()).GetTitle();
    }

    public override string GetName()
    {
        return ((SourceAdapter2) GetBounds()).GetFooter();
    }

    public override FontStyle2 GetTemplate()
    {
        return GetFontStyle();
    }

    public override int GetCount()
    {
        // A null palette yields 0; otherwise the palette must be a FontCharMap, and its property
        // count is returned.
        if (GetPalette() == null)
        {
            return 0;
        }

        return ((FontCharMap) GetPalette()).GetProperties().GetCount();
    }

    public override DrawingModel FindPageByName(string name, TransformSettings settings)
    {
        throw new FeatureNotSupportedException(ResourceStrings2.GetString(-923705971));
    }

    public override DrawingModel Render(EquatableKey key, TransformSettings settings)
    {
        throw new FeatureNotSupportedException(ResourceStrings2.GetString(-923705971));
    }

    public override EquatableKey[] GetItems()
    {
        throw new FeatureNotSupportedException(ResourceStrings2.GetString(-923705971));
    }

    private FontStyle2 GetFontStyle()
    {
        FontStyle2 style = 0;
        string fontName = ((SourceAdapter2) GetBounds()).GetFooter();
        double slant = ((SourceAdapter2) GetBounds()).GetOffsetX();

        // With a null footer no test runs, so even a nonzero offset yields Regular.
        if (fontName != null)
        {
            string lowerName = fontName.ToLower();

            if (lowerName.IndexOf(ResourceStrings2.GetString(-923398808)) != -1)
            {
                style |= FontStyle2.Bold;
            }

            // Any nonzero offset counts, so 12.0 with a footer lacking both substrings still gives
            // Italic. The substring tests run on the lowercased footer.
            if (slant != 0d
                || lowerName.IndexOf(ResourceStrings2.GetString(-923398787)) != -1
                || lowerName.IndexOf(ResourceStrings2.GetString(-923465388)) != -1)
            {
                style |= FontStyle2.Italic;
            }
        }

        // Regular is used only when neither flag was set, so Bold and Italic can combine.
        if (style == 0)
        {
            style = FontStyle2.Regular;
        }

        return style;
    }
}
