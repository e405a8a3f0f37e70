namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Common interface for all options that save an edited document to a format.
    /// </summary>
    public interface ISaveOptions
    {
    }
}
