/// <summary>
/// Point of two readonly floats. FromPixels converts integer x and y through UnitConverter4.doru.
/// GetHorizontal and GetVertical simply return X and Y. Origin is a static field that is not
/// readonly.
/// </summary>
internal sealed class PixelPoint
{
    internal PixelPoint(float x, float y)
    {
        mX = x;
        mY = y;
    }

    internal static PixelPoint Origin = new PixelPoint(0, 0);

    internal static PixelPoint FromPixels(int x, int y)
    {
        float pt1 = UnitConverter4.doru(y);
        return new PixelPoint(UnitConverter4.doru(x), pt1);
    }

    internal float GetX()
    {
        return mX;
    }

    internal float GetHorizontal()
    {
        return GetX();
    }

    internal float GetY()
    {
        return mY;
    }

    internal float GetVertical()
    {
        return GetY();
    }

    private readonly float mX;
    private readonly float mY;
}
