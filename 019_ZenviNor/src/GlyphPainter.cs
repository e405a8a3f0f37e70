/// <summary>
/// Turns a TextFont2 into TextFormatSpec entries appended to the inherited itemCache, each with
/// pitch 1, a font index looked up by font name and a size of the font size times 0.32. DrawStroke
/// scales that size by the source document's font scale. DrawScaledStroke scales it by a uniform
/// positive scale and, for unequal or negative scales, also appends a PairedFloatSetting holding a
/// width and a height.
/// </summary>
internal sealed class GlyphPainter : DocumentTableBase
{
    internal TextMeasurer2 pathGeometry;

    public GlyphPainter(IRenderContext xDocTemplate)
        : base(xDocTemplate)
    {
        pathGeometry = new TextMeasurer2();
    }

    public void DrawStroke(TextFont2 font)
    {
        // A size-10 font gives 3.2; a document font scale of 1.5 makes it 4.8, and a scale of
        // exactly 1 leaves it unchanged.
        float num = font.GetSize() * 0.32f;
        if (sourceDocument.GetFont().GetScale() != 1f)
        {
            num *= sourceDocument.GetFont().GetScale();
        }

        var spec = new TextFormatSpec();
        spec.SetValue(num);
        var num2 = CharsetLookup.FindKeyByName(font.GetFontName());
        spec.SetPitch(1);
        spec.SetFontIndex(num2);
        spec.SetBold(font.IsItalic());
        spec.SetItalic(font.IsBold());
        spec.IsEnabled = true;
        itemCache.Add(spec);
    }

    public void DrawScaledStroke(TextFont2 font, float firstSchemeScaleX, float firstSchemeScaleY)
    {
        var spec = new TextFormatSpec();
        spec.SetPitch(1);
        spec.SetValue(font.GetSize() * 0.32f);
        float num;
        // Only equal positive scales other than 1 resize the spec: size 10 with both scales at 2
        // gives 6.4, while 1, 0 or a negative scale leaves 3.2.
        if (firstSchemeScaleX == firstSchemeScaleY)
        {
            num = firstSchemeScaleX;
            if (num != 1f && num > 0f)
            {
                spec.SetValue(font.GetSize() * num * 0.32f);
            }
        }

        var num2 = CharsetLookup.FindKeyByName(font.GetFontName());
        spec.SetFontIndex(num2);
        spec.SetBold(font.IsItalic());
        spec.SetItalic(font.IsBold());
        spec.IsEnabled = true;
        itemCache.Add(spec);
        // Unequal scales, or equal negative ones, also get a separate width and height setting.
        if (firstSchemeScaleX != firstSchemeScaleY || (firstSchemeScaleX == firstSchemeScaleY && firstSchemeScaleX < 0f))
        {
            var regularFont = FontRegistry2.GetInstance().CreateFont(font.GetFontName(), font.GetSize(), FontStyle3.Regular);
            var measuredFont = FontCache2.LoadFont(regularFont, new TempFileManager(), UnitKind.Point);
            new TextMeasurer().MeasureCharWidth(' ', measuredFont);
            // Width uses the 'm' advance of a regular-style copy of the font times scaleX, and
            // height uses the font size times scaleY. Both are multiplied by 0.32, converted from
            // points to millimeters, multiplied by 0.75 and divided by 10.
            var num3 = LayoutMath.PointsToMillimeters(regularFont.GetCharWidth('m') * firstSchemeScaleX * 0.32f) * 0.75f / 10f;
            var num4 = LayoutMath.PointsToMillimeters(font.GetSize() * firstSchemeScaleY * 0.32f) * 0.75f / 10f;
            var scaleSetting = new PairedFloatSetting();
            scaleSetting.SetFirstValue(num3);
            scaleSetting.SetValue(num4);
            scaleSetting.IsEnabled = true;
            itemCache.Add(scaleSetting);
        }
    }
}
