using System;

/// <summary>
/// An integer x and y position, such as the corner of a <see cref="BlockRegion"/>.
/// </summary>
[Serializable]
internal struct ColorBuffer
{
    private int x;

    private int y;

    public ColorBuffer(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>The position (0, 0).</summary>
    public static ColorBuffer Empty()
    {
        return new ColorBuffer();
    }

    /// <summary>The position (0, 0).</summary>
    public static ColorBuffer GetOrigin()
    {
        return new ColorBuffer();
    }

    public int GetX()
    {
        return this.x;
    }

    public int GetY()
    {
        return this.y;
    }

    public void SetX(int value)
    {
        this.x = value;
    }

    public void SetY(int value)
    {
        this.y = value;
    }

    /// <summary>The y coordinate.</summary>
    public int v()
    {
        return this.y;
    }
}
