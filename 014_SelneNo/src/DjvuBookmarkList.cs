/// <summary>
/// Builds a flat list of bookmarks, one per page of a DjVu image, when the object is constructed.
/// Json.NET opt-in serialization writes out only the bookmarks array.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class DjvuBookmarkList : IBookmarkContainer
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private DjvuBookmark[] bookmarks;

    public DjvuBookmarkList(SelneNo.FileFormats.Djvu.DjvuImage image)
    {
        LoadBookmarks(image);
    }

    public DjvuBookmark[] Bookmarks
    {
        get
        {
            return this.bookmarks;
        }
    }

    private void SetBookmarks(DjvuBookmark[] value)
    {
        if (this.Bookmarks != value)
        {
            this.bookmarks = value;
        }
    }

    private void LoadBookmarks(SelneNo.FileFormats.Djvu.DjvuImage image)
    {
        System.Collections.Generic.List<DjvuBookmark> list = new System.Collections.Generic.List<DjvuBookmark>();
        {
            int index = 0;
            while (index < image.Pages.Length)
            {
                _ = image.DjvuPages[index];
                // Bookmarks count pages from 1, so the loop's index 0 becomes page 1.
                int pageNumber = index + 1;
                // Both strings are formatted with the page number. The empty child array keeps the
                // list one level deep.
                list.Add(new DjvuBookmark(image, null, string.Format(StringDecoder.DecodeString(312515216), pageNumber), string.Format(StringDecoder.DecodeString(312515235), pageNumber), new DjvuBookmark[0]));
                index++;
            }
        }
        this.bookmarks = list.ToArray();
    }
}
