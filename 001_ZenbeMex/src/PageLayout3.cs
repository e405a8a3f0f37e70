/*
 * Holds the font factory and glyph shaper it is given. It also builds one eak from the page size,
 * content rectangle and frame options at construction, then hands that same instance out from
 * GetLayoutSpacing.
 */
using System.Drawing;

internal sealed class PageLayout3 : ITextRenderContext
{
    readonly IFontFactory fontFactory;
    readonly IGlyphShaper glyphShaper;
    readonly eak layoutSpacing;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageLayout3"/> class.
    /// </summary>
    public PageLayout3(SizeF pageSize, RectangleF pageContentRect, TextFrameData options, IFontFactory EMFToChartTransform, IGlyphShaper chartCurrentTransform)
    {
        this.fontFactory = EMFToChartTransform;
        this.glyphShaper = chartCurrentTransform;
        this.layoutSpacing = new eak(pageSize, pageContentRect, options);
    }

    /// <summary>
    /// A new LineWrapper over this context is created on each call. Callers that need a single
    /// wrapper must keep the one they receive.
    /// </summary>
    public IRunCollector GetFontFamily()
    {
        return new LineWrapper(this);
    }

    public ILayoutSpacing GetLayoutSpacing()
    {
        return layoutSpacing;
    }

    public IFontFactory GetFontFactory()
    {
        return fontFactory;
    }

    public IGlyphShaper GetGlyphShaper()
    {
        return glyphShaper;
    }
}
