namespace Aspose.PSD
{
    /// <summary>
    /// Takes the raw data of an image part as it is loaded.
    /// </summary>
    public interface IPartialRawDataLoader
    {
        /// <summary>
        /// Processes the raw data of the rectangle, from start up to end.
        /// </summary>
        void Process(Rectangle rectangle, byte[] data, Point start, Point end);

        /// <summary>
        /// Processes the raw data of the rectangle, from start up to end, with the load options.
        /// </summary>
        void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions);
    }
}
