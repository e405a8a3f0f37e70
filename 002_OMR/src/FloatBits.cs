/// <summary>
/// bits and single overlay the same four bytes. The static constructor writes one float and sets
/// IsFloatLayoutValid by comparing the uint it reads back with a fixed pattern.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct FloatBits
{
    [System.Runtime.InteropServices.FieldOffset(0)]
    private uint bits;

    [System.Runtime.InteropServices.FieldOffset(0)]
    private float single;

    public static bool IsFloatLayoutValid;

    static FloatBits()
    {
        FloatBits probe = default(FloatBits);
        probe.single = 81679034f;
        IsFloatLayoutValid = probe.bits == 1285278295;
    }
}
