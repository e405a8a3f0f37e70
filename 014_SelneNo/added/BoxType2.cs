/// <summary>
/// Kinds of data reference an item box holds.
/// </summary>
internal enum BoxType2
{
    Alias,
    Data2,
    External,
    None
}
