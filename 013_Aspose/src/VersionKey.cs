/*
 * Holds six ushort version parts and an optional byte payload, and orders instances by major, then
 * minor, build and revision. The parts are set only in the constructor through private setters, so
 * they stay fixed afterward. The payload starts null and can be replaced at any time. Release,
 * edition and payload play no part in comparison, so keys that differ only there compare as equal.
 */
using System;

internal sealed class VersionKey : IComparable<VersionKey>
{
    private ushort major;

    private ushort minor;

    private ushort build;

    private ushort revision;

    private ushort release;

    private ushort edition;


    public ushort Major()
    {
        return this.major;
    }
    private void SetMajor(ushort value)
    {
        this.major = value;
    }

    public ushort Minor()
    {
        return this.minor;
    }
    private void SetMinor(ushort value)
    {
        this.minor = value;
    }

    public ushort Build()
    {
        return this.build;
    }
    private void SetBuild(ushort value)
    {
        this.build = value;
    }

    public ushort Revision()
    {
        return this.revision;
    }
    private void SetRevision(ushort value)
    {
        this.revision = value;
    }

    public ushort Release()
    {
        return this.release;
    }
    private void SetRelease(ushort value)
    {
        this.release = value;
    }

    public ushort Edition()
    {
        return this.edition;
    }
    private void SetEdition(ushort value)
    {
        this.edition = value;
    }

    public byte[] Payload()
    {
        return this.payload;
    }

    public void Payload(byte[] payload)
    {
        this.payload = payload;
    }

    private byte[] payload;

    public VersionKey(ushort major, ushort minor, ushort build, ushort revision, ushort release, ushort edition)
    {
        this.SetMajor(major);
        this.SetMinor(minor);
        this.SetBuild(build);
        this.SetRevision(revision);
        this.SetRelease(release);
        this.SetEdition(edition);
    }

    public int CompareTo(VersionKey other)
    {
        if (this.Major() != other.Major())
            return this.Major().CompareTo(other.Major());

        if (this.Minor() != other.Minor())
            return this.Minor().CompareTo(other.Minor());

        if (this.Build() != other.Build())
            return this.Build().CompareTo(other.Build());

        if (this.Revision() != other.Revision())
            return this.Revision().CompareTo(other.Revision());

        return 0;
    }
}
