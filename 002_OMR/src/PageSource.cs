/*
 * Supplies one fixed OMR page to every request: either the first page of a template document,
 * which throws if the document has no pages, or a page given directly.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.OMRFile;

internal sealed class PageSource : PageSourceBase
{
    private OmrPage page;

    internal PageSource(TemplateDocument mis)
    {
        if(mis is null || mis.Pages is null || mis.Pages.Count == 0)
        {
            throw new InvalidConfigurationException("No pages were found.");
        }
        page = mis.Pages[0];
    }

    internal PageSource(OmrPage page)
    {
       this.page = page;
    }

    public OmrPage? Resolve(PageRequest request)
    {
       // The request is not examined, and the same stored page is returned each time.
       return page;
    }
}
