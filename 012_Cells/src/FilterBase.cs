/// <summary>
/// Maps a Node2 to its VisibilityFlags.
/// </summary>
internal interface FilterBase
{
    VisibilityFlags ResolveFlag(Node2 node);
}
