// Unit conversions of the ZenbeMex API (the rest of ConvertUtil is in src/ZenbeMex/ConvertUtil.cs).
namespace ZenbeMex
{
    public static partial class ConvertUtil
    {
        public static double PixelToPoint(double pixels)
        {
            return PixelToPoint(pixels, 96);
        }

        public static double PixelToPoint(double pixels, double resolution)
        {
            return pixels * 72 / resolution;
        }
    }
}
