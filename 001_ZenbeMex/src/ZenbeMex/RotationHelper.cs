/*
 * Returns true only for an angle of exactly 90 or 270.
 */
namespace ZenbeMex
{
    internal static class RotationHelper
    {
        internal static bool IsSideways(int angle)
        {
            return angle == 90 || angle == 270;
        }
    }
}
