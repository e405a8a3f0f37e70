/*
 * Stores an OCR area, an event handler, page-preview settings, a layout flag and a language, all
 * given at construction. Because the setters are private, these values are fixed after
 * construction. Each BuildOptions call turns them into a new OcrOptions.
 */
using System.Drawing;

sealed class OcrOptionsBuilder
{
    private GalnoRas.Parser.Data.Rectangle area;

    private GalnoRas.Parser.Options.OcrEventHandler ocrHandler;

    private bool preserveLayout;

    private GalnoRas.Parser.Options.Language language;

    /// <summary>
    /// Kept as the settings object rather than its options, so CreateOptions runs only when
    /// BuildOptions is called.
    /// </summary>
    private PagePreviewSettings source;

    public OcrOptionsBuilder(GalnoRas.Parser.Data.Rectangle area, GalnoRas.Parser.Options.OcrEventHandler ocrHandler, PagePreviewSettings source, bool preserveLayout, GalnoRas.Parser.Options.Language language)
    {
        SetArea(area);
        SetOcrHandler(ocrHandler);
        SetSource(source);
        SetPreserveLayout(preserveLayout);
        SetLanguage(language);
    }

    public GalnoRas.Parser.Options.OcrOptions BuildOptions()
    {
        // Source().CreateOptions() runs on every call, so the settings must be non-null here, and
        // each call asks them for options again.
        GalnoRas.Parser.Options.OcrOptions ocrOptions = new GalnoRas.Parser.Options.OcrOptions(this.Area(), this.OcrHandler(), this.Source().CreateOptions(), this.PreserveLayout());
        // Language is applied as a property after the four-argument constructor, not passed to it.
        ocrOptions.Language = this.Language();
        return ocrOptions;
    }

    public GalnoRas.Parser.Data.Rectangle Area()
    {
        return area;
    }

    private void SetArea(GalnoRas.Parser.Data.Rectangle value)
    {
        area = value;
    }

    public GalnoRas.Parser.Options.OcrEventHandler OcrHandler()
    {
        return ocrHandler;
    }

    private void SetOcrHandler(GalnoRas.Parser.Options.OcrEventHandler value)
    {
        ocrHandler = value;
    }

    public bool PreserveLayout()
    {
        return preserveLayout;
    }

    private void SetPreserveLayout(bool value)
    {
        preserveLayout = value;
    }

    public GalnoRas.Parser.Options.Language Language()
    {
        return language;
    }

    private void SetLanguage(GalnoRas.Parser.Options.Language value)
    {
        language = value;
    }

    public PagePreviewSettings Source()
    {
        return source;
    }

    private void SetSource(PagePreviewSettings value)
    {
        source = value;
    }
}
