/// <summary>
/// Serialises to six bytes: a fixed 32-bit constant at offset 0, then the 16-bit id at offset 4,
/// both written through BigEndianConverter.
/// </summary>
internal sealed class IdMessage : Xn
{

    private ushort id;

    public IdMessage()
    {
    }

    public ushort Id()
    {
        return this.id;
    }

    public void Id(ushort value)
    {
        this.id = value;
    }

    protected override byte[] UniFd()
    {
        byte[] array = new byte[6];
        BigEndianConverter.PutBytes(1649100612U, array, 0);
        BigEndianConverter.PutBytes(this.id, array, 4);
        return array;
    }
}
