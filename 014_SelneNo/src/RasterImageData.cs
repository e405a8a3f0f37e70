/// <summary>
/// Wraps a byte array in the buffer reader and sets its owner record type to None.
/// </summary>
[LabelAttribute]
internal class RasterImageData : BinaryBufferReader
{
    public RasterImageData(byte[] array) : base(array)
    {
        this.SetOwner(BinaryRecordType.None);
    }
}
