/*
 * Builds a new note document that holds only the pages listed in the layout's shard ids, in that
 * order, copying each page in full with Clone(true). It then trims the result and saves it with
 * the layout's payload. Both documents are disposed when the method returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Note;

#region Type

internal sealed class PageExtractor : NoteSaveHelper, IStreamTransform
{

    #region Methods

    public Stream Transform(Stream stream, ShardLayout layout)
    {
        List<Page> pages = null;
        NoteLoadOptions2 loadOptions = new NoteLoadOptions2(layout.GetPayload(), layout.GetName());
        using (NoteDocumentWrapper sourceDocument = new NoteDocumentWrapper(stream, loadOptions, true))
        {
            pages = sourceDocument.resource.GetChildNodes<Page>();
            using (NoteDocumentWrapper targetDocument = new NoteDocumentWrapper(true))
            {
                foreach (int pageNumber in layout.GetShardIds())
                {
                    // Shard ids are 1-based. A listed id appears once per listing, and an id of 0
                    // or one above the page count throws.
                    targetDocument.resource.AppendChildLast(pages[pageNumber - 1].Clone(true));
                }
                NoteSaveHelper.TrimPages(targetDocument.resource);
                return NoteSaveHelper.SaveToStream(targetDocument.resource, layout.GetPayload());
            }
        }
    }
    
    #endregion
}

#endregion
