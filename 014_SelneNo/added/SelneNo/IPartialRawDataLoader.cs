namespace SelneNo
{
    /// <summary>
    /// Takes the raw pixel data of an image part by part: the data of dataRectangle, row by row, from start to end.
    /// </summary>
    public interface IPartialRawDataLoader
    {
        void Process(Rectangle dataRectangle, byte[] data, Point start, Point end);

        void Process(Rectangle dataRectangle, byte[] data, Point start, Point end, LoadOptions loadOptions);
    }
}
