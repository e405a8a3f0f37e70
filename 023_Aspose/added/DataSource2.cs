using System;

/// <summary>
/// Integer size: GetWidth() gives the width, v() and GetHeight() the height, as its callers
/// read them.
/// </summary>
[Serializable]
internal struct DataSource2
{
    private int width;
    private int height;

    public DataSource2(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// The float size with its fractions cut off, as FloatPoint.ToRectangle hands it on.
    /// </summary>
    public static DataSource2 Truncate(FloatPoint size)
    {
        return new DataSource2((int)size.GetX(), (int)size.GetY());
    }

    public int v()
    {
        return this.height;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }
}
