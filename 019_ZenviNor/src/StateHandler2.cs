/// <summary>
/// Reads one bit when refreshing state, and writes a single false flag when applying a format.
/// </summary>
internal class StateHandler2 : DimStyleControlReader
{
    protected override void RefreshState()
    {
        ReadBit();
    }

    protected override void ApplyFormat(BitWriter5 writer)
    {
        reader.WriteFlag(false);
    }
}
