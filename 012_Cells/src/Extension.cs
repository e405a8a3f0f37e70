/// <summary>
/// Holds raw extension bytes, either read to the end of the packet or built from one integer, and
/// writes them under PacketTag.Trust.
/// </summary>
internal sealed class Extension : Packet
{
    private readonly byte[] data;
    public Extension(PacketReader2 a)
    {
        System.IO.MemoryStream b = new System.IO.MemoryStream();
        int e;
        while ((e = a.ReadByte()) >= 0)
        {
            b.WriteByte((byte)e);
        }
        data = b.ToArray();
    }
    public Extension(int a)
    {
        // Only the low 8 bits of the integer are kept.
        data = new byte[] { (byte)a };
    }

    public byte[] GetBytes()
    {
        // A clone is returned so that callers cannot alter the stored bytes.
        Extension a = this; return (byte[])a.data.Clone();
    }
    public override void WriteTo(PacketWriter a)
    {
        a.ajws(PacketTag.Trust, data, true);
    }
}
