/// <summary>
/// Mutable holder for one image's header values, such as counts, a left-top-right-bottom box and
/// color data, with no checks or logic. Most values are public fields. Weights and mode sit behind
/// get and set methods that only store and return them, so the weights array is held by reference.
/// </summary>
internal sealed class ImageHeader7
{
    public bool IsValid;

    public int Depth;

    public int StackIndex;

    public int CleanrecVertexCount;

    public bool IsPolyline;

    public int CleanrecCoordCount;

    public int PolyfileIndexCount;

    public int PointCount;

    public int FontNameLength;

    public int Attribute0;

    public int Attribute1;

    public int Attribute2;

    public int Attribute3;

    public int Left;

    public int Top;

    public int Right;

    public int Bottom;

    public int UnvertexCount;

    public int[] DeviceIndependentColors;

    public bool HasColorTable;

    public int Color;

    public byte[,] Color16;

    private int[,] weights;

    private byte mode;

    public int[,] GetWeights()
    {
        return this.weights;
    }

    public void SetWeights(int[,] value)
    {
        this.weights = value;
    }

    public byte GetMode()
    {
        return this.mode;
    }

    public void SetMode(byte value)
    {
        this.mode = value;
    }
}
