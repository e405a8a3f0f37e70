namespace Aspose.OMR.Model.Elementary
{
    /// <summary>
    /// A rectangle with fractional coordinates: X and Y are the top-left corner.
    /// </summary>
    internal struct Rect
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// The rectangle spanned by two opposite corners, in either order.
        /// </summary>
        internal Rect(Point first, Point second)
        {
            X = System.Math.Min(first.X, second.X);
            Y = System.Math.Min(first.Y, second.Y);
            Width = System.Math.Abs(second.X - first.X);
            Height = System.Math.Abs(second.Y - first.Y);
        }

        public double Left => X;

        public double Top => Y;

        public Point TopLeft => new Point(X, Y);

        public Point BottomRight => new Point(X + Width, Y + Height);
    }
}
