/// <summary>
/// Wraps a byte array as a Binding tagged BsonType.Binary and carries an ImageHeader4 descriptor
/// that callers can read or replace later.
/// </summary>
internal sealed class BinaryContent : Binding
{
    private ImageHeader4 descriptor;
    public BinaryContent(byte[] data, ImageHeader4 header) : base(data, BsonType.Binary)
    {
        SetDescriptor(header);
    }

    public ImageHeader4 GetDescriptor()
    {
        return this.descriptor;
    }

    public void SetDescriptor(ImageHeader4 header)
    {
        this.descriptor = header;
    }
}
