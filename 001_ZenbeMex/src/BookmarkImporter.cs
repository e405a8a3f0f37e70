/// <summary>
/// Parses a bio record from the reader; when ajax() accepts it, an entry goes into dawn() and a new
/// BookmarkStart is passed to davz.
/// </summary>
internal static class BookmarkImporter {
    internal static void ImportBookmark(Cell2 reader) {
        bio bookmark = new bio(reader.abfq());
        if (!bookmark.ajax()) {
            return;
        }
        reader.dawn()[bookmark.ajal()] = bookmark.ajan();
        ZenbeMex.BookmarkStart start = new ZenbeMex.BookmarkStart(reader.abfp(), bookmark.ajan());
        start.fcpe(bookmark.ajaw());
        // Both must be non-negative, or fcpe keeps the ajaw value and fcpf is never called.
        if (bookmark.ajar() >= 0 && bookmark.ajas() >= 0) {
            start.fcpe(bookmark.ajar());
            start.fcpf(bookmark.ajas());
        }
        reader.davz(start);
    }
}
