/// <summary>
/// Descriptor node that holds one byte, set only at construction, and always reports the Byte data
/// kind.
/// </summary>
internal class ByteValueNode : CacheDescriptorBase
{
    private byte value;

    internal ByteValueNode(byte value)
    {
        SetValue(value);
    }

    internal byte GetValue()
    {
        return this.value;
    }

    private void SetValue(byte value)
    {
        this.value = value;
    }

    internal override DataKind3 GetDescriptor()
    {
        return DataKind3.Byte;
    }
}
