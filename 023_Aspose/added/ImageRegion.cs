using System;

/// <summary>
/// Integer rectangle (left, top, width, height). Its callers read it under several names: c()/GetWidth()
/// width, t()/GetHeight() height, n()/GetLeft()/GetX() left, B()/GetTop()/GetY() top,
/// b()/GetRight() right, m()/GetBottom() bottom, GetLocation() the top-left point and GetBottomRight() the
/// bottom-right point.
/// </summary>
internal partial struct ImageRegion
{
    private int x;
    private int y;
    private int width;
    private int height;

    public ImageRegion(int x, int y, int width, int height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// The rectangle with all four values zero.
    /// </summary>
    public static ImageRegion Empty()
    {
        return default(ImageRegion);
    }

    /// <summary>
    /// The rectangle from left, top, right and bottom.
    /// </summary>
    public static ImageRegion FromLTRB(int left, int top, int right, int bottom)
    {
        return new ImageRegion(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// The overlap of the two rectangles, or the zero rectangle when they do not overlap.
    /// </summary>
    public static ImageRegion Intersect(ImageRegion first, ImageRegion second)
    {
        int left = Math.Max(first.x, second.x);
        int right = Math.Min(first.x + first.width, second.x + second.width);
        int top = Math.Max(first.y, second.y);
        int bottom = Math.Min(first.y + first.height, second.y + second.height);
        if (right >= left && bottom >= top)
        {
            return new ImageRegion(left, top, right - left, bottom - top);
        }

        return default(ImageRegion);
    }

    /// <summary>
    /// The smallest rectangle that holds both rectangles.
    /// </summary>
    public static ImageRegion Union(ImageRegion first, ImageRegion second)
    {
        int left = Math.Min(first.x, second.x);
        int right = Math.Max(first.x + first.width, second.x + second.width);
        int top = Math.Min(first.y, second.y);
        int bottom = Math.Max(first.y + first.height, second.y + second.height);
        return new ImageRegion(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// True when all four values are zero.
    /// </summary>
    public bool IsEmpty
    {
        get { return this.x == 0 && this.y == 0 && this.width == 0 && this.height == 0; }
    }

    public int c()
    {
        return this.width;
    }

    public void c(int value)
    {
        this.width = value;
    }

    public int t()
    {
        return this.height;
    }

    public void t(int value)
    {
        this.height = value;
    }

    public int n()
    {
        return this.x;
    }

    public void n(int value)
    {
        this.x = value;
    }

    public int B()
    {
        return this.y;
    }

    public void B(int value)
    {
        this.y = value;
    }

    public void v(int top)
    {
        this.y = top;
    }

    public int b()
    {
        return this.x + this.width;
    }

    public int m()
    {
        return this.y + this.height;
    }

    public Extent GetLocation()
    {
        return new Extent(this.x, this.y);
    }

    public Extent GetBottomRight()
    {
        return new Extent(this.b(), this.m());
    }

    public int Width()
    {
        return this.width;
    }

    public int Height()
    {
        return this.height;
    }

    public int Left()
    {
        return this.x;
    }

    public int Top()
    {
        return this.y;
    }

    public int Right()
    {
        return this.b();
    }

    public int Bottom()
    {
        return this.m();
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetLeft()
    {
        return this.x;
    }

    public void SetLeft(int value)
    {
        this.x = value;
    }

    public int GetTop()
    {
        return this.y;
    }

    public void SetTop(int value)
    {
        this.y = value;
    }

    public int GetX()
    {
        return this.x;
    }

    public int GetY()
    {
        return this.y;
    }

    public int GetRight()
    {
        return this.b();
    }

    public int GetBottom()
    {
        return this.m();
    }

    /// <summary>
    /// Moves the top-left corner to the point.
    /// </summary>
    public void v(Extent location)
    {
        this.x = location.GetX();
        this.y = location.v();
    }

    /// <summary>
    /// Moves the top-left corner to (left, top).
    /// </summary>
    public void v(int left, int top)
    {
        this.x = left;
        this.y = top;
    }

    /// <summary>
    /// Shifts the rectangle by the point's values.
    /// </summary>
    public void d(Extent offset)
    {
        this.x += offset.GetX();
        this.y += offset.v();
    }

    /// <summary>
    /// Keeps only the part that lies inside the other rectangle.
    /// </summary>
    public void Intersect(ImageRegion other)
    {
        this = Intersect(this, other);
    }

    /// <summary>
    /// True when the two rectangles overlap.
    /// </summary>
    public bool v(ImageRegion other)
    {
        return other.x < this.x + this.width && this.x < other.x + other.width && other.y < this.y + this.height && this.y < other.y + other.height;
    }

    /// <summary>
    /// True when the other rectangle lies wholly inside this one.
    /// </summary>
    public bool d(ImageRegion other)
    {
        return this.x <= other.x && other.x + other.width <= this.x + this.width && this.y <= other.y && other.y + other.height <= this.y + this.height;
    }

    public bool Contains(int pointX, int pointY)
    {
        return this.x <= pointX && pointX < this.x + this.width && this.y <= pointY && pointY < this.y + this.height;
    }

    public bool d(int pointX, int pointY)
    {
        return this.Contains(pointX, pointY);
    }

    public bool Contains(Extent point)
    {
        return this.Contains(point.GetX(), point.v());
    }

    public static bool operator ==(ImageRegion left, ImageRegion right)
    {
        return left.x == right.x && left.y == right.y && left.width == right.width && left.height == right.height;
    }

    public static bool operator !=(ImageRegion left, ImageRegion right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is ImageRegion && this == (ImageRegion)obj;
    }

    public override int GetHashCode()
    {
        return this.x ^ (this.y << 13 | (int)((uint)this.y >> 19)) ^ (this.width << 26 | (int)((uint)this.width >> 6)) ^ (this.height << 7 | (int)((uint)this.height >> 25));
    }

    public override string ToString()
    {
        return "{X=" + this.x + ",Y=" + this.y + ",Width=" + this.width + ",Height=" + this.height + "}";
    }
}
