/// <summary>
/// Maps three ModeKind values to strings fetched from StringTable by numeric key; any other mode
/// throws UnsupportedModeException with another table string.
/// </summary>
internal static class ModeDescriptions
{
    public static string DescribeMode(ModeKind mode)
    {
        switch (mode)
        {
            case ModeKind.Format64bppRGB:
                return StringTable.Get(2013400051);
            case ModeKind.Format32bppGrayFloat:
                return StringTable.Get(2013520825);
            case ModeKind.Format8bppGray:
                return StringTable.Get(2013520811);
            default:
                throw new UnsupportedModeException(StringTable.Get(2013520797));
        }
    }
}
