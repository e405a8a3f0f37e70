using System;

/// <summary>
/// Position, size and edges of the region; an empty region stands for the whole image.
/// </summary>
internal partial struct BlockRegion
{
    private int x;

    private int y;

    private int width;

    private int height;

    public BlockRegion(int x, int y, int width, int height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public BlockRegion(ColorBuffer location, Bitmap3 size)
        : this(location.GetX(), location.GetY(), size.GetWidth(), size.GetHeight())
    {
    }

    /// <summary>The empty region.</summary>
    public static BlockRegion Empty()
    {
        return new BlockRegion();
    }

    public bool IsEmpty
    {
        get { return this.x == 0 && this.y == 0 && this.width == 0 && this.height == 0; }
    }

    /// <summary>Whether the region is empty, that is, spans whole rows of the image.</summary>
    public bool IsFullWidth
    {
        get { return this.IsEmpty; }
    }

    public int GetX() => this.x;

    public int GetY() => this.y;

    public int GetLeft() => this.x;

    public int GetTop() => this.y;

    public int GetWidth() => this.width;

    public int GetHeight() => this.height;

    public int GetRight() => this.x + this.width;

    public int GetBottom() => this.y + this.height;

    public int Left() => this.x;

    public int Top() => this.y;

    public int Width() => this.width;

    public int Height() => this.height;

    public int Right() => this.GetRight();

    public int Bottom() => this.GetBottom();

    /// <summary>The left edge.</summary>
    public int n() => this.x;

    /// <summary>The top edge.</summary>
    public int B() => this.y;

    /// <summary>The width.</summary>
    public int c() => this.width;

    /// <summary>The height.</summary>
    public int t() => this.height;

    /// <summary>The right edge.</summary>
    public int b() => this.GetRight();

    /// <summary>The bottom edge.</summary>
    public int m() => this.GetBottom();

    public ColorBuffer GetLocation() => new ColorBuffer(this.x, this.y);

    public ColorBuffer Location() => this.GetLocation();

    public ColorBuffer GetOrigin() => this.GetLocation();

    /// <summary>The bottom-right corner.</summary>
    public ColorBuffer GetBottomRight() => new ColorBuffer(this.GetRight(), this.GetBottom());

    public Bitmap3 GetSize() => new Bitmap3(this.width, this.height);

    public void SetX(int value) => this.x = value;

    public void SetY(int value) => this.y = value;

    public void SetWidth(int value) => this.width = value;

    public void SetHeight(int value) => this.height = value;

    public void SetSize(Bitmap3 size)
    {
        this.width = size.GetWidth();
        this.height = size.GetHeight();
    }

    /// <summary>Moves the top-left corner to the given position.</summary>
    public void d(ColorBuffer location)
    {
        this.x = location.GetX();
        this.y = location.GetY();
    }

    /// <summary>Sets the top edge.</summary>
    public void v(int top) => this.y = top;

    public bool Contains(int x, int y)
    {
        return x >= this.x && x < this.GetRight() && y >= this.y && y < this.GetBottom();
    }

    /// <summary>Whether the point lies inside.</summary>
    public bool d(int x, int y) => this.Contains(x, y);

    public void Offset(int dx, int dy)
    {
        this.x += dx;
        this.y += dy;
    }

    public void Offset(ColorBuffer shift) => this.Offset(shift.GetX(), shift.GetY());

    /// <summary>Moves the region by the given amounts.</summary>
    public void v(int dx, int dy) => this.Offset(dx, dy);

    /// <summary>Moves the region by the given position.</summary>
    public void v(ColorBuffer shift) => this.Offset(shift);

    /// <summary>The common part of two regions; empty where they do not overlap.</summary>
    public static BlockRegion Intersect(BlockRegion a, BlockRegion b)
    {
        int left = Math.Max(a.x, b.x);
        int right = Math.Min(a.GetRight(), b.GetRight());
        int top = Math.Max(a.y, b.y);
        int bottom = Math.Min(a.GetBottom(), b.GetBottom());
        if (right >= left && bottom >= top)
        {
            return new BlockRegion(left, top, right - left, bottom - top);
        }

        return new BlockRegion();
    }

    public static BlockRegion Intersection(BlockRegion a, BlockRegion b) => Intersect(a, b);

    public void Intersect(BlockRegion other) => this = Intersect(this, other);

    public static bool operator ==(BlockRegion left, BlockRegion right)
    {
        return left.x == right.x && left.y == right.y && left.width == right.width && left.height == right.height;
    }

    public static bool operator !=(BlockRegion left, BlockRegion right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is BlockRegion && this == (BlockRegion)obj;
    }

    public override int GetHashCode()
    {
        return this.x ^ (this.y << 13) ^ (this.width << 26) ^ (this.height << 7);
    }
}
