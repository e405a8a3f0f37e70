using System;

/// <summary>
/// An integer width and height, such as the size of a <see cref="BlockRegion"/>.
/// </summary>
[Serializable]
internal struct Bitmap3
{
    private readonly int width;

    private readonly int height;

    public Bitmap3(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }

    /// <summary>The height.</summary>
    public int v()
    {
        return this.height;
    }
}
