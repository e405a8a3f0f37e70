/*
 * Merges several Visio sources into one document and returns it as a stream in the requested
 * format. The first source is opened as the target and emptied of its pages. Then every source,
 * including the first, is opened again, and the pages selected from it are collected. Those pages
 * are renumbered and appended to the target. All opened documents stay alive until the result has
 * been produced and are disposed in the finally block.
 */
using System;
using System.Collections.Generic;
using Aspose.Diagram;

internal sealed class DiagramMerger : DocumentMergerBase, IStreamProvider3
{
    public System.IO.Stream MergeWorkbooks(List<SourceItem> sources, DocumentFormat format)
    {
        // An empty sources list fails here, because indexing element 0 throws.
        DiagramLoader3 loader = new DiagramLoader3(sources[0].vkm(), sources[0].vkn());
        VisioDocument target = new VisioDocument(sources[0].vkk(), loader, true);
        List<VisioDocument> openedSources = new List<VisioDocument>();
        try
        {
            // Removing from the last index backwards keeps the remaining indices valid while the
            // collection shrinks.
            for (int index = target.resource.Pages.Count - 1; index >= 0; index--)
            {
                Aspose.Diagram.Page existing = target.resource.Pages[index];
                target.resource.Pages.Remove(existing);
            }

            List<Aspose.Diagram.Page> pages = new List<Aspose.Diagram.Page>();
            for (int sourceIndex = 0; sourceIndex < sources.Count; sourceIndex++)
            {
                loader = new DiagramLoader3(sources[sourceIndex].vkm(), sources[sourceIndex].vkn());
                VisioDocument source = new VisioDocument(sources[sourceIndex].vkk(), loader, false);
                openedSources.Add(source);
                // vkl receives the source's page count and yields 1-based page numbers, so each
                // one is decremented before indexing.
                foreach (int pageNumber in sources[sourceIndex].vkl(source.resource.Pages.Count))
                {
                    pages.Add(source.resource.Pages[pageNumber - 1]);
                }
            }

            for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
            {
                Aspose.Diagram.Page page = pages[pageIndex];
                // IDs are reassigned sequentially from 0, so pages coming from different sources
                // cannot keep clashing IDs.
                page.ID = pageIndex;
                target.resource.Pages.Add(page);
            }

            DocumentMergerBase.ahdv(target.resource);
            return DocumentMergerBase.ahdv(target.resource, format);
        }
        finally
        {
            ((IDisposable)target).Dispose();
            // Source documents are disposed only after saving, because the target now holds pages
            // taken from them.
            foreach (VisioDocument opened in openedSources)
            {
                ((IDisposable)opened).Dispose();
            }
        }
    }
}
