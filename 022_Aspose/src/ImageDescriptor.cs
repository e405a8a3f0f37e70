/// <summary>
/// Private holder for an image header, hash states, a raw byte buffer and several unsigned values.
/// </summary>
internal sealed class ImageDescriptor
{
    private uint firstValue;

    private uint secondValue;

    private uint thirdValue;

    private uint fourthValue;

    private uint fifthValue;

    private ImageHeader header;

    private HashState[] hashStates;

    private byte[] data;

    private uint lastValue;

    public ImageDescriptor()
    {
    }
}
