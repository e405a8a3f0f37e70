/// <summary>
/// A mutable float rectangle held as four edges, treated as empty when Left &gt;= Right or Top
/// &gt;= Bottom. Width, height and centre are derived from the edges. The box can be built from
/// point lists, grown by union or shrunk by intersection, and converted to an integer BoundsValue
/// in three ways. Because it is a struct, mutating methods change only the copy they are called on.
/// </summary>
internal struct BoundingBox {
    /// <summary>
    /// The default value has all four edges at zero, which IsEmpty reports as empty.
    /// </summary>
    public static readonly BoundingBox Empty;
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;
    public BoundingBox(float left, float top, float right, float bottom) {
        Left = left;
        Top = top;
        Right = right;
        this.Bottom = bottom;
    }
    public float GetCenterX() {
        return (Left + Right) / 2f;
    }
    public float GetCenterY() {
        return (Top + this.Bottom) / 2f;
    }
    public float GetWidth() {
        return Right - Left;
    }
    public float GetHeight() {
        return this.Bottom - Top;
    }
    public bool IsEmpty() {
        // Zero-size boxes count as empty, as do inverted ones such as Left 5, Right 2.
        return Left >= Right || Top >= this.Bottom;
    }
    public void Reset() {
        Left = 0f;
        Top = 0f;
        Right = 0f;
        this.Bottom = 0f;
    }
    public bool SetFromPoints(System.Collections.Generic.List<PointValue> points) {
        float check, minX, minY;
        int i;
        float x, y, maxX, maxY;
        bool result = true;
        // An empty list leaves an all-zero box and still returns true.
        if (points.Count <= 0) {
            Left = 0f;
            Top = 0f;
            Right = 0f;
            this.Bottom = 0f;
        } else {
            minX = maxX = points[0].gwe;
            minY = maxY = points[0].gwf;
            // check starts at 0 and is only multiplied, so it stays 0 while every coordinate is
            // finite. A NaN or infinite coordinate, such as a point (inf, 2), makes it NaN (0 *
            // inf), and it stays NaN.
            check = 0f;
            check *= minX;
            check *= minY;
            for (i = 1; i < points.Count; i++) {
                x = points[i].gwe;
                y = points[i].gwf;
                check *= x;
                check *= y;
                if (x < minX) {
                    minX = x;
                }
                if (x > maxX) {
                    maxX = x;
                }
                if (y < minY) {
                    minY = y;
                }
                if (y > maxY) {
                    maxY = y;
                }
            }
            // Any non-finite coordinate collapses the whole box to zero and the method returns
            // false.
            if (check != 0f) {
                float zero = 0f;
                maxY = zero;
                maxX = zero;
                minY = zero;
                minX = zero;
                result = false;
            }
            this.Set(minX, minY, maxX, maxY);
        }
        return result;
    }
    public bool SetFromPoints(PointValue[] points, int count) {
        float check, minX, minY;
        int i;
        float x, y, maxX, maxY;
        bool result = true;
        // Only the first count entries are read. A count of zero or less resets the box and
        // returns true without touching the array.
        if (count <= 0) {
            Reset();
            return true;
        }
        minX = maxX = points[0].gwe;
        minY = maxY = points[0].gwf;
        check = 0f;
        check *= minX;
        check *= minY;
        for (i = 1; i < count; i++) {
            x = points[i].gwe;
            y = points[i].gwf;
            check *= x;
            check *= y;
            if (x < minX) {
                minX = x;
            }
            if (x > maxX) {
                maxX = x;
            }
            if (y < minY) {
                minY = y;
            }
            if (y > maxY) {
                maxY = y;
            }
        }
        if (check != 0f) {
            float zero = 0f;
            maxY = zero;
            maxX = zero;
            minY = zero;
            minX = zero;
            result = false;
        }
        this.Set(minX, minY, maxX, maxY);
        return result;
    }
    public void ToRect(ref BoundsValue rect) {
        rect.d(FilterTable.t(Left), FilterTable.t(Top), FilterTable.t(Right), FilterTable.t(this.Bottom));
    }
    public void ToOuterRect(ref BoundsValue rect) {
        // Floor on the top-left and ceiling on the bottom-right give the smallest integer rect
        // covering the box, so (1.2, 1.7, 3.1, 4.0) becomes (1, 1, 4, 4).
        rect.d((int)System.Math.Floor((double)Left), (int)System.Math.Floor((double)Top), (int)System.Math.Ceiling((double)Right), (int)System.Math.Ceiling((double)this.Bottom));
    }
    public void ToCenteredRect(ref BoundsValue rect) {
        int width = FilterTable.t(this.GetWidth());
        int height = FilterTable.t(this.GetHeight());
        // The origin shifts back by half the gap between the integer and float sizes, so the
        // integer rect stays centred on the float one.
        int left = FilterTable.t(Left - (width - this.GetWidth()) / 2f);
        int top = FilterTable.t(Top - (height - this.GetHeight()) / 2f);
        rect.d(left, top, left + width, top + height);
    }
    public void SetFromRect(BoundsValue rect) {
        Left = rect.cli;
        Top = rect.clj;
        Right = rect.clk;
        this.Bottom = rect.t;
    }
    public void Set(float left, float top, float right, float bottom) {
        Left = left;
        Top = top;
        Right = right;
        this.Bottom = bottom;
    }
    public void Deflate(float dx, float dy) {
        // Positive amounts pull every side inward, so Deflate(1, 2) on (0, 0, 10, 10) gives (1, 2,
        // 9, 8). Nothing stops the edges crossing.
        Left += dx;
        Top += dy;
        Right -= dx;
        this.Bottom -= dy;
    }
    public void Inflate(float dx, float dy) {
        this.Deflate(-dx, -dy);
    }
    public void UnionWith(float left, float top, float right, float bottom) {
        // An empty incoming box changes nothing. If this box is empty, it is replaced outright, so
        // its old edges do not enter the union.
        if (left >= right || top >= bottom) {
            return;
        }
        if (Left >= Right || Top >= this.Bottom) {
            this.Set(left, top, right, bottom);
            return;
        }
        if (left < Left) {
            Left = left;
        }
        if (top < Top) {
            Top = top;
        }
        if (right > Right) {
            Right = right;
        }
        if (bottom > this.Bottom) {
            this.Bottom = bottom;
        }
    }
    public bool IntersectWith(BoundingBox other) {
        float left = System.Math.Max(Left, other.Left);
        float right = System.Math.Min(Right, other.Right);
        float top = System.Math.Max(Top, other.Top);
        float bottom = System.Math.Min(this.Bottom, other.Bottom);
        // The negated tests make NaN edges fail as well. With no overlap the box keeps its edges
        // and the result is false, and boxes that only touch, such as right 5 against left 5,
        // count as no overlap.
        if (!(left < right) || !(top < bottom)) {
            return false;
        }
        this.Set(left, top, right, bottom);
        return true;
    }
    public void Normalize() {
        if (Left > Right) {
            FilterTable.d<float>(ref Left, ref Right);
        }
        if (Top > this.Bottom) {
            FilterTable.d<float>(ref Top, ref this.Bottom);
        }
    }
    public void GetCorners(PointValue[] corners) {
        // corners needs at least four entries, filled in order top-left, top-right, bottom-right,
        // bottom-left.
        corners[0].ngv(Left, Top);
        corners[1].ngv(Right, Top);
        corners[2].ngv(Right, this.Bottom);
        corners[3].ngv(Left, this.Bottom);
    }
    internal bool Contains(BoundingBox other) {
        // The comparisons are strict, so a box that shares any edge with this one, or equals it,
        // is not contained.
        return other.Left > Left && other.Right < Right && other.Top > Top && other.Bottom < this.Bottom;
    }
}
