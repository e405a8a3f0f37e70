/// <summary>
/// Wraps a 16-bit flag word and tests its single bits 1, 2, 4, 8, 256 and 512. The parameterless
/// constructor marks the value as a default. IsZeroValue is therefore true only when zero flags
/// were passed explicitly, and IsDefaultValue tells the two zero cases apart.
/// </summary>
internal sealed class Os2Info
{
    private ushort flags;
    private readonly bool isDefault;

    internal Os2Info(ushort flags)
    {
        this.flags = flags;
        isDefault = false;
    }

    internal Os2Info()
    {
        flags = 0;
        isDefault = true;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    public bool IsZeroValue()
    {
        return flags == 0 && !isDefault;
    }

    public bool HasFlagTwo()
    {
        return (flags & 0x2) != 0;
    }

    public bool HasFlagFour()
    {
        return (flags & 0x4) != 0;
    }

    public bool HasFlagEight()
    {
        return (flags & 0x8) != 0;
    }

    public bool HasFlag256()
    {
        return (flags & 0x100) != 0;
    }

    public bool HasFlag512()
    {
        return (flags & 0x200) != 0;
    }

    public bool HasFlagOne()
    {
        return (flags & 0x1) != 0;
    }

    public bool IsDefaultValue()
    {
        return isDefault;
    }
}
