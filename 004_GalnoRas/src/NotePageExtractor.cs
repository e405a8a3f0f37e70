/*
 * Loads a OneNote document from a stream, removes the pages listed in the filter options, trims
 * the remaining pages and saves the result to a stream of the requested file type.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Note;

internal sealed class NotePageExtractor : NoteSaveHelper, FormatHandler
{
    public Stream RemoveWorksheets(Stream stream, MergeInput pageFilterOptions)
    {
        // SaveToStream runs inside this using block, so the document is still open while it is
        // saved.
        using (NoteDocumentWrapper oneNote = new NoteDocumentWrapper(stream, new NoteLoadOptions2(pageFilterOptions.GetFileType(), pageFilterOptions.GetOptions()), true))
        {
            List<Page> childNodes = oneNote.resource.GetChildNodes<Page>();

            foreach (int pageNumber in pageFilterOptions.GetPagesToRemove())
            {
                // Page numbers are 1-based, so page 1 maps to index 0, and a number of 0 or above
                // the page count makes the List indexer throw.
                Page currentPage = childNodes[pageNumber - 1];
                oneNote.resource.RemoveChild(currentPage);
            }

            TrimPages(oneNote.resource);
            return SaveToStream(oneNote.resource, pageFilterOptions.GetFileType());
        }
    }
}
