/*
 * Holds an immutable rectangle given by its left-top corner and size, and computes the right and
 * bottom edges from these on each read.
 */
namespace GalnoRas.Parser
{
    public sealed class Rectangle
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _width;
        private readonly double _height;

        public Rectangle(double x, double y, double width, double height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Empty has zero origin and size, so all six properties read 0.
        /// </summary>
        public static readonly Rectangle Empty = new Rectangle(0, 0, 0, 0);

        public double Left
        {
            get { return _x; }
        }

        public double Top
        {
            get { return _y; }
        }

        public double Right
        {
            // Right is Left plus Width: x 10 and width 5 give 15; a negative width is stored as
            // given, so Right then lies left of Left.
            get { return _x + _width; }
        }

        public double Bottom
        {
            get { return _y + _height; }
        }

        public double Width
        {
            get { return _width; }
        }

        public double Height
        {
            get { return _height; }
        }
    }
}
