/*
 * A mutable double-precision point; the parameterless constructor leaves it at (0, 0).
 */
using System.Runtime.InteropServices;

namespace ZenviNor.Vectorization.Common
{
    [ComVisible(false)]
    public class Point2D
    {
        public double x, y;

        public Point2D()
        {

        }
        public Point2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Returns a new instance, so changing the copy leaves this one unchanged.
        /// </summary>
        public Point2D copy()
        {
            return new Point2D(this.x, this.y);
        }
    }
}
