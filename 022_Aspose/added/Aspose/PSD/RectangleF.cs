using System;

namespace Aspose.PSD
{
    /// <summary>
    /// A floating point rectangle: location and size.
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

        public RectangleF(PointF location, SizeF size) : this(location.X, location.Y, size.Width, size.Height)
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

        public static RectangleF FromLeftTopRightBottom(float left, float top, float right, float bottom)
        {
            return new RectangleF(left, top, right - left, bottom - top);
        }

        public static RectangleF Union(RectangleF a, RectangleF b)
        {
            return FromLeftTopRightBottom(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public bool Contains(float x, float y)
        {
            return this.x <= x && x < this.Right && this.y <= y && y < this.Bottom;
        }

        public bool Contains(PointF point)
        {
            return this.Contains(point.X, point.Y);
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
            return obj is RectangleF && (RectangleF)obj == this;
        }

        public override int GetHashCode()
        {
            return this.x.GetHashCode() ^ this.y.GetHashCode() ^ this.width.GetHashCode() ^ this.height.GetHashCode();
        }
    }
}
