/*
 * Splits a diagram into several documents and returns each one as a saved stream entry. Both split
 * methods open the source once. For every part, they open the same stream again as a target,
 * remove all of its pages, add the chosen source pages renumbered from 0, and save the target
 * through CreateEntry. Without a license, parts after the third are skipped, so at most 3 entries
 * are returned.
 */
using Aspose.Diagram;
using System.Collections.Generic;

internal sealed class VisioPageMerger : PageSplitter
{
    protected override EntryCollectionHolder SplitByLines(System.IO.Stream stream, DocumentFormat loadOptions, string password, int[] pagesAmounts)
    {
        EntryCollectionHolder result = new EntryCollectionHolder();
        DiagramLoader3 loader = new DiagramLoader3(loadOptions, password);
        using (VisioDocument document = new VisioDocument(stream, loader, true))
        {
            // Consecutive split points bound each part: part i covers the zero-based pages from
            // array[i-1] up to array[i]-1.
            int[] array = PageSplitter.BuildInclusiveSplitPoints(pagesAmounts, document.GetEntryCount());
            for (int i = 1; i < array.Length; i++)
            {
                // This uses continue, not break, so the loop runs on but adds nothing once 3
                // entries exist.
                if (result.GetEntries().Count >= 3 && !GalnoRas.Merger.License.IsLicensed)
                {
                    continue;
                }

                loader = new DiagramLoader3(loadOptions, password);
                VisioDocument target = new VisioDocument(stream, loader, true);
                List<Page> list = new List<Page>();
                for (int j = array[i - 1]; j < array[i]; j++)
                {
                    Page page = document.resource.Pages[j];
                    list.Add(page);
                }

                // Pages are removed from the last index down, so each removal leaves the indexes
                // still to be visited unchanged.
                for (int num = target.resource.Pages.Count - 1; num >= 0; num--)
                {
                    Page removed = target.resource.Pages[num];
                    target.resource.Pages.Remove(removed);
                }

                for (int k = 0; k < list.Count; k++)
                {
                    Page page = list[k];
                    // IDs restart at 0 in each target, in the order the pages were chosen.
                    page.ID = k;
                    target.resource.Pages.Add(page);
                }

                StreamContext entry = CreateEntry(target.resource, loadOptions);
                result.GetEntries().Add(entry);
            }
        }

        return result;
    }

    protected override EntryCollectionHolder SplitByPages(System.IO.Stream stream, DocumentFormat loadOptions, string password, int[] pagesNumbers)
    {
        EntryCollectionHolder result = new EntryCollectionHolder();
        DiagramLoader3 loader = new DiagramLoader3(loadOptions, password);
        using (VisioDocument document = new VisioDocument(stream, loader, true))
        {
            foreach (int num in pagesNumbers)
            {
                if (result.GetEntries().Count >= 3 && !GalnoRas.Merger.License.IsLicensed)
                {
                    continue;
                }

                loader = new DiagramLoader3(loadOptions, password);
                VisioDocument target = new VisioDocument(stream, loader, true);
                List<Page> list = new List<Page>();
                // pagesNumbers count from 1, and each number yields one single-page entry.
                Page page = document.resource.Pages[num - 1];
                list.Add(page);
                for (int num2 = target.resource.Pages.Count - 1; num2 >= 0; num2--)
                {
                    Page removed = target.resource.Pages[num2];
                    target.resource.Pages.Remove(removed);
                }

                for (int k = 0; k < list.Count; k++)
                {
                    page = list[k];
                    page.ID = k;
                    target.resource.Pages.Add(page);
                }

                StreamContext entry = CreateEntry(target.resource, loadOptions);
                // The entry records the source page number it was made from.
                entry.SetLength(num);
                result.GetEntries().Add(entry);
            }
        }

        return result;
    }

    private StreamContext CreateEntry(Aspose.Diagram.Diagram document, DocumentFormat loadOptions)
    {
        Aspose.Diagram.Diagram diagram = document;
        DocumentFormat format = loadOptions;
        // The target is saved in the same format it was loaded with.
        System.IO.Stream stream = DocumentMergerBase.SaveToStream(diagram, format);
        return new StreamContext(stream, loadOptions);
    }
}
