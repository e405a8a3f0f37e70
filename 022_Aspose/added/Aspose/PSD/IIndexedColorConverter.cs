namespace Aspose.PSD
{
    /// <summary>
    /// Converts colors to palette indices; handed in by the caller through RawDataSettings.
    /// </summary>
    public interface IIndexedColorConverter
    {
    }
}
