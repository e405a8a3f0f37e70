using System;
namespace Aspose.PSD.Extensions
{
    /// <summary>
    /// Class for extension methods for <see cref="Rectangle"/> and <see cref="RectangleF"/> classes
    /// </summary>
    public static class RectangleExtensions
    {
        /// <summary>
        /// Converts the PSD <see cref="Rectangle"/> to GDI <see cref="System.Drawing.Rectangle"/>
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>System.Drawing.Rectangle.</returns>
        public static System.Drawing.Rectangle ToGdiRectangle(this Rectangle rectangle)
        {
            return new System.Drawing.Rectangle(
                rectangle.X,
                rectangle.Y,
                rectangle.Width,
                rectangle.Height);
        }

        /// <summary>
        /// Converts the PSD <see cref="RectangleF"/> to GDI <see cref="System.Drawing.RectangleF"/>
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>System.Drawing.RectangleF.</returns>
        public static System.Drawing.RectangleF ToGdiRectangle(this RectangleF rectangle)
        {
            return new System.Drawing.RectangleF(
                rectangle.X,
                rectangle.Y,
                rectangle.Width,
                rectangle.Height);
        }

        /// <summary>
        /// The UnionWith extension methods overload for the <see cref="RectangleF"/> class.
        /// </summary>
        /// <param name="rectangle">The rectangle instance.</param>
        /// <param name="otherRectangle">The other rectangle instance.</param>
        /// <returns>The <see cref="RectangleF"/> instance that has the bounds of the "union"</returns>
        public static RectangleF UnionWith(this RectangleF rectangle, RectangleF otherRectangle)
        {
            // The union's origin is the smaller X and smaller Y of the two rectangles.
            float xMin = Math.Min(rectangle.X, otherRectangle.X);
            float yMin = Math.Min(rectangle.Y, otherRectangle.Y);

            // These hold the union's width and height, not the far edges: the larger Right or
            // Bottom minus the origin. For example, (0,0,10,10) and (5,5,10,10) give xMin 0 and a
            // width of 15 - 0 = 15.
            float xMax = Math.Max(rectangle.Right, otherRectangle.Right) - xMin;
            float yMax = Math.Max(rectangle.Bottom, otherRectangle.Bottom) - yMin;

            // An empty rectangle is not skipped, so its position still stretches the result.
            return new RectangleF(xMin, yMin, xMax, yMax);
        }
    }
}
