/// <summary>
/// Converts pixel buffers by handing each whole buffer to ColorConverter.Convert with the source
/// and destination formats, after setup through an invoker obtained from StreamSource.
/// </summary>
internal sealed class ColorConvertingDecoder : DecoderBase {
    protected override void Initialize() {
        StreamSource.GetInvoker().Invoke(StreamSource.GetStream(), "SGr?Zs8Msl", new object[] { this });
    }
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride) { ColorConverter.Convert(SourceFormat, source, sourceOffset, sourceLength, width, height, DestinationFormat, destination, destinationOffset); }
}
