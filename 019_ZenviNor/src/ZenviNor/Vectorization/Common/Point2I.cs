using System.Runtime.InteropServices;

namespace ZenviNor.Vectorization.Common
{
    [ComVisible(false)]
    public struct Point2I
    {
        public int x, y;

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2I" /> struct.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public Point2I(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// This is the 2D cross product, not a componentwise product: (1,0)*(0,1) gives 1.
        /// </summary>
        public static int operator *(Point2I p1, Point2I p2)
        {
            return p1.x * p2.y - p1.y * p2.x;
        }
    }
}
