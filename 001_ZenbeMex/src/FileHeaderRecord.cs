/*
 * Reads a fixed-layout header record from a binary stream: a 16-byte identifier, five numeric
 * fields and a length-prefixed ASCII name.
 */
using ZenbeMex;

internal sealed class FileHeaderRecord
{
    internal int Version;
    internal int Width;
    internal int Depth;
    internal int Height;
    internal int Size;
    internal string Name;

    public FileHeaderRecord()
    {
    }

    internal static FileHeaderRecord Read(System.IO.BinaryReader reader)
    {
        byte[] id = reader.ReadBytes(16);
        // The identifier is checked but not kept. Guid's byte-array constructor throws
        // ArgumentException unless exactly 16 bytes came back, so a stream that ends early fails
        // here.
        new System.Guid(id);
        // Fields are read in initializer order, little-endian as BinaryReader reads them: a
        // version byte, an Int16 width, a depth byte, an Int16 height and an Int32 size. Together
        // with the identifier that makes 26 bytes.
        FileHeaderRecord record = new FileHeaderRecord
        {
            Version = reader.ReadByte(),
            Width = reader.ReadInt16(),
            Depth = reader.ReadByte(),
            Height = reader.ReadInt16(),
            Size = reader.ReadInt32()
        };
        // The name length is a single byte, so the name holds at most 255 ASCII characters.
        // ReadBytes can return fewer bytes at the end of the stream, which gives a shorter name.
        int nameLength = reader.ReadByte();
        byte[] nameBytes = reader.ReadBytes(nameLength);
        record.Name = System.Text.Encoding.ASCII.GetString(nameBytes);
        return record;
    }
}
