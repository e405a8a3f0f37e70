/// <summary>
/// An immutable holder of major, minor and revision numbers and a long timestamp, set once in the
/// constructor and read through getters; no value is checked.
/// </summary>
internal sealed class VersionInfo
{
    private readonly int major;
    private readonly int minor;
    private readonly int revision;
    private readonly long timestamp;

    public VersionInfo(int major, int minor, int revision, long timestamp)
    {
        this.major = major;
        this.minor = minor;
        this.revision = revision;
        this.timestamp = timestamp;
    }

    public int GetMajor()
    {
        return major;
    }

    public int GetMinor()
    {
        return minor;
    }

    public int GetRevision()
    {
        return revision;
    }

    public long GetTimestamp()
    {
        return timestamp;
    }
}
