/*
 * Turns the document properties read from the context into a bookmark. It registers the author
 * under the order slot, builds the bookmark start and inserts it into the document.
 */
using ZenbeMex;

internal static class BookmarkInserter
{
	internal static void InsertBookmark(DocumentWriter3 context)
	{
		DocumentProperties2 bookmarkInfo = new DocumentProperties2(context.GetReader());
		if (!bookmarkInfo.HasOrder())
		{
			return;
		}

		context.GetBookmarkNames()[bookmarkInfo.Order()] = bookmarkInfo.Author();

		BookmarkStart bookmarkStart = new BookmarkStart(context.GetDocument(), bookmarkInfo.Author());
		bookmarkStart.SetFirstColumn(bookmarkInfo.Security());
		// Security first sets the first column; when both counts are non-negative, the word count
		// overwrites it and the page count sets the last column.
		if (bookmarkInfo.WordCount() >= 0 && bookmarkInfo.PageCount() >= 0)
		{
			bookmarkStart.SetFirstColumn(bookmarkInfo.WordCount());
			bookmarkStart.SetLastColumn(bookmarkInfo.PageCount());
		}

		context.InsertNode(bookmarkStart);
	}
}
