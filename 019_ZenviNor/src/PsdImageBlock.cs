/*
 * Holds one PSD image block. It is either parsed from big-endian bytes (total length, version,
 * color mode, height, width, a Unicode name, a counted caption, then raster bytes) or built
 * through SetPixels or InitializeDefaults. rasterData holds the pixels, and isEmpty decides
 * whether WriteBody writes anything beyond the owner header. WriteBody emits the fields in parse
 * order, and ComputeLength sums the same pieces for SetPixels and GetCrc.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class PsdImageBlock : ChunkDescriptor
{
    private PsdRasterData rasterData;
    private bool isEmpty;
    private string caption;

    private string name;

    private short height;

    private short width;

    private ZenviNor.FileFormats.Psd.ColorModes colorMode;

    private int version;

    private int totalLength;

    public PsdImageBlock()
    {
        isEmpty = true;
    }

    public PsdImageBlock(byte[] data)
    {
        // An empty array leaves the block empty with no raster, so GetPixels returns an empty
        // array.
        if (data.Length == 0)
        {
            isEmpty = true;
            return;
        }
        SetTotalLength(BigEndianConverter.ReadInt32BigEndian(data, 0));
        SetVersion(BigEndianConverter.ReadInt32BigEndian(data, 4));
        SetColorMode((ZenviNor.FileFormats.Psd.ColorModes)BigEndianConverter.ReadInt32BigEndian(data, 8));
        SetHeight(BigEndianConverter.ReadInt16BigEndian(data, 12));
        SetWidth(BigEndianConverter.ReadInt16BigEndian(data, 14));
        SetName(PsdStreamHelper.ReadSwappedUnicodeAt(data, 16));
        // The name takes its measured size plus one byte, and the caption size is rounded up to
        // even. Example: name 10 and caption 5 give a raster start of 16 + 11 + 6 = 33, so a total
        // length of 100 leaves 67 raster bytes.
        int num = PsdStreamHelper.MeasureUnicodeString(GetName()) + 1;
        SetCaption(PsdStreamHelper.ReadCountedStringAt(data, 16 + num));
        int num2 = PsdStreamHelper.GetPascalStringSize(GetCaption());
        num2 += num2 % 2;
        int num3 = 16 + num + num2;
        // The total length must cover the header and fit inside data, or the raster copy would run
        // past the array.
        if (GetTotalLength() < num3 || GetTotalLength() > data.Length)
        {
            throw new FormatException();
        }
        byte[] array = new byte[GetTotalLength() - num3];
        Array.Copy(data, num3, array, 0, array.Length);
        rasterData = new PsdRasterData(array, GetColorMode());
    }

    public int[] GetPixels()
    {
        if (rasterData == null)
        {
            return new int[0];
        }
        return rasterData.GetPixels();
    }

    public string GetCaption()
    {
        return caption;
    }

    public void SetCaption(string value)
    {
        // Trailing NUL characters are stripped here, as SetName also does for the name.
        caption = value.TrimEnd('\0');
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value.TrimEnd('\0');
    }

    public short GetHeight()
    {
        return height;
    }

    private void SetHeight(short value)
    {
        height = value;
    }

    public short GetWidth()
    {
        return width;
    }

    private void SetWidth(short value)
    {
        width = value;
    }

    public ZenviNor.FileFormats.Psd.ColorModes GetColorMode()
    {
        return colorMode;
    }

    private void SetColorMode(ZenviNor.FileFormats.Psd.ColorModes value)
    {
        colorMode = value;
    }

    public int GetVersion()
    {
        return version;
    }

    private void SetVersion(int value)
    {
        version = value;
    }

    public int GetTotalLength()
    {
        return totalLength;
    }

    private void SetTotalLength(int value)
    {
        totalLength = value;
    }

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1348564084;
    }

    public override int GetCrc()
    {
        // An empty block reports 0; otherwise the value is ComputeLength passed through
        // StreamPaddingHelper.Align.
        if (isEmpty)
        {
            return 0;
        }
        return StreamPaddingHelper.Align(ComputeLength());
    }

    public override int GetFlags()
    {
        return 4;
    }

    public void SetPixels(int[] pixels, ZenviNor.Rectangle bounds)
    {
        // pixels must hold exactly Width * Height values. The first call creates the raster,
        // clears isEmpty and takes color mode and version from the owner. Every call then replaces
        // the image and stores the aligned length minus 4 as the total length.
        if (bounds.Width * bounds.Height != pixels.Length)
        {
            throw new FormatException(ResourceStrings2.GetString(-923787540));
        }
        SetWidth((short)bounds.Width);
        SetHeight((short)bounds.Height);
        if (rasterData == null)
        {
            rasterData = new PsdRasterData();
            isEmpty = false;
            SetColorMode(GetOwner().fhbj());
            SetVersion(GetOwner().__n044e62dc77359b2ccc8cff5f());
        }
        rasterData.ReplaceImage(pixels, bounds);
        SetTotalLength(StreamPaddingHelper.Align(ComputeLength()) - 4);
    }

    public override void WriteBody(StreamContainer stream, int mode)
    {
        WriteOwnHeader(stream);
        if (!isEmpty)
        {
            // position is taken before the length field so PadStream pads relative to the body
            // start. The name gets a resource suffix, and four zero bytes follow the raster,
            // matching ComputeLength.
            long position = stream.Position;
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetTotalLength()));
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetVersion()));
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes((short)GetColorMode()));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetHeight()));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetWidth()));
            string fullName = GetName() + ResourceStrings2.GetString(-923292694);
            PsdStreamHelper.WriteLengthPrefixedUnicode(stream, fullName);
            PsdStreamHelper.WritePascalString(stream, GetCaption());
            byte[] value = rasterData.GetRawData();
            stream.Write(value);
            stream.Write(new byte[4]);
            StreamPaddingHelper.PadStream(stream, position);
        }
    }

    internal static PsdImageBlock CreateDefault()
    {
        PsdImageBlock block = new PsdImageBlock();
        InitializeDefaults(block);
        return block;
    }

    internal static void InitializeDefaults(PsdImageBlock block)
    {
        // A block without a caption gets a fresh GUID string, so every block from CreateDefault
        // has one.
        block.isEmpty = false;
        block.SetTotalLength(388);
        block.SetVersion(1);
        block.SetColorMode(ZenviNor.FileFormats.Psd.ColorModes.Rgb);
        block.SetWidth(4);
        block.SetHeight(1);
        block.SetName(ResourceStrings2.GetString(-923787611));
        block.rasterData = new PsdRasterData();
        if (string.IsNullOrEmpty(block.GetCaption()))
        {
            block.SetCaption(Guid.NewGuid().ToString());
        }
    }

    private int ComputeLength()
    {
        // Counts 16 bytes of fixed fields, the suffixed name, the caption, the raw raster and 4
        // trailing zero bytes.
        return 16 + PsdStreamHelper.MeasureUnicodeString(GetName() + ResourceStrings2.GetString(-923292694)) + PsdStreamHelper.GetPascalStringSize(GetCaption()) + rasterData.GetRawLength() + 4;
    }
}
