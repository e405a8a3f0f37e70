namespace Aspose.PSD
{
    /// <summary>
    /// The point a seek counts from.
    /// </summary>
    public enum SeekOrigin
    {
        Begin,
        Current,
        End
    }
}
