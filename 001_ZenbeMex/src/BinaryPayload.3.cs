/// <summary>
/// Holds a byte block read after a signed 16-bit length and writes it back through the inherited
/// WriteTo with false.
/// </summary>
internal sealed class BinaryPayload : SizedByteBlock
{
    internal BinaryPayload(byte[] data) : base(data)
    {
    }

    internal static BinaryPayload ReadPayload(System.IO.BinaryReader reader)
    {
        int length = reader.ReadInt16();
        return new BinaryPayload(reader.ReadBytes(length));
    }


    internal void WritePayload(System.IO.BinaryWriter writer)
    {
        WriteTo(writer, false);
    }
}
