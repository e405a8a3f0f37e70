/*
 * Reads a named node from a stream. Three Int32 values come first: the kind, the name length in
 * bytes and the data length. The name bytes follow and are decoded as UTF-16 little-endian, then
 * the data bytes. The node replaces the caller's image reference, and true is returned.
 */
using System.IO;
using System.Text;

/// <summary>
/// Reads a named node with its kind, Unicode name and data.
/// </summary>
internal sealed class NamedLayerReader : RecordSerializer4
{
    /// <inheritdoc/>
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 contextObject)
    {
        NamedNode3 node = new NamedNode3(image);
        node.SetKind((DataKind)reader.ReadInt32());
        node.SetNameLength(reader.ReadInt32());
        node.SetDataLength(reader.ReadInt32());
        // The length counts bytes, not characters: a three-character name has length 6.
        byte[] data = reader.ReadBytes(CheckLength(reader, node.GetNameLength()));
        string name = Encoding.Unicode.GetString(data);
        node.SetName(name);
        node.SetData(reader.ReadBytes(CheckLength(reader, node.GetDataLength())));
        image = node;
        return true;
    }

    private static int CheckLength(BinaryReader reader, int length)
    {
        if (length < 0)
        {
            throw new InvalidDataException();
        }
        Stream stream = reader.BaseStream;
        // On a stream that cannot seek, only the sign is checked, and ReadBytes may then return
        // fewer bytes than requested.
        if (stream.CanSeek && length > stream.Length - stream.Position)
        {
            throw new InvalidDataException();
        }
        return length;
    }
}
