/// <summary>
/// Returns the given path with one fixed table string appended.
/// </summary>
[Label("This class not in use. Remove this attribute when this class in use.")]
internal sealed class PathSuffixer
{
    //methods
    public PathSuffixer()
    {
    }

    public string AppendSuffix(string path)
    {
        return path + StringTable.GetString(1522773567);
    }
}
