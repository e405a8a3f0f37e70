/*
 * Records where a Navm chunk's body starts and skips past it unread, so the bookmark array is
 * built only on the first read of Bookmarks and then cached; JSON output includes just the two
 * marked fields.
 */
using Newtonsoft.Json;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class BookmarkSection : DjvuChunk, IBookmarkContainer
{
    [Newtonsoft.Json.JsonProperty]
    private long dataLocation;
    [Newtonsoft.Json.JsonProperty]
    private DjvuBookmark[] bookmarks;
    public override BlockKind2 GetFormKind() { return BlockKind2.Navm; }

    /// <summary>
    /// Gets the bookmarks.
    /// </summary>
    /// <value>The bookmarks.</value>
    public DjvuBookmark[] Bookmarks
    {
        get
        {
            if (bookmarks == null)
            {
                bookmarks = afqs();
            }
            return bookmarks;
        }
    }
    /// <summary>
    /// Reading Bookmarks here forces the lazy load before the reference comparison.
    /// </summary>
    private void SetBookmarks(DjvuBookmark[] value) { if (Bookmarks != value) bookmarks = value; }

    protected override void ParseBody(SerializableBinaryReader reader)
    {
        dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + GetLength());
    }
}
