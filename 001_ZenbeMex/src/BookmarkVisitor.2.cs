/// <summary>
/// Receives bookmark start and end nodes through separate callbacks and reports through IsDone
/// whether it has finished.
/// </summary>
internal abstract class BookmarkVisitor
{
    internal abstract void VisitBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart);
    internal abstract void VisitBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd);
    internal abstract bool IsDone();
}
