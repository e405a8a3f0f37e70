/// <summary>
/// Gets and sets bookmark flags.
/// </summary>
internal interface IStyleHolder
{
    BookmarkFlags GetFlags();

    void SetFlags(BookmarkFlags flags);
}
