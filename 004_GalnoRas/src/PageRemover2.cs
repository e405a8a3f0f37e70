/*
 * Removes the pages listed in the merge options from a diagram stream and returns the saved result
 * as a new stream. The diagram is disposed whether or not removal succeeds.
 */
using System.IO;

sealed class PageRemover2 : DocumentMergerBase, FormatHandler
{
    public Stream RemoveWorksheets(Stream inputStream, MergeInput option)
    {
        DiagramLoader3 req = new DiagramLoader3(option.ayxm(), option.ayxn());

        VisioDocument diagram = new VisioDocument(inputStream, req, true);

        try
        {
            // Sorting and then walking from the end deletes higher page numbers first, so lower
            // pages keep their positions. Equal neighbours are skipped, so the list [3, 1, 3]
            // removes page 3 once, then page 1.
            option.wpy().Sort();

            for (int pageNumber = option.wpy().Count - 1; pageNumber >= 0; pageNumber--)
            {
                int currentPageNumber = option.wpy()[pageNumber];
                if (pageNumber + 1 < option.wpy().Count && option.wpy()[pageNumber + 1] == currentPageNumber)
                    continue;

                // Page numbers are 1-based, so number 1 is Pages[0].
                Aspose.Diagram.Page currentPage = diagram.resource.Pages[currentPageNumber - 1];

                diagram.resource.Pages.Remove(currentPage);
            }

            DocumentMergerBase.ahdv(diagram.resource);

            Stream resultImg = DocumentMergerBase.ahdv(diagram.resource, option.ayxm());
            return resultImg;
        }
        finally
        {
            ((System.IDisposable) diagram).Dispose();
        }
    }
}
