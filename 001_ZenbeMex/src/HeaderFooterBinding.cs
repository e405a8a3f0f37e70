/*
 * Pairs a story with its header or footer type and its section. It also carries a processed flag
 * that starts false and can only be set to true, through MarkProcessed.
 */
using ZenbeMex;

internal sealed class HeaderFooterBinding
{
    private readonly ListContext story;
    private readonly HeaderFooterType type;
    private readonly Section section;
    /// <summary>
    /// Mutable, unlike the other fields, and never reset once MarkProcessed has run.
    /// </summary>
    private bool processed;

    internal HeaderFooterBinding(ListContext part, HeaderFooterType type, Section section)
    {
        story = part;
        this.type = type;
        this.section = section;
    }

    internal void MarkProcessed()
    {
        SetProcessed(true);
    }

    internal ListContext GetStory()
    {
        return story;
    }

    internal HeaderFooterType GetHeaderFooterType()
    {
        return type;
    }

    internal Section GetSection()
    {
        return section;
    }

    internal bool IsProcessed()
    {
        return processed;
    }

    private void SetProcessed(bool value)
    {
        processed = value;
    }
}
