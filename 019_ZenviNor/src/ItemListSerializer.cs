/*
 * Reads and writes a counted list of size pairs followed by 8 bytes. Read takes an Int32 count and
 * one pair per item, then skips the 8 bytes. Write emits those 8 bytes as zeros.
 */
using System.IO;

internal sealed class ItemListSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 property, BinaryReader reader, DecoderTables3 next)
    {
        var result = new ItemSet(property);

        var count = reader.ReadInt32();
        // A count that is negative or larger than the bytes left is rejected, which bounds the
        // array size before any pair is read.
        if (count < 0 || count > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            throw new InvalidDataException("Item count is out of range.");
        }

        var entries = new DimensionPair4[count];

        for (var i = 0; i < entries.Length; i++)
        {
            entries[i] = SizeSerializer3.ReadSize(reader);
        }

        result.SetItems(entries);
        reader.BaseStream.Seek(8, SeekOrigin.Current);
        property = result;
        return true;
    }

    public override void Write(ImageWrapper2 property, BinaryWriter writer, ResourceHolder7 next)
    {
        ItemSet colorants = property as ItemSet;

        writer.Write(colorants.GetItems().Length);
        DimensionPair4[] colorantList = colorants.GetItems();
        for (int i = 0; i < colorantList.Length; i++)
        {
            SizeSerializer3.WriteSize(writer, colorantList[i]);
        }

        writer.Write(new byte[8]);
    }
}
