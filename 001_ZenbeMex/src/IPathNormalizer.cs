/// <summary>
/// Maps a path string to another string through Normalize.
/// </summary>
internal interface IPathNormalizer
{
    string Normalize(string path);
}
