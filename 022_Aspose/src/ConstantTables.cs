/// <summary>
/// Static getters that return FilterConstants' low and high scale-factor arrays.
/// </summary>
internal sealed class ConstantTables
{
    public ConstantTables()
    {
    }

    public static double[] GetPrimaryTable()
    {
        return FilterConstants.lowScaleFactors;
    }

    public static double[] GetSecondaryTable()
    {
        return FilterConstants.highScaleFactors;
    }
}
