namespace Aspose.PSD.FileFormats.Psd.Layers
{
    /// <summary>
    /// Loads one kind of layer resource from the stream.
    /// </summary>
    public interface ILayerResourceLoader
    {
        /// <summary>
        /// Loads the resource whose data of the given length starts at the stream's position.
        /// </summary>
        LayerResource Load(StreamContainer stream, int length);
    }
}
