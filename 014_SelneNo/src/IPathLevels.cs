/// <summary>
/// Entry formatter extension with setters for a level and a depth.
/// </summary>
internal interface IPathLevels : EntryFormatter
{
    void SetLevel(int level);
    void SetDepth(int depth);
}
