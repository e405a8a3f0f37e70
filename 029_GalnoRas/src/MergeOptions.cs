internal sealed partial class MergeOptions
{
    private MergeMode _mode;

    public MergeOptions(MergeMode mode)
    {
        SetMode(mode);
    }

    /// <summary>
    /// Stored as a byte; TextBuffer uses Prohibit when it is created without options.
    /// </summary>
    internal enum MergeMode : byte
    {
        Prohibit = 0,
        MergeDifferent = 1,
        MergeLastWins = 2,
    }
}
