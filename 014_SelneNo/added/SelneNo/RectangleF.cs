using System;

namespace SelneNo
{
    /// <summary>
    /// A rectangle with float coordinates: the left-top corner (X, Y) and its Width and Height.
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
            get { return this.width <= 0f || this.height <= 0f; }
        }

        public bool Contains(float px, float py)
        {
            return px >= this.x && px < this.Right && py >= this.y && py < this.Bottom;
        }

        public bool Contains(RectangleF rectangle)
        {
            return rectangle.X >= this.x && rectangle.Right <= this.Right && rectangle.Y >= this.y && rectangle.Bottom <= this.Bottom;
        }

        public bool IntersectsWith(RectangleF rectangle)
        {
            return rectangle.X < this.Right && this.x < rectangle.Right && rectangle.Y < this.Bottom && this.y < rectangle.Bottom;
        }

        public RectangleF UnionWith(RectangleF rectangle)
        {
            return Union(this, rectangle);
        }

        public System.Drawing.RectangleF ToGdiRectangle()
        {
            return new System.Drawing.RectangleF(this.x, this.y, this.width, this.height);
        }

        public static RectangleF FromLeftTopRightBottom(float left, float top, float right, float bottom)
        {
            return new RectangleF(left, top, right - left, bottom - top);
        }

        public static RectangleF FromLTRB(float left, float top, float right, float bottom)
        {
            return FromLeftTopRightBottom(left, top, right, bottom);
        }

        public static RectangleF Intersect(RectangleF a, RectangleF b)
        {
            float left = Math.Max(a.Left, b.Left);
            float top = Math.Max(a.Top, b.Top);
            float right = Math.Min(a.Right, b.Right);
            float bottom = Math.Min(a.Bottom, b.Bottom);
            if (right < left || bottom < top)
            {
                return Empty;
            }

            return FromLeftTopRightBottom(left, top, right, bottom);
        }

        public static RectangleF Union(RectangleF a, RectangleF b)
        {
            return FromLeftTopRightBottom(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public static RectangleF Inflate(RectangleF rectangle, float x, float y)
        {
            return new RectangleF(rectangle.X - x, rectangle.Y - y, rectangle.Width + 2 * x, rectangle.Height + 2 * y);
        }

        public static bool operator ==(RectangleF left, RectangleF right)
        {
            return left.X == right.X && left.Y == right.Y && left.Width == right.Width && left.Height == right.Height;
        }

        public static bool operator !=(RectangleF left, RectangleF right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is RectangleF && this == (RectangleF)obj;
        }

        public override int GetHashCode()
        {
            return this.x.GetHashCode() ^ this.y.GetHashCode() ^ this.width.GetHashCode() ^ this.height.GetHashCode();
        }
    }
}
