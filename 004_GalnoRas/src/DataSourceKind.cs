/// <summary>
/// Where input comes from: a file, a stream, a string or a structure.
/// </summary>
internal enum DataSourceKind
{
    File,
    Stream,
    String,
    Structure
}
