/// <summary>
/// Holds a 16-bit version number and two byte codes with getters and setters; fields start at zero
/// and setters store values as given, with no packing or checks here.
/// </summary>
internal sealed class PackedHeader4
{
    private ushort versionNumber;

    private byte majorCode;

    private byte minorCode;

    public ushort GetVersionNumber()
    {
        return versionNumber;
    }

    public void SetVersionNumber(ushort value)
    {
        versionNumber = value;
    }

    public byte GetMajorCode()
    {
        return majorCode;
    }

    public void SetMajorCode(byte value)
    {
        majorCode = value;
    }

    public byte GetMinorCode()
    {
        return minorCode;
    }

    public void SetMinorCode(byte value)
    {
        minorCode = value;
    }
}
