/// <summary>
/// Holds one layer's rectangle, depth, channel data and masks, and writes them big-endian. Save
/// writes the Pascal-string GUID and three zero bytes, then calls WriteChannels, then writes a flag
/// byte, the mask rectangle and the sheet mask with its size. WriteChannels writes a flag byte, a
/// 64-bit length of its block, the rectangle, depth, channel count, each channel, padding and the
/// optional user mask. Length adds up the same bytes without writing anything, so any change to
/// either write method must be matched there.
/// </summary>
[TagAttribute]
internal sealed class PsdLayerRecord
{
    private string guid;

    private SelneNo.Rectangle rectangle;

    private int pixelsDepth;

    private int maxChannels;

    private PsdChannelInfo[] channels;

    private PsdChannelInfo userMask;

    private SelneNo.Rectangle maskRectangle;

    private PsdChannelInfo sheetMask;

    /// <summary>
    /// Nothing is checked here: SheetMask and Channels must be non-null for Length and Save to
    /// work, while UserMask may be null.
    /// </summary>
    public PsdLayerRecord(string guid, SelneNo.Rectangle rectangle, int pixelsDepth, int maxChannels, PsdChannelInfo[] channels, PsdChannelInfo userMask, SelneNo.Rectangle maskRectangle, PsdChannelInfo sheetMask)
    {
        GUID = guid;
        Rectangle = rectangle;
        PixelsDepth = pixelsDepth;
        MaxChannels = maxChannels;
        Channels = channels;
        UserMask = userMask;
        MaskRectangle = maskRectangle;
        SheetMask = sheetMask;
    }

    public int Length
    {
        get
        {
            int num = 0;
            // The first term pairs with the GUID string and the three zero bytes. The next five
            // pair with WriteChannels' flag byte, 64-bit length, rectangle, depth and channel
            // count.
            num += 4 + GUID.Length;
            num++;
            num += 8;
            num += 16;
            num += 4;
            num += 4;
            PsdChannelInfo[] channels = Channels;
            foreach (PsdChannelInfo channel in channels)
            {
                // Each channel adds a 4-byte marker, an 8-byte size and its data.
                num += 12 + channel.GetDataSize();
            }

            // This is the padding: MaxChannels 4 with 3 channels gives 8. The next line adds the
            // 4-byte user-mask flag.
            num += MaxChannels * 4 - Channels.Length * 4 + 4;
            num += 4;
            num += ((!(UserMask is null)) ? (UserMask.GetDataSize() + 8) : 0);
            // These are Save's closing flag byte and mask rectangle; the sheet mask with its
            // 8-byte size follows.
            num++;
            num += 16;
            return num + SheetMask.GetDataSize() + 8;
        }
    }

    public string GUID
    {
        get
        {
            return guid;
        }
        private set
        {
            guid = value;
        }
    }

    public SelneNo.Rectangle Rectangle
    {
        get
        {
            return rectangle;
        }
        private set
        {
            rectangle = value;
        }
    }

    public int PixelsDepth
    {
        get
        {
            return pixelsDepth;
        }
        private set
        {
            pixelsDepth = value;
        }
    }

    public int MaxChannels
    {
        get
        {
            return maxChannels;
        }
        private set
        {
            maxChannels = value;
        }
    }

    public PsdChannelInfo[] Channels
    {
        get
        {
            return channels;
        }
        private set
        {
            channels = value;
        }
    }

    public PsdChannelInfo UserMask
    {
        get
        {
            return userMask;
        }
        private set
        {
            userMask = value;
        }
    }

    public SelneNo.Rectangle MaskRectangle
    {
        get
        {
            return maskRectangle;
        }
        private set
        {
            maskRectangle = value;
        }
    }

    public PsdChannelInfo SheetMask
    {
        get
        {
            return sheetMask;
        }
        private set
        {
            sheetMask = value;
        }
    }

    public void Save(SelneNo.StreamContainer stream)
    {
        PsdIoHelpers.WritePascalString(stream, GUID);
        stream.Write(new byte[3]);
        WriteChannels(stream);
        // A flag byte comes first, then the mask rectangle in the same top, left, bottom, right
        // order as the layer rectangle.
        stream.WriteByte(1);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(MaskRectangle.Top));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(MaskRectangle.Left));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(MaskRectangle.Bottom));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(MaskRectangle.Right));
        stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(SheetMask.GetDataSize()));
        SheetMask.WriteData(stream);
    }

    private void WriteChannels(SelneNo.StreamContainer stream)
    {
        stream.WriteByte(1);
        // 24 covers the rectangle (16), depth (4) and MaxChannels (4); the flag byte and the
        // length field itself are left out. Three 100-byte channels, MaxChannels 4 and no user
        // mask give 24 + 336 + 8 + 4 = 372.
        long num = 24L;
        PsdChannelInfo[] channels = Channels;
        foreach (PsdChannelInfo channel in channels)
        {
            num += 12 + channel.GetDataSize();
        }

        // Four zero bytes per unused channel slot plus 4. If Channels.Length exceeds MaxChannels +
        // 1 this goes negative, and the array allocation below throws.
        int num2 = MaxChannels * 4 - Channels.Length * 4 + 4;
        num += num2;
        num += 4 + ((!(UserMask is null)) ? (UserMask.GetDataSize() + 8) : 0);
        stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(num));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Rectangle.Top));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Rectangle.Left));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Rectangle.Bottom));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Rectangle.Right));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(PixelsDepth));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(MaxChannels));
        PsdChannelInfo[] channels2 = Channels;
        foreach (PsdChannelInfo channel2 in channels2)
        {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1));
            stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(channel2.GetDataSize()));
            channel2.WriteData(stream);
        }

        stream.Write(new byte[num2]);
        // A 32-bit 0 means no user mask; otherwise a 1, the 64-bit size and the mask data follow.
        if (UserMask is null)
        {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(0));
            return;
        }

        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1));
        stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(UserMask.GetDataSize()));
        UserMask.WriteData(stream);
    }
}
