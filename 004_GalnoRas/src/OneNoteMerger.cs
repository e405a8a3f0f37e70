/// <summary>
/// Merges pages from several note documents into one new document and saves it to a stream in the
/// given format. For each source, the pages that vkl lists are cloned deeply and appended in that
/// order. Each source is disposed before the next one loads, and TrimPages runs on the merged
/// document before saving.
/// </summary>
internal sealed class OneNoteMerger : NoteSaveHelper, IStreamProvider3
{
    public System.IO.Stream MergeWorkbooks(System.Collections.Generic.List<SourceItem> sources, DocumentFormat format)
    {
        using (NoteDocumentWrapper merged = new NoteDocumentWrapper(true))
        {
            foreach (SourceItem item in sources)
            {
                NoteLoadOptions2 loadOptions = new NoteLoadOptions2(format, item.vkn());
                NoteDocumentWrapper source = new NoteDocumentWrapper(item.vkk(), loadOptions, false);
                System.Collections.Generic.List<Aspose.Note.Page> childNodes = source.resource.GetChildNodes<Aspose.Note.Page>();
                foreach (int item2 in item.vkl(childNodes.Count))
                {
                    // vkl gives 1-based page numbers, so page 1 maps to childNodes[0].
                    merged.resource.AppendChildLast(childNodes[item2 - 1].Clone(true));
                }
                ((System.IDisposable)source).Dispose();
            }
            NoteSaveHelper.TrimPages(merged.resource);
            System.IO.Stream result = NoteSaveHelper.SaveToStream(merged.resource, format);
            return result;
        }
    }
}
