/// <summary>
/// Reads major, minor and build numbers from a version source's headers, treating a missing header
/// as 0, and formats them as major, a pooled separator, then minor and build, each through the same
/// pooled numeric format. Build follows minor directly, with no separator between them.
/// </summary>
internal sealed class VersionFormatter
{
    private VersionSource versionSource;

    public VersionFormatter(VersionSource source)
    {
        versionSource = source;
    }

    public int Major()
    {
        return ReadValue(versionSource.MajorHeader());
    }

    public int Minor()
    {
        return ReadValue(versionSource.MinorHeader());
    }

    public int Build()
    {
        return ReadValue(versionSource.BuildHeader());
    }

    private int ReadValue(Header header)
    {
        if (header == null)
        {
            return 0;
        }
        return header.GetValue();
    }

    public override string ToString()
    {
        int value = Major();
        string major = value.ToString();
        string separator = StringPool.Lookup(-187749589);
        value = Minor();
        string minor = value.ToString(StringPool.Lookup(-187825385));
        value = Build();
        return major + separator + minor + value.ToString(StringPool.Lookup(-187825385));
    }
}
