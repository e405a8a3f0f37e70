/// <summary>
/// What a reader has been opened for.
/// </summary>
internal enum ReaderMode
{
    None,
    Read,
    Input,
}
