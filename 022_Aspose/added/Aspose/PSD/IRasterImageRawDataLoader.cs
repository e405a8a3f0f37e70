namespace Aspose.PSD
{
    /// <summary>
    /// Loads the raw data of a rectangle in the given settings, handing them to a partial loader piece by piece.
    /// </summary>
    public interface IRasterImageRawDataLoader
    {
        bool IsRawDataAvailable { get; }

        RawDataSettings RawDataSettings { get; }

        void LoadRawData(Rectangle rectangle, RawDataSettings destImageSettings, IPartialRawDataLoader rawDataLoader);
    }
}
