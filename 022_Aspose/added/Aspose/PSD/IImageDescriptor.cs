namespace Aspose.PSD
{
    /// <summary>
    /// Describes the file format that a loader, creator or exporter serves.
    /// </summary>
    public interface IImageDescriptor
    {
        /// <summary>
        /// Gets the format served.
        /// </summary>
        FileFormat SupportedFormat { get; }
    }
}
