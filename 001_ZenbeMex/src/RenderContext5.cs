/// <summary>
/// Bundles text content, a frame, base styles, a base paragraph format, color options and a scale
/// for rendering. The style set and paragraph format are built lazily on first request. Each is
/// taken from the content, or created new when there is no content, then combined with the base
/// value and cached for later calls.
/// </summary>
internal sealed class RenderContext5
{
    internal RenderContext5(ShapeTextContent textContent, ChartFrame chartFrame, BorderSet6 borders, ParagraphFormat4 paragraphFormat, ColorFormat colorFormat, float scaleFactor)
    {
        content = textContent;
        frame = chartFrame;
        baseStyles = borders;
        baseTable = paragraphFormat;
        renderOptions = colorFormat;
        scale = scaleFactor;
    }
    internal float GetScale()
    {
        return scale;
    }
    internal BorderSet6 GetStyles()
    {
        if (styles == null)
        {
            // Built only once, so later changes to the content are not reflected after the first
            // call.
            styles = content != null ? content.GetTextRunFormat() : new BorderSet6();
            styles.ebar(baseStyles);
        }
        return styles;
    }
    internal ParagraphFormat4 GetTable()
    {
        if (table == null)
        {
            table = content != null ? content.GetPrimaryParagraph().ccrg() : new ParagraphFormat4();
            table.CopyFrom(baseTable);
        }

        return table;
    }
    internal ChartDefaults GetOwner()
    {
        // With no content there is no owner format, so null is returned.
        if (content == null)
        {
            return null;
        }

        return content.GetFormat();
    }
    internal ChartFrame GetParagraphContext()
    {
        return frame;
    }
    internal ShapeTextContent GetDocument()
    {
        return content;
    }
    internal ColorFormat GetRenderOptions()
    {
        return renderOptions;
    }

    private BorderSet6 styles;
    private ParagraphFormat4 table;
    private readonly ShapeTextContent content;
    private readonly ChartFrame frame;
    private readonly BorderSet6 baseStyles;
    private readonly ParagraphFormat4 baseTable;
    private readonly ColorFormat renderOptions;
    private readonly float scale;
}
