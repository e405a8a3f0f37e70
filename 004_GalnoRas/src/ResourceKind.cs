/// <summary>
/// Resource type: none, a font or an image, with None being zero.
/// </summary>
internal enum ResourceKind
{
    None,
    Font,
    Image
}
