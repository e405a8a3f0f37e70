/// <summary>
/// Maps a short to one of three strings: 0 and 1 each get their own, and every other value gets a
/// fallback. v appends the number itself between two more strings. c accepts only 0 and 1.
/// </summary>
internal abstract class pF2
{
    protected pF2()
    {
    }
    public static string d(short d)
    {
        switch (d)
        {
            case 0:
                return YFP.O(-744901723);
            case 1:
                return YFP.O(-744901732);
            default:
                return YFP.O(-746290182);
        }
    }
    public static string v(short d)
    {
        return pF2.d(d) + YFP.O(-745831281) + d + YFP.O(-745831305);
    }
    public static bool c(short d)
    {
        if (d < 0)
        {
            return false;
        }
        if (d > 1)
        {
            return false;
        }
        return true;
    }
}
