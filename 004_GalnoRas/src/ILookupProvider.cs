/// <summary>
/// Looks up a FileSource for the given path string.
/// </summary>
internal interface ILookupProvider
{
    FileSource Lookup(string path);
}
