using System;
using System.Collections.Generic;

namespace SelneNo
{
    /// <summary>
    /// An integer rectangle: the left-top corner (X, Y) and its Width and Height.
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

        public Rectangle(Point location, Size size)
            : this(location.X, location.Y, size.Width, size.Height)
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
            get { return this.width <= 0 || this.height <= 0; }
        }

        public bool HasArea
        {
            get { return this.width > 0 && this.height > 0; }
        }

        public long GetArea()
        {
            return (long)this.width * this.height;
        }

        /// <summary>
        /// The point just past the right bottom corner: (Right, Bottom).
        /// </summary>
        public Point GetEndPoint()
        {
            return new Point(this.Right, this.Bottom);
        }

        public bool Contains(int px, int py)
        {
            return px >= this.x && px < this.Right && py >= this.y && py < this.Bottom;
        }

        public bool Contains(Point point)
        {
            return this.Contains(point.X, point.Y);
        }

        public bool Contains(Rectangle rectangle)
        {
            return rectangle.X >= this.x && rectangle.Right <= this.Right && rectangle.Y >= this.y && rectangle.Bottom <= this.Bottom;
        }

        public bool IntersectsWith(Rectangle rectangle)
        {
            return rectangle.X < this.Right && this.x < rectangle.Right && rectangle.Y < this.Bottom && this.y < rectangle.Bottom;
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

        public void Inflate(int dx, int dy)
        {
            this.x -= dx;
            this.y -= dy;
            this.width += 2 * dx;
            this.height += 2 * dy;
        }

        /// <summary>
        /// Turns a negative width or height into a positive one, keeping the area covered.
        /// </summary>
        public void Normalize()
        {
            if (this.width < 0)
            {
                this.x += this.width;
                this.width = -this.width;
            }

            if (this.height < 0)
            {
                this.y += this.height;
                this.height = -this.height;
            }
        }

        /// <summary>
        /// Cuts the rectangle into tiles of at most tileWidth x tileHeight, row by row, left to right.
        /// </summary>
        public IEnumerable<Rectangle> Split(int tileWidth, int tileHeight)
        {
            for (int top = this.y; top < this.Bottom; top += tileHeight)
            {
                for (int left = this.x; left < this.Right; left += tileWidth)
                {
                    yield return FromLeftTopRightBottom(left, top, Math.Min(left + tileWidth, this.Right), Math.Min(top + tileHeight, this.Bottom));
                }
            }
        }

        public System.Drawing.Rectangle ToGdiRectangle()
        {
            return new System.Drawing.Rectangle(this.x, this.y, this.width, this.height);
        }

        public static Rectangle FromLeftTopRightBottom(int left, int top, int right, int bottom)
        {
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public static Rectangle FromLTRB(int left, int top, int right, int bottom)
        {
            return FromLeftTopRightBottom(left, top, right, bottom);
        }

        public static Rectangle Intersect(Rectangle a, Rectangle b)
        {
            int left = Math.Max(a.Left, b.Left);
            int top = Math.Max(a.Top, b.Top);
            int right = Math.Min(a.Right, b.Right);
            int bottom = Math.Min(a.Bottom, b.Bottom);
            if (right < left || bottom < top)
            {
                return Empty;
            }

            return FromLeftTopRightBottom(left, top, right, bottom);
        }

        public void Intersect(Rectangle rectangle)
        {
            this = Intersect(this, rectangle);
        }

        public static Rectangle Union(Rectangle a, Rectangle b)
        {
            return FromLeftTopRightBottom(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public static Rectangle Round(RectangleF value)
        {
            return new Rectangle((int)Math.Round(value.X), (int)Math.Round(value.Y), (int)Math.Round(value.Width), (int)Math.Round(value.Height));
        }

        public static Rectangle Ceiling(RectangleF value)
        {
            return new Rectangle((int)Math.Ceiling(value.X), (int)Math.Ceiling(value.Y), (int)Math.Ceiling(value.Width), (int)Math.Ceiling(value.Height));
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
            return obj is Rectangle && this == (Rectangle)obj;
        }

        public override int GetHashCode()
        {
            return this.x ^ ((this.y << 13) | (this.y >> 19)) ^ ((this.width << 26) | (this.width >> 6)) ^ ((this.height << 7) | (this.height >> 25));
        }
    }
}
