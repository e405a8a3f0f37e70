/*
 * Decodes a text record from its bytes: a 32-bit key, a 32-bit byte length and UTF-8 text. It also
 * copies the header, extension flag and data of the source table.
 */
using System.IO;
using System.Text;

internal sealed class TextRecord12 : ColorTable2
{
    public NameKey2 key;
    public int length;
    public string text;

    public TextRecord12(ColorTable2 source, byte[] bytes)
    {
        header = source.header;
        isExtended = source.isExtended;
        data = source.data;
        BinaryReader binaryReader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8);
        key = (NameKey2)binaryReader.ReadInt32();
        length = binaryReader.ReadInt32();
        // When bytes 8 to 11 hold the values 255, 254, 1, 0, those 4 bytes are skipped and taken
        // off length. For example, a length of 20 leaves 16 text bytes.
        if (bytes.Length >= 12 && bytes[8] == byte.MaxValue && bytes[9] == 254 && bytes[10] == 1 && bytes[11] == 0)
        {
            binaryReader.ReadInt32();
            length -= 4;
        }

        // BinaryReader.ReadBytes returns fewer bytes if the array ends early.
        text = Encoding.UTF8.GetString(binaryReader.ReadBytes(length));
    }
}
