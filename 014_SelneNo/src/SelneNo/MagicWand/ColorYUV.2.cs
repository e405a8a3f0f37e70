/*
 * Holds read-only Y, U and V doubles, either taken as given or computed from a Color's R, G and B.
 */
namespace SelneNo.MagicWand
{
    /// <summary>
    /// YUV color format
    /// </summary>
    public struct ColorYUV
    {
        private readonly double y;
        private readonly double u;
        private readonly double v;

        public ColorYUV(int Y, int U, int V)
        {
            y = Y;
            u = U;
            v = V;
        }

        public ColorYUV(Color color)
        {
            // U and V use the y just computed, so y must be set first; pure red (255, 0, 0) gives
            // y 76.245, u about -37.51 and v about 156.77.
            y = 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
            u = 0.492 * (color.B - y);
            v = 0.877 * (color.R - y);
        }

        public double Y
        {
            get { return y; }
        }

        public double U
        {
            get { return u; }
        }

        public double V
        {
            get { return v; }
        }

        public override string ToString()
        {
            return string.Format("Y = {0} U = {1} V = {2}", Y, U, V);
        }
    }
}
