/// <summary>
/// Holds three integer version parts, major, minor and patch, as plain get/set pairs over
/// ByteBufferBase; nothing here checks or derives them.
/// </summary>
internal sealed class PsdRecordInfo : ByteBufferBase
{
    private int majorVersion;
    private int minorVersion;
    private int patchVersion;

    public int GetMajorVersion() => this.majorVersion;

    public void SetMajorVersion(int value) => this.majorVersion = value;

    public int GetMinorVersion() => this.minorVersion;

    public void SetMinorVersion(int value) => this.minorVersion = value;

    public int GetPatchVersion() => this.patchVersion;

    public void SetPatchVersion(int value) => this.patchVersion = value;
}
