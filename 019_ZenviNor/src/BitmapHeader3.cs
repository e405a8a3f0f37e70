/// <summary>
/// Holds the fields of a BMP file header and 40-byte info header, plus an optional color table. To
/// write, set the dimensions and format, call ComputeSizes to fill fileSize and imageSize, then
/// call WriteTo, which emits the headers and palette and returns the pixel data offset. The reader
/// constructor parses the headers by position and loads a palette when the data offset leaves room
/// for one before the pixels.
/// </summary>
internal sealed class BitmapHeader3
{
    private int fileSize;
    private int width;
    private int height;
    private int planes=1;
    private int bitsPerPixel=1;
    private int compression;
    private int imageSize;
    private int xPelsPerMeter;
    private int yPelsPerMeter;
    private int colorsUsed=2;
    private int colorsImportant;
    private int dataOffset;
    /// <summary>
    /// Defaults to 40. ReadFrom replaces it with the stored value to locate the palette, but
    /// WriteTo always writes 40.
    /// </summary>
    private int headerSize=40;
    private ColorTableBase palette;
    public BitmapHeader3()
    {
        InitPalette ();
    }

    /// <summary>
    /// Field defaults apply first and ReadFrom overwrites them; palette stays null when the file
    /// has no palette region.
    /// </summary>
    internal BitmapHeader3(PlainBinaryReader reader)
    {
        ReadFrom(reader);
    }

    private void InitPalette()
    {
        palette=new MonochromePalette();
    }

    public int GetFileSize()
    {
        return fileSize;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width=value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height=value;
    }

    public int GetBitsPerPixel()
    {
        return bitsPerPixel;
    }

    public void SetBitsPerPixel(int value)
    {
        bitsPerPixel=value;
    }

    public int GetCompression()
    {
        return compression;
    }

    public void SetCompression(int value)
    {
        compression=value;
    }

    public int GetImageSize()
    {
        return imageSize;
    }

    public int GetColorsUsed()
    {
        return colorsUsed;
    }

    public void SetColorsUsed(int value)
    {
        colorsUsed=value;
    }

    public int GetColorsImportant()
    {
        return colorsImportant;
    }

    public void SetColorsImportant(int value)
    {
        colorsImportant=value;
    }

    public int GetDataOffset()
    {
        return dataOffset;
    }

    public ColorTableBase GetPalette()
    {
        return palette;
    }

    public void SetPalette(ColorTableBase value)
    {
        palette=value;
    }

    public int GetPlanes()
    {
        return planes;
    }

    public void SetPlanes(int value)
    {
        planes=value;
    }

    internal int WriteTo(BinaryWriterBase writer)
    {
        // 54 is the 14-byte file header plus the 40-byte info header, and each color takes 4
        // bytes; e.g. colorsUsed 2 gives 62.
        dataOffset=54+colorsUsed*4;
        writer.Write((byte)66);
        writer.Write((byte)77);
        // fileSize and imageSize stay zero unless ComputeSizes or ReadFrom ran first.
        writer.Write((uint)fileSize);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write((uint)dataOffset);
        writer.Write(40u);
        writer.Write(width);
        writer.Write(height);
        writer.Write((ushort)planes);
        writer.Write((ushort)bitsPerPixel);
        writer.Write((uint)compression);
        writer.Write((uint)imageSize);
        writer.Write(xPelsPerMeter);
        writer.Write(yPelsPerMeter);
        writer.Write((uint)colorsUsed);
        writer.Write((uint)colorsImportant);
        if(palette!=null)
        {
            palette.WriteColors (writer);
        }
        return dataOffset;
    }

    public void ComputeSizes()
    {
        // Bytes per row are rounded up to whole bytes and then padded to a multiple of 4; e.g.
        // width 10 at 1 bit gives 2, padded to 4, so height 5 yields imageSize 20 and fileSize
        // 54+8+20=82.
        int rowSize=(bitsPerPixel*width+7)/8;
        if(rowSize%4>0)
        {
            rowSize+=4-rowSize%4;
        }
        imageSize=rowSize*height;
        fileSize=54+colorsUsed*4+imageSize;
    }

    public int GetXPelsPerMeter()
    {
        return xPelsPerMeter;
    }

    public void SetXPelsPerMeter(int value)
    {
        xPelsPerMeter=value;
    }

    public int GetYPelsPerMeter()
    {
        return yPelsPerMeter;
    }

    public void SetYPelsPerMeter(int value)
    {
        yPelsPerMeter=value;
    }

    internal void ReadFrom(PlainBinaryReader reader)
    {
        // The two signature bytes and two reserved shorts are read and discarded without checks,
        // so the reader must be at the start of the file header.
        reader.ReadByte();
        reader.ReadByte();
        fileSize=reader.ReadInt32();
        reader.ReadInt16();
        reader.ReadInt16();
        dataOffset=reader.ReadInt32();
        headerSize=reader.ReadInt32();
        width=reader.ReadInt32();
        height=reader.ReadInt32();
        planes=reader.ReadInt16();
        bitsPerPixel=reader.ReadInt16();
        compression=reader.ReadInt32();
        imageSize=reader.ReadInt32();
        xPelsPerMeter=reader.ReadInt32();
        yPelsPerMeter=reader.ReadInt32();
        colorsUsed=reader.ReadInt32();
        colorsImportant=reader.ReadInt32();
        // The bytes between the headers and the pixels hold 4-byte entries; e.g. dataOffset 62
        // with a 40-byte header gives 2 colors.
        if(dataOffset>14+headerSize)
        {
            palette=ReadPalette(reader,(dataOffset-14-headerSize)/4);
        }
    }

    internal ColorTableBase ReadPalette(PlainBinaryReader reader,int count)
    {
        global::System.Collections.Generic.List<Color5> colors=new global::System.Collections.Generic.List<Color5>();
        // Seeks to an absolute position, so the file header is taken to start at stream position
        // 0.
        reader.BaseStream.Position=14+headerSize;
        for (int index = 0; index < count; index++)
        {
            // Each entry is stored as blue, green, red, then one ignored byte.
            int blue=reader.ReadByte();
            int green=reader.ReadByte();
            int red=reader.ReadByte();
            reader.ReadByte();
            colors.Add(new Color5(red,green,blue));
        }
        VersionedItems table=new VersionedItems(colors.ToArray(),bitsPerPixel);
        table.SetMarked(true);
        return table;
    }
}
