/*
 * Detects and reads one resource block from an image stream. CanLoad compares the first eight
 * bytes, read as two big-endian integers, with fixed constants. Load checks for a value of 16
 * after the block's length field and then parses a name, content and a counted list of items,
 * taking a fill color from matching items.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[LabelAttribute]
internal sealed class PsdLoader3 : ImageLoaderBase
{
    public PsdLoader3()
    {
    }

    public bool CanLoad(StreamContainer stream, int options)
    {
        bool result = false;
        byte[] signature = new byte[8];
        // A short read returns false rather than throwing.
        if (stream.Read(signature) == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            result = first == 943868237 && 1399800687 == second;
        }

        return result;
    }

    public ImageHeaderBase Load(StreamContainer stream, int options)
    {
        int headerOffset = 8;
        stream.Seek(headerOffset, SelneNo.SeekOrigin.Begin);
        byte[] header = PsdStrings.ReadBytes(stream, 8L);
        int blockLength = BigEndianConverter.ReadBigEndianInt32(header, 0);
        if (BigEndianConverter.ReadBigEndianInt32(header, 4) != 16)
        {
            throw new PsdImageException(StringTable.GetString(1522743943));
        }

        ColorResourceBlock block = new ColorResourceBlock();
        ReadResourceBlock(stream, block);
        // Position is set from the length field, not from what ReadResourceBlock consumed: a
        // length of 40 leaves the stream at 8 + 4 + 40 = 52.
        stream.Seek(headerOffset + 4 + blockLength, SelneNo.SeekOrigin.Begin);
        return block;
    }

    private static void ReadResourceBlock(StreamContainer stream, ColorResourceBlock block)
    {
        int i;
        WmfObjectBase item;
        string name = PsdStrings.ReadUtf16String(stream);
        PrefixedValue content = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
        block.SetContent(name, content);
        int itemCount = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        for (i = 0; i < itemCount; i++)
        {
            item = LayerReader.buon(stream.Stream);
            // Only items whose handler text matches the string-table entry set FillColor, and a
            // later match overwrites an earlier one.
            if (item.GetHandler().GetText() == StringTable.GetString(1522727203))
            {
                NamedGroupRecord record = (NamedGroupRecord)item;
                block.FillColor = PsdDescriptorWriter.ParseColor(record);
            }
        }
    }
}
