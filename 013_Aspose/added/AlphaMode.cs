/// <summary>
/// How the alpha channel of an image is treated.
/// </summary>
internal enum AlphaMode
{
    None,
    Default,
}
