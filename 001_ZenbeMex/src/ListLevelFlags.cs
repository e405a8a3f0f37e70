/// <summary>
/// Holds packed flag bits of a list level.
/// </summary>
internal sealed class ListLevelFlags
{
    internal uint flagBits;
    internal int numberingId;
    internal int startValue;
    internal int formatIndex = -1;

    public ListLevelFlags()
    {
    }

    internal int GetAlignment()
    {
        // Bits 0–1, giving values 0–3. For example, 0x43 gives 3.
        return (int)flagBits & 3;
    }

    internal int GetLevel()
    {
        // Bits 5–9, giving values 0–31. For example, 0x43 gives 2.
        return (int)(flagBits >> 5) & 31;
    }
}
