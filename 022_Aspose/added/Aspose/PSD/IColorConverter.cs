namespace Aspose.PSD
{
    /// <summary>
    /// Converts colors; handed in by the caller through RawDataSettings.
    /// </summary>
    public interface IColorConverter
    {
    }
}
