/*
 * Writes one page of the loader's payload to a stream per call, building a page set for that page
 * and passing it to a lazily created HtmlResourceSaver.
 */
using System.IO;
using ZenbeMex.Saving;

internal sealed class PageImageExporter2 : HtmlResourceViewBase
{
    private readonly WordDocumentLoader loader;
    private HtmlResourceSaver saver;

    private WordDocumentLoader GetLoader()
    {
        return loader;
    }

    private HtmlResourceSaver GetSaver()
    {
        // Created on first use and reused for every later page, so all pages share one saver
        // instance.
        if (saver == null)
        {
            saver = CreateSaver();
        }
        return saver;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        // The page set is built from the HTML options, the payload's total page count and the
        // requested page number.
        PageSet pageSet = PageSetFactory.CreatePageSet(htmlOptions, GetLoader().Payload().PageCount, pageNumber);
        GetSaver().SavePage(pageNumber, pageSet, stream);
    }

    private HtmlResourceSaver CreateSaver()
    {
        return new HtmlResourceSaver(
            GetLoader().Payload(),
            htmlOptions,
            GetResourceHandler(),
            resources,
            resourceUrls,
            GetLoader().CreateSavingCallback());
    }
}
