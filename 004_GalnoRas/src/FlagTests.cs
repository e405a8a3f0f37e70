/// <summary>
/// Tests single flags of an ElementKind3 value by masking it, plus one mixed test. Each method
/// returns true when the masked bit is nonzero, except IsBit4Clear, which tests for zero.
/// </summary>
[CodecMarker]
internal static class FlagTests
{
    public static bool IsBit1Set(ElementKind3 kind)
    {
        return (kind & ElementKind3.Flag1) != 0;
    }

    public static bool IsBit2Set(ElementKind3 kind)
    {
        return (kind & ElementKind3.Flag2) != 0;
    }

    public static bool IsBit8Set(ElementKind3 kind)
    {
        return (kind & ElementKind3.Flag8) != 0;
    }

    public static bool IsBit4Set(ElementKind3 kind)
    {
        return (kind & ElementKind3.Flag4) != 0;
    }

    public static bool IsBit4Clear(ElementKind3 kind)
    {
        return (kind & ElementKind3.Flag4) == 0;
    }

    public static bool HasLowBitsAndNoBit4(ElementKind3 kind)
    {
        // Returns false unless Flag1 or Flag2 is set; for example Flag2 alone gives true, and
        // Flag2 with Flag4 gives false.
        if ((kind & (ElementKind3.Flag1 | ElementKind3.Flag2)) == 0)
            return false;
        return IsBit4Clear(kind);
    }

    public static bool IsBit16Set(ElementKind3 kind)
    {
        return (kind & ElementKind3.Flag16) != 0;
    }
}
