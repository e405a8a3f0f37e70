/// <summary>
/// Decodes incoming sample bytes into a byte buffer padded per row and sized from the shape state.
/// The constructor takes the dimensions and channel count from the state, then allocates the buffer
/// and picks a PixelDecoder by component count and colour model. Callers place the write cursor
/// with SetCursorRows and feed bytes through ReadByteInto or ReadBytesInto, which move the cursor
/// forward by however many bytes the decoder wrote.
/// </summary>
internal sealed class PixelDataReader
{
    private readonly TransformMatrix colorModelValue;

    private readonly bool planar;

    private readonly byte[] buffer;

    private readonly PixelDecoder decoder;

    private int cursor;

    private readonly int columns;

    private readonly int depth;

    private readonly int planeCount;

    private readonly int channels;

    public PixelDataReader(ShapeStateBase state, string colorModel)
    {
        columns = state.GetLength();
        depth = state.GetWidth();
        colorModelValue = state.GetBrush();
        planeCount = state.GetOffset();
        // For these two state types the channel count follows the state's component count;
        // otherwise it is 1 for the decoded colour-model name and 3 for any other name.
        if (state is ArgumentCollector || state is TreeNode2)
        {
            channels = state.GetOffset();
        }
        else
        {
            channels = colorModel == StringDecoder.DecodeString(312942942) ? 1 : 3;
        }
        planar = state.HasMatchingTransform();
        // Has to come after the field assignments above, because GetBufferSize reads columns,
        // channels and depth; for example, 10 columns by 3 channels gives 30 row bytes, which are
        // padded by AlignToFourBytes and then multiplied by depth.
        buffer = new byte[GetBufferSize()];
        decoder = CreateDecoder(state, colorModel);
    }

    private static PixelDecoder CreateDecoder(ShapeStateBase state, string colorModel)
    {
        // Chooses by component count: 1, 3 and 4 have decoders, and any other count throws
        // NotSupportedException with the colour model appended.
        switch (state.GetOffset())
        {
            case 1:
                return new GrayscalePixelWriter2();
            case 3:
                if (state.IsEnabled())
                {
                    return new Rgb24PngFormat();
                }
                return new Rgb24PixelPacker();
            case 4:
                if (colorModel == StringDecoder.DecodeString(312943971))
                {
                    bool isDct = false;
                    // The DCT check looks only at the first item, and only when the state is not
                    // enabled.
                    if (!state.IsEnabled())
                    {
                        ColorProfileEntry entry = state.GetItems()[0] as ColorProfileEntry;
                        isDct = entry != null && entry.IsDct;
                    }
                    if (isDct)
                    {
                        return new CmykToRgbDecoder();
                    }
                    return new CmykPixelConverter();
                }
                if (state.IsEnabled())
                {
                    return new Rgba32Format();
                }
                return new Rgba32PixelConverter();
            default:
                throw new System.NotSupportedException(StringDecoder.DecodeString(312950673) + colorModel);
        }
    }

    public SelneNo.PixelDataFormat GetPixelFormat()
    {
        return decoder.GetPixelFormat();
    }

    public TransformMatrix GetColorModelValue()
    {
        return colorModelValue;
    }

    public int GetRowBytes()
    {
        return GetColumns() * GetChannels();
    }

    public int GetUnitBytes()
    {
        return BitmapConverter.AlignToFourBytes(GetRowBytes());
    }

    public int GetBufferSize()
    {
        return GetUnitBytes() * GetDepth();
    }

    public bool GetPlanarFlag()
    {
        return planar;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public int GetColumns()
    {
        return columns;
    }

    public int GetDepth()
    {
        return depth;
    }

    public int GetPlaneCount()
    {
        return planeCount;
    }

    public int GetChannels()
    {
        return channels;
    }

    /// <summary>
    /// The cursor is a byte offset, so rows are measured in padded row widths.
    /// </summary>
    public void SetCursorRows(int rows)
    {
        cursor = rows * GetUnitBytes();
    }

    public int ReadByteInto(byte value)
    {
        // The decoder writes at the cursor and returns how many bytes it wrote, and that count
        // moves the cursor forward.
        int written = decoder.DecodeByte(value, GetBuffer(), cursor);
        cursor += written;
        return written;
    }

    public int ReadBytesInto(byte[] data, int count)
    {
        int written = decoder.DecodeBytes(data, GetBuffer(), cursor, count);
        cursor += written;
        return written;
    }

    public bool HasMore()
    {
        return decoder.__n0c4395c3ae7b482518ddba92();
    }
}
