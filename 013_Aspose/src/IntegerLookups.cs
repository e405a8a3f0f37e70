/// <summary>
/// Each method reads one integer from the embedded resource stream through the handle's jpl call,
/// keyed by a fixed string, and casts the result to int.
/// </summary>
internal static class IntegerLookups {
    public static int ReadFirstCode()
    {
        return (int) EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), ">?kNA=]elV", null);
    }
    public static int ReadSecondCode()
    {
        return (int) EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "H<af`=]elV", null);
    }
    public static int ReadThirdCode()
    {
        return (int) EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "'jP*P=]elV", null);
    }
}
