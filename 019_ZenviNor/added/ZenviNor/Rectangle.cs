namespace ZenviNor
{
    using System;

    /// <summary>
    /// A rectangle of integer coordinates: left and top edges, width and height.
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

        public static Rectangle FromLeftTopRightBottom(int left, int top, int right, int bottom)
        {
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public static Rectangle FromPoints(Point first, Point second)
        {
            return FromLeftTopRightBottom(Math.Min(first.X, second.X), Math.Min(first.Y, second.Y), Math.Max(first.X, second.X), Math.Max(first.Y, second.Y));
        }

        /// <summary>
        /// The common part of two rectangles, or Empty where they do not overlap.
        /// </summary>
        public static Rectangle Intersect(Rectangle a, Rectangle b)
        {
            int left = Math.Max(a.Left, b.Left);
            int top = Math.Max(a.Top, b.Top);
            int right = Math.Min(a.Right, b.Right);
            int bottom = Math.Min(a.Bottom, b.Bottom);
            return right >= left && bottom >= top ? FromLeftTopRightBottom(left, top, right, bottom) : Empty;
        }

        public void Intersect(Rectangle rectangle)
        {
            this = Intersect(this, rectangle);
        }

        public static Rectangle Union(Rectangle a, Rectangle b)
        {
            return FromLeftTopRightBottom(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public static Rectangle Round(RectangleF rectangle)
        {
            return new Rectangle((int)Math.Round(rectangle.X), (int)Math.Round(rectangle.Y), (int)Math.Round(rectangle.Width), (int)Math.Round(rectangle.Height));
        }

        public bool IntersectsWith(Rectangle rectangle)
        {
            return rectangle.Left < this.Right && this.Left < rectangle.Right && rectangle.Top < this.Bottom && this.Top < rectangle.Bottom;
        }

        public bool Contains(int px, int py)
        {
            return this.x <= px && px < this.Right && this.y <= py && py < this.Bottom;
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

        public void Inflate(int dx, int dy)
        {
            this.x -= dx;
            this.y -= dy;
            this.width += 2 * dx;
            this.height += 2 * dy;
        }

        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(Rectangle a, Rectangle b)
        {
            return !(a == b);
        }

        public static implicit operator RectangleF(Rectangle rectangle)
        {
            return new RectangleF(rectangle.x, rectangle.y, rectangle.width, rectangle.height);
        }

        public override bool Equals(object obj)
        {
            return obj is Rectangle && this == (Rectangle)obj;
        }

        public override int GetHashCode()
        {
            return this.x ^ (this.y << 13 | this.y >> 19) ^ (this.width << 26 | this.width >> 6) ^ (this.height << 7 | this.height >> 25);
        }

        public override string ToString()
        {
            return "{X=" + this.x + ",Y=" + this.y + ",Width=" + this.width + ",Height=" + this.height + "}";
        }
    }
}
