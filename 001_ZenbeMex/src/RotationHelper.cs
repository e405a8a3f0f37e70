/// <summary>
/// True only for exactly 90 or 270; -90 or 450 return false.
/// </summary>
internal static class RotationHelper
{
    internal static bool IsQuarterTurn(int angle)
    {
        return angle == 90 || angle == 270;
    }
}
