namespace ZenviNor
{
    using System;

    /// <summary>
    /// A rectangle of single-precision coordinates: left and top edges, width and height.
    /// </summary>
    public struct RectangleF
    {
        public static readonly RectangleF Empty = new RectangleF();

        private float x;
        private float y;
        private float width;
        private float height;

        public RectangleF(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public RectangleF(PointF location, SizeF size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public float X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public float Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public float Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public float Left
        {
            get { return this.x; }
        }

        public float Top
        {
            get { return this.y; }
        }

        public float Right
        {
            get { return this.x + this.width; }
        }

        public float Bottom
        {
            get { return this.y + this.height; }
        }

        public PointF Location
        {
            get { return new PointF(this.x, this.y); }
            set
            {
                this.x = value.X;
                this.y = value.Y;
            }
        }

        public SizeF Size
        {
            get { return new SizeF(this.width, this.height); }
            set
            {
                this.width = value.Width;
                this.height = value.Height;
            }
        }

        public bool IsEmpty
        {
            get { return this.width <= 0 || this.height <= 0; }
        }

        public static RectangleF FromLeftTopRightBottom(float left, float top, float right, float bottom)
        {
            return new RectangleF(left, top, right - left, bottom - top);
        }

        public static RectangleF Intersect(RectangleF a, RectangleF b)
        {
            float left = Math.Max(a.Left, b.Left);
            float top = Math.Max(a.Top, b.Top);
            float right = Math.Min(a.Right, b.Right);
            float bottom = Math.Min(a.Bottom, b.Bottom);
            return right >= left && bottom >= top ? FromLeftTopRightBottom(left, top, right, bottom) : Empty;
        }

        public void Intersect(RectangleF rectangle)
        {
            this = Intersect(this, rectangle);
        }

        public static RectangleF Union(RectangleF a, RectangleF b)
        {
            return FromLeftTopRightBottom(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public bool IntersectsWith(RectangleF rectangle)
        {
            return rectangle.Left < this.Right && this.Left < rectangle.Right && rectangle.Top < this.Bottom && this.Top < rectangle.Bottom;
        }

        public bool Contains(float px, float py)
        {
            return this.x <= px && px < this.Right && this.y <= py && py < this.Bottom;
        }

        public bool Contains(PointF point)
        {
            return this.Contains(point.X, point.Y);
        }

        public void Offset(float dx, float dy)
        {
            this.x += dx;
            this.y += dy;
        }

        public void Inflate(float dx, float dy)
        {
            this.x -= dx;
            this.y -= dy;
            this.width += 2 * dx;
            this.height += 2 * dy;
        }

        public static bool operator ==(RectangleF a, RectangleF b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(RectangleF a, RectangleF b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is RectangleF && this == (RectangleF)obj;
        }

        public override int GetHashCode()
        {
            return this.x.GetHashCode() ^ this.y.GetHashCode() * 31 ^ this.width.GetHashCode() * 17 ^ this.height.GetHashCode() * 7;
        }

        public override string ToString()
        {
            return "{X=" + this.x + ",Y=" + this.y + ",Width=" + this.width + ",Height=" + this.height + "}";
        }
    }
}
