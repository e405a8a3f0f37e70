internal sealed class ImageProfile
{
    /// <summary>
    /// This type has no members beyond a public parameterless constructor.
    /// </summary>
    public ImageProfile()
    {
    }
}
