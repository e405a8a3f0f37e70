/*
 * Keeps a bit reader fixed at construction plus a set of values exposed only through get/set
 * pairs, and builds a jagged grid of Huffman decoders from them. AllocateTiles reads the row count
 * from GetHeight (stored in the field width), so SetHeight must come first; DrawPoint needs
 * SetCanvas first. Every decoder in the grid is built over the same shared input reader.
 */
using SelneNo.Sources;

internal sealed class PixelTileGrid
{
    private readonly BitReader5 inputBuffer;
    private int[] buffer;
    private int rowNum;
    private JpegEncoderState colorsInverter;
    private HuffmanDecoder[][] currentPixels;
    private int currentPixelsIndex;
    private int width;
    private ChannelInfo colors;
    private int pixelSamples;

    public PixelTileGrid(BitReader5 _inputBuffer)
    {
        inputBuffer = _inputBuffer;
    }

    public int[] GetLookup()
    {
        return buffer;
    }

    public void SetLookup(int[] value)
    {
        buffer = value;
    }

    public int GetDepth()
    {
        return rowNum;
    }

    public void SetDepth(int value)
    {
        rowNum = value;
    }

    public JpegEncoderState GetCanvas()
    {
        return colorsInverter;
    }

    public void SetCanvas(JpegEncoderState value)
    {
        colorsInverter = value;
    }

    public HuffmanDecoder[][] GetTiles()
    {
        return currentPixels;
    }

    public void SetTiles(HuffmanDecoder[][] value)
    {
        currentPixels = value;
    }

    public int GetWidth()
    {
        return currentPixelsIndex;
    }

    public void SetWidth(int value)
    {
        currentPixelsIndex = value;
    }

    public int GetHeight()
    {
        return width;
    }

    public void SetHeight(int value)
    {
        width = value;
    }

    public ChannelInfo GetChannelInfo()
    {
        return colors;
    }

    public void SetChannelInfo(ChannelInfo value)
    {
        colors = value;
    }

    public int GetLevel()
    {
        return pixelSamples;
    }

    public void SetLevel(int value)
    {
        pixelSamples = value;
    }

    /// <summary>
    /// Forwards the two values to the canvas with DrawMode.Default; a canvas that was never set
    /// makes this throw NullReferenceException.
    /// </summary>
    public void DrawPoint(int r, int g)
    {
        GetCanvas().Configure(r, g, DrawMode.Default);
    }

    /// <summary>
    /// Replaces any previous grid with GetHeight() rows of pixelArraySize new decoders each. For
    /// example, a height of 3 and a size of 4 gives 12 decoders; a height of 0 gives an empty outer
    /// array.
    /// </summary>
    public void AllocateTiles(int pixelArraySize)
    {
        SetTiles(new HuffmanDecoder[GetHeight()][]);
        for (int i = 0; i < GetHeight(); i++)
        {
            GetTiles()[i] = new HuffmanDecoder[pixelArraySize];
            for (int j = 0; j < pixelArraySize; j++)
            {
                GetTiles()[i][j] = new HuffmanDecoder(inputBuffer);
            }
        }
    }
}
