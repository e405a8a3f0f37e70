/// <summary>
/// Holds a flat array of doubles sized width × height × 2, together with depth, stride and layer
/// counts that are stored but play no part in that size; a 4 × 3 buffer holds 24 values. GetBuffer
/// hands out the live array, so writes through it change this object, while Clone allocates a
/// same-sized buffer and copies every value into it.
/// </summary>
internal sealed class DataBuffer
{
    private double[] buffer;
    private readonly int layers;
    private readonly int depth;
    private readonly int stride;
    private readonly int width;
    private readonly int height;

    internal DataBuffer(int width, int height, int depth, int stride, int layers)
    {
        this.width = width;
        this.height = height;
        this.depth = depth;
        this.stride = stride;
        this.layers = layers;
        SetData(new double[width * height * 2]);
    }

    private double[] GetData()
    {
        return buffer;
    }

    private void SetData(double[] value)
    {
        buffer = value;
    }

    internal int GetLayers()
    {
        return layers;
    }

    internal int GetDepth()
    {
        return depth;
    }

    internal int GetStride()
    {
        return stride;
    }

    internal int GetWidth()
    {
        return width;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal double[] GetBuffer()
    {
        return GetData();
    }

    internal DataBuffer Clone()
    {
        DataBuffer copy = new DataBuffer(GetWidth(), GetHeight(), GetDepth(), GetStride(), GetLayers());
        GetData().CopyTo(copy.GetData(), 0);
        return copy;
    }
}
