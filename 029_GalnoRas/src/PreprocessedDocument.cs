/*
 * Adds syntax highlighting to a plain-text paginator. ProcessText sends the text through one of
 * two renderers, but only when the file type has a registered definition. GetBreakMarkup builds
 * extra markup only when isSpecialCss is set. In both methods HasResourceServices picks the
 * template renderer's path.
 */
using System.IO;
using System.Text;
using GalnoRas.Viewer;

internal sealed class PreprocessedDocument : PlainTextPaginator
{
    /// <summary>
    /// Both renderers are created once per document with null arguments and are reused on every
    /// call.
    /// </summary>
    private readonly TemplateRenderer templateRenderer = new TemplateRenderer(null, null);

    private readonly SegmentRenderer segmentRenderer = new SegmentRenderer(null, null);

    #region Constructors and destructor

    public PreprocessedDocument(Stream stream,
            string name,
            FileType format,
            QuavaLioptions options,
            Encoding encoding = null)
        : base(stream, name, format, options, encoding)
    {
    }

    #endregion Constructors and destructor

    #region Helper method

    /// <summary>
    /// Gets a value indicating whether a syntax definition exists
    /// for the file type.
    /// </summary>
    private bool HasSyntaxDefinition()
    {
        return SyntaxHighlighterRegistry.HasDefinition(this.fileType);
    }

    protected override string ProcessText(string text)
    {
        if (this.HasSyntaxDefinition())
        {
            IEntry definition = SyntaxHighlighterRegistry.FindDefinition(this.fileType);
            // With resource services the template renderer is used; otherwise the segment renderer
            // produces the string.
            text = this.HasResourceServices()
                ? this.templateRenderer.Render(text, definition)
                : this.segmentRenderer.RenderToString(text, definition);
        }

        return text;
    }

    protected override string GetBreakMarkup(bool isSpecialCss = false, bool emailMode = false)
    {
        if (isSpecialCss)
        {
            // The looked-up font markup is added only when no syntax definition exists for the
            // file type.
            string fonts = this.HasSyntaxDefinition()
                ? string.Empty
                : StringTable.Lookup(678705833);

            string emailApi = this.HasResourceServices()
                ? this.templateRenderer.DescribeEntries()
                : string.Empty;

            if (!emailMode)
            {
                return StringTable.Lookup(678705847) + fonts + StringTable.Lookup(678705901) + emailApi;
            }

            return StringTable.Lookup(678705723) + fonts + StringTable.Lookup(678705681) + emailApi;
        }

        // Without isSpecialCss the result is empty, whatever emailMode says.
        return string.Empty;
    }

    #endregion Helper method
}
