/*
 * Holds three small helpers: a label provider that formats a closing tag from a level and the
 * stored end map, a plain exception type, and a loader that builds a ResourceHandle from a block's
 * declarations.
 */
using System;

internal sealed class PageLabelFormatter : ILabelProvider
{
    readonly string endMap;

    public PageLabelFormatter(string endMap)
    {
        this.endMap = endMap;
    }

    public string GetFullClosingTag(int level) => string.Format(StringTable.Lookup(678683568), level, endMap);
}

internal class ProcessingException : Exception
{
    public ProcessingException() : base()
    {

    }

    public ProcessingException(string message) : base(message)
    {

    }
}

internal static class ResourceLoader3
{
    internal static ResourceHandle LoadResource(BlockLocator viewablePage)
    {
        var cachedHtml = NonBlankText.Join(viewablePage.GetDeclarations());
        // Returns null when joining the declarations yields null; otherwise the handle is built
        // from the joined text and then has the same declarations applied to it.
        if (cachedHtml == null)
        {
            return null;
        }

        var document = new ResourceHandle(cachedHtml);
        CssTreeBuilder.ApplyDeclarations(viewablePage.GetDeclarations(), document, null);
        return document;
    }
}
