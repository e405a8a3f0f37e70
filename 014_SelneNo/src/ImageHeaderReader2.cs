/*
 * Recognizes and parses a big-endian resource block into a CmxFileHeader2. IsValidHeader reads
 * only the first 8 bytes and accepts the block when both 32-bit words equal two fixed values.
 * ReadHeader reads the block in stream order: a 12-byte preamble holding the block length, a fixed
 * 54-byte part, variable-length layer records, 26-byte style records, a 28-byte bounds part, a tag
 * table, and a remainder whose size comes from the block length. Each count is checked for a
 * negative value before any array is allocated.
 */
using SelneNo;

[Tag]
internal sealed class ImageHeaderReader2 : IStreamProbe 
{
    public bool IsValidHeader(StreamContainer storage, int size)
    {
        // If fewer than 8 bytes can be read, the result stays false and nothing is thrown.
        bool flagExtendedNegotiation = false;

        byte[] rawRootDirectoryData = new byte[8];
        if (storage.Read(rawRootDirectoryData) == 8)
        {
            int itemType = ByteOrderConverter.ReadInt32BigEndian(rawRootDirectoryData, 0);
            int ownerPdu = ByteOrderConverter.ReadInt32BigEndian(rawRootDirectoryData, 4);

            // Both words must match; the size argument is not consulted.
            flagExtendedNegotiation = itemType == 0x3842494D && ownerPdu == 0x74795368;
        }
        return flagExtendedNegotiation;
    }
    public ResourceBase ReadHeader(StreamContainer storage, int size)
    {
        // The first 8 preamble bytes are skipped. Bytes 8–11 give the length of the rest of the
        // block, counted from startPos, which is the position right after the preamble.
        var buff = PsdIoHelpers.ReadBytes(storage, 12);
        int apiuidlen = ByteOrderConverter.ReadInt32BigEndian(buff, 8);
        long startPos = storage.Position;

        // 54 bytes are 2 for the version, 6 × 8 for the transform doubles, 2 for the units and 2
        // for the layer count: 2 + 48 + 2 + 2 = 54.
        buff = PsdIoHelpers.ReadBytes(storage, 54);

        var object1 = new CmxFileHeader2();
        
        object1.Version = ByteOrderConverter.ReadInt16BigEndian(buff, 0);

        var cparr1 = new double[6];
        for (int i = 0; i < 6; i++)
        {
            // The six doubles sit at offsets 2, 10, 18, 26, 34 and 42.
            cparr1[i] = ByteOrderConverter.ReadDoubleBigEndian(buff, 2 + (i * 8));
        }
        object1.Transform = cparr1;
        
        object1.Units = ByteOrderConverter.ReadInt16BigEndian(buff, 50);

        short layerCount = ByteOrderConverter.ReadInt16BigEndian(buff, 52);
        // A zero count gives an empty array; a negative count would fail the array allocation, so
        // it is rejected here.
        if (layerCount < 0)
        {
            throw new System.IO.InvalidDataException("Invalid layer count.");
        }

        CmxFileHeader[] layers = new CmxFileHeader[layerCount];
        for (int i = 0; i < layerCount; i++)
        {
            // Each layer has a 6-byte head (version short, id int), then three null-padded
            // strings, then a 10-byte tail (checksum short, width int, height int), so layer
            // records vary in length.
            buff = PsdIoHelpers.ReadBytes(storage, 6);
            CmxFileHeader layer = new CmxFileHeader();
            layer.SetVersion(ByteOrderConverter.ReadInt16BigEndian(buff, 0));
            layer.SetId(ByteOrderConverter.ReadInt32BigEndian(buff, 2));
            layer.SetTitle(PsdIoHelpers.ReadNullPaddedString(storage));
            layer.SetAuthor(PsdIoHelpers.ReadNullPaddedString(storage));
            layer.SetComment(PsdIoHelpers.ReadNullPaddedString(storage));
            buff = PsdIoHelpers.ReadBytes(storage, 10);
            layer.SetChecksum(ByteOrderConverter.ReadInt16BigEndian(buff, 0));
            layer.SetWidth(ByteOrderConverter.ReadInt32BigEndian(buff, 2));
            layer.SetHeight(ByteOrderConverter.ReadInt32BigEndian(buff, 6));
            layers[i] = layer;
        }
        object1.Layers = layers;

        buff = PsdIoHelpers.ReadBytes(storage, 2);
        short styleCount = ByteOrderConverter.ReadInt16BigEndian(buff, 0);
        if (styleCount < 0)
        {
            throw new System.IO.InvalidDataException("Invalid style count.");
        }

        FrameHeader2[] @as = new FrameHeader2[styleCount];
        for (int i = 0; i < @as.Length; i++)
        {
            // A style record is 26 bytes. Height is read unsigned and cast back to short, which
            // gives the same bits as a signed read. Five ints sit at offsets 4 to 20, byte 24 is
            // the progressive flag and byte 25, the last, is the hierarchical flag.
            buff = PsdIoHelpers.ReadBytes(storage, 26);
            FrameHeader2 @orientationConfiguration = new FrameHeader2();
            @orientationConfiguration.SetHeight((short)ByteOrderConverter.ReadUInt16BigEndian(buff, 0));
            @orientationConfiguration.SetWidth(ByteOrderConverter.ReadInt16BigEndian(buff, 2));
            @orientationConfiguration.SetPrecision(ByteOrderConverter.ReadInt32BigEndian(buff, 4));
            @orientationConfiguration.SetLineCount(ByteOrderConverter.ReadInt32BigEndian(buff, 8));
            @orientationConfiguration.SetInterval(ByteOrderConverter.ReadInt32BigEndian(buff, 12));
            @orientationConfiguration.SetComponentCount(ByteOrderConverter.ReadInt32BigEndian(buff, 16));
            @orientationConfiguration.SetRestartInterval(ByteOrderConverter.ReadInt32BigEndian(buff, 20));
            @orientationConfiguration.SetProgressive(buff[24] > 0);
            @orientationConfiguration.SetHierarchical(buff[buff.Length - 1] > 0);
            @as[i] = @orientationConfiguration;
        }
        object1.Styles = @as;
        
        // The bounds part holds kind (short) at 0, six ints at offsets 2 to 22, and the tag count
        // at 26.
        buff = PsdIoHelpers.ReadBytes(storage, 28);
        object1.Kind = ByteOrderConverter.ReadInt16BigEndian(buff, 0);
        object1.Left = ByteOrderConverter.ReadInt32BigEndian(buff, 2);
        object1.Top = ByteOrderConverter.ReadInt32BigEndian(buff, 6);
        object1.Right = ByteOrderConverter.ReadInt32BigEndian(buff, 10);
        object1.Bottom = ByteOrderConverter.ReadInt32BigEndian(buff, 14);
        object1.Width = ByteOrderConverter.ReadInt32BigEndian(buff, 18);
        object1.Height = ByteOrderConverter.ReadInt32BigEndian(buff, 22);
        short num3 = ByteOrderConverter.ReadInt16BigEndian(buff, 26);
        if (num3 < 0)
        {
            throw new System.IO.InvalidDataException("Invalid tag count.");
        }

        // These 4 bytes, between the tag count and the tag table, are read and not kept.
        buff = PsdIoHelpers.ReadBytes(storage, 4);

        // Each tag takes 4 bytes, but only its first 2 become the character, so 3 tags read 12
        // bytes.
        buff = PsdIoHelpers.ReadBytes(storage, (int)(4 * num3));
        CharacterRecord[] cpba1 = new CharacterRecord[(int)num3];
        for (int i = 0; i < num3; i++)
        {
            CharacterRecord volumeSize= new  CharacterRecord();
            short num4 = ByteOrderConverter.ReadInt16BigEndian(buff, i * 4);
            volumeSize.SetCharacter((char)num4);
            cpba1[i] =volumeSize;
        }
        object1.Tags = cpba1;

        // Whatever is left of the block. With startPos 12, a length of 200 and the position now at
        // 150, this gives 12 + 200 − 150 = 62 bytes. At least 32 are required so that offsets up
        // to 31 exist, and no more than the stream still holds.
        long num5 = startPos + apiuidlen - storage.Position;
        if (apiuidlen < 0 || num5 < 32 || num5 > storage.Length - storage.Position)
        {
            throw new System.IO.InvalidDataException("Invalid resource length.");
        }

        buff = PsdIoHelpers.ReadBytes(storage, (int)num5);
        object1.Reserved = ByteOrderConverter.ReadInt16BigEndian(buff, 0);
        // The margins are single bytes at offsets 25, 27, 29 and 31, and the whole remainder,
        // including them, is also kept as Data.
        object1.MarginLeft = buff[25];
        object1.MarginTop = buff[27];
        object1.MarginRight = buff[29];
        object1.MarginBottom = buff[31];
        object1.Data = buff;

        return object1;
    }
}
