internal sealed partial class ListLevelReader : NodeResult
{
    private LevelState state;
    private ZenbeMex.Lists.ListLevel listLevel;
    private int levelIndex;

    /// <summary>
    /// Only the reader context is passed on; state, list level and index keep their defaults.
    /// </summary>
    internal ListLevelReader(RtfReaderContext properties)
        : base(properties)
    {
    }
}
