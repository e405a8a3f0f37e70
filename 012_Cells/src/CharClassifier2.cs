/// <summary>
/// Range tests on an int: special means 1–28 or 65281–65282, and IsNotFullWidthMark excludes only
/// 65281–65282.
/// </summary>
internal abstract class CharClassifier2
{
    public static bool IsSpecialCharacter(int a)
    {
        return a >= 1 && a <= 28 || (a >= 65281 && a <= 65282);
    }

    public static bool IsNotFullWidthMark(int a)
    {
        return a < 65281 || a > 65282;
    }
}
