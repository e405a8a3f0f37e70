/// <summary>
/// Has no state and no behaviour beyond its parameterless constructor.
/// </summary>
internal sealed class ImageDecoderStub {
    public ImageDecoderStub() {
    }
}
