/*
 * Pairs a point with a single byte color value; both fields are read-only.
 */
namespace Aspose.OMR.Model.Elementary
{
    internal struct Pixel
    {
        public readonly Point Position;
        public readonly byte Color;

        internal Pixel(Point point, byte color)
        {
            this.Position = point;
            Color = color;
        }
    }
}
