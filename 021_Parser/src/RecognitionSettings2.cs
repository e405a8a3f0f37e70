/*
 * Carries the settings for one recognition pass: the area, a primary and a fallback quality mode,
 * an optional threshold, a deskew flag, the languages and a page context. Every value is fixed at
 * construction except the page context, which SetPageContext can replace later.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System.Collections.Generic;


internal sealed class RecognitionSettings2
{
    private readonly Rectangle area;
    private readonly QualityMode primaryQuality;
    private readonly QualityMode fallbackQuality;
    /// <summary>
    /// Nullable, so callers can tell no threshold apart from any real value, including zero.
    /// </summary>
    private readonly float? threshold;
    private readonly bool deskew;
    private PagePreviewSettings pageContext;
    private readonly IReadOnlyList<string> languages;
    public RecognitionSettings2(Rectangle area, QualityMode primaryQuality, QualityMode fallbackQuality, float? threshold, bool deskew, PagePreviewSettings pageContext, IReadOnlyList<string> languages)
    {
        this.area = area;
        this.primaryQuality = primaryQuality;
        this.fallbackQuality = fallbackQuality;
        this.threshold = threshold;
        this.deskew = deskew;
        // Routed through the setter, so construction and later replacement store the value the
        // same way.
        SetPageContext(pageContext);
        // The list reference is stored as given, not copied, so changes made to the caller's
        // underlying list show up here.
        this.languages = languages;
    }
    public Rectangle GetArea() { return area; }
    public QualityMode GetPrimaryQuality() { return primaryQuality; }
    public QualityMode GetFallbackQuality() { return fallbackQuality; }
    public float? GetThreshold() { return threshold; }
    public bool GetDeskew() { return deskew; }
    public PagePreviewSettings GetPageContext() { return pageContext; }
    public void SetPageContext(PagePreviewSettings pageContext) => this.pageContext = pageContext;
    public IReadOnlyList<string> GetLanguages() { return languages; }
}
