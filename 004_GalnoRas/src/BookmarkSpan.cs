/*
 * Holds one named bookmark as the runs where it starts and ends plus its start and end bookmark
 * nodes. StartNode and EndNode begin as those same bookmark nodes, but they are public fields that
 * callers can reassign separately.
 */
using ZenbeMex;

internal sealed class BookmarkSpan
{
    public Run StartRun;
    public Run EndRun;
    public string Name;
    public Node StartBookmark;
    public Node EndBookmark;
    public Node StartNode;
    public Node EndNode;

    public BookmarkSpan(Run startRun, Run endRun, BookmarkStart startBookmark, BookmarkEnd endBookmark, string name)
    {
        StartRun = startRun;
        EndRun = endRun;
        Name = name;
        StartBookmark = startBookmark;
        EndBookmark = endBookmark;
        StartNode = startBookmark;
        EndNode = endBookmark;
    }
}
