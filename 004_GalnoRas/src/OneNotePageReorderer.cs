/*
 * Moves one page of a note document to a new position and returns the document saved again. The
 * pages are cloned in their new order into a fresh document, which is trimmed and then saved with
 * the metadata payload.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Note;

internal sealed class OneNotePageReorderer : NoteSaveHelper, IStreamProcessor
{
	public Stream Process(Stream stream, SizedNode metadata)
	{
		NoteLoadOptions2 options = new NoteLoadOptions2(metadata.GetPayload(), metadata.GetName());
		using (NoteDocumentWrapper document = new NoteDocumentWrapper(stream, options, true))
		{
			List<Page> pages = document.resource.GetChildNodes<Page>();
			// Width and height hold the 1-based source and target positions, so width 3 and height
			// 1 move the third page to the front.
			Page page = pages[metadata.GetWidth() - 1];
			pages.RemoveAt(metadata.GetWidth() - 1);
			pages.Insert(metadata.GetHeight() - 1, page);
			using (NoteDocumentWrapper newDocument = new NoteDocumentWrapper(true))
			{
				foreach (Page item in pages)
				{
					newDocument.resource.AppendChildLast<Page>(item.Clone(true));
				}
				NoteSaveHelper.TrimPages(newDocument.resource);
				return NoteSaveHelper.SaveToStream(newDocument.resource, metadata.GetPayload());
			}
		}
	}
}
