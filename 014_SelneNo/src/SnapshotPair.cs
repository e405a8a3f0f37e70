/// <summary>
/// Holds a PathData as it was passed in, plus a Clone() of it made at construction, which is
/// returned as the working copy.
/// </summary>
internal sealed class SnapshotPair
{
    private PathData _workingCopy;
    private PathData _original;

    public SnapshotPair(PathData original)
    {
        _original = original;
        _workingCopy = (PathData)_original.Clone();
    }

    public PathData GetWorkingCopy()
    {
        return _workingCopy;
    }

    public PathData GetOriginal()
    {
        return _original;
    }
}
