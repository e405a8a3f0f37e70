using System;

namespace Aspose.PSD
{
    /// <summary>
    /// An integer rectangle: location and size.
    /// </summary>
    public struct Rectangle
    {
        public static readonly Rectangle Empty = new Rectangle();

        private int x;
        private int y;
        private int width;
        private int height;

        public Rectangle(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rectangle(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public int X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public int Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public int Left
        {
            get { return this.x; }
        }

        public int Top
        {
            get { return this.y; }
        }

        public int Right
        {
            get { return this.x + this.width; }
        }

        public int Bottom
        {
            get { return this.y + this.height; }
        }

        public Point Location
        {
            get { return new Point(this.x, this.y); }
            set
            {
                this.x = value.X;
                this.y = value.Y;
            }
        }

        public Size Size
        {
            get { return new Size(this.width, this.height); }
            set
            {
                this.width = value.Width;
                this.height = value.Height;
            }
        }

        public bool IsEmpty
        {
            get { return this.x == 0 && this.y == 0 && this.width == 0 && this.height == 0; }
        }

        public bool HasArea()
        {
            return this.width > 0 && this.height > 0;
        }

        public static Rectangle FromLeftTopRightBottom(int left, int top, int right, int bottom)
        {
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public static Rectangle Round(RectangleF value)
        {
            return new Rectangle((int)Math.Round(value.X), (int)Math.Round(value.Y), (int)Math.Round(value.Width), (int)Math.Round(value.Height));
        }

        /// <summary>
        /// The common part of two rectangles, or Empty when they do not overlap.
        /// </summary>
        public static Rectangle Intersect(Rectangle a, Rectangle b)
        {
            int left = Math.Max(a.Left, b.Left);
            int right = Math.Min(a.Right, b.Right);
            int top = Math.Max(a.Top, b.Top);
            int bottom = Math.Min(a.Bottom, b.Bottom);
            if (right >= left && bottom >= top)
            {
                return FromLeftTopRightBottom(left, top, right, bottom);
            }

            return Empty;
        }

        public void Intersect(Rectangle rectangle)
        {
            this = Intersect(rectangle, this);
        }

        public static Rectangle Union(Rectangle a, Rectangle b)
        {
            return FromLeftTopRightBottom(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public bool IntersectsWith(Rectangle rectangle)
        {
            return rectangle.Left < this.Right && this.Left < rectangle.Right && rectangle.Top < this.Bottom && this.Top < rectangle.Bottom;
        }

        public bool Contains(int x, int y)
        {
            return this.x <= x && x < this.Right && this.y <= y && y < this.Bottom;
        }

        public bool Contains(Point point)
        {
            return this.Contains(point.X, point.Y);
        }

        public bool Contains(Rectangle rectangle)
        {
            return this.x <= rectangle.X && rectangle.Right <= this.Right && this.y <= rectangle.Y && rectangle.Bottom <= this.Bottom;
        }

        public void Offset(int dx, int dy)
        {
            this.x += dx;
            this.y += dy;
        }

        public void Offset(Point offset)
        {
            this.Offset(offset.X, offset.Y);
        }

        public static implicit operator RectangleF(Rectangle rectangle)
        {
            return new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static bool operator ==(Rectangle left, Rectangle right)
        {
            return left.X == right.X && left.Y == right.Y && left.Width == right.Width && left.Height == right.Height;
        }

        public static bool operator !=(Rectangle left, Rectangle right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Rectangle && (Rectangle)obj == this;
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
}
