/*
 * Writes one page of the viewer's document to a stream through a saver that is created on first
 * use and reused for later pages. Each write builds a page set from the HTML options and the
 * document's page count, updates the document fields according to the options, and then saves the
 * page.
 */
using System.IO;

using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class PageImageExporter : HtmlResourceViewBase
{
    private readonly WordDocumentViewer viewer;
    private HtmlResourceSaver saver;

    private WordDocumentViewer GetViewer()
    {
        return viewer;
    }

    private HtmlResourceSaver GetSaver()
    {
        // The saver captures the options, resources and callback as they are at first use; later
        // pages reuse that same saver.
        if (saver == null)
        {
            saver = CreateSaver();
        }

        return saver;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        PageSet pageSet = PageSetFactory.CreatePageSet(htmlOptions, GetViewer().Payload().PageCount, pageNumber);
        // Fields are updated on every write, before the save, so each saved page reflects the
        // UpdateFields setting.
        GetViewer().UpdateDocumentFields(htmlOptions.WordProcessingOptions.UpdateFields);
        GetSaver().SavePage(pageNumber, pageSet, output);
    }

    private HtmlResourceSaver CreateSaver()
    {
        return new HtmlResourceSaver(GetViewer().Payload(), htmlOptions, GetResourceHandler(), resources, resourceUrls, GetViewer().CreateSavingCallback());
    }
}
