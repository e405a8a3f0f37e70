namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Common interface for all options that open a document for editing.
    /// </summary>
    public interface IEditOptions
    {
    }
}
