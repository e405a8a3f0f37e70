/// <summary>
/// Holds an owning RasterOperation and four short numbers (major, minor, revision and build), each
/// exposed through a plain getter and setter pair with no validation or link between them; a new
/// instance holds null and zeros until the setters are called.
/// </summary>
internal sealed class CadStateHolder : ShapeRecord5
{
    private RasterOperation owner;
    private short major;
    private short minor;
    private short revision;
    private short build;

    internal RasterOperation GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(RasterOperation value)
    {
        this.owner = value;
    }

    internal short GetMajor()
    {
        return this.major;
    }

    internal void SetMajor(short value)
    {
        this.major = value;
    }

    internal short GetMinor()
    {
        return this.minor;
    }

    internal void SetMinor(short value)
    {
        this.minor = value;
    }

    internal short GetRevision()
    {
        return this.revision;
    }

    internal void SetRevision(short value)
    {
        this.revision = value;
    }

    internal short GetBuild()
    {
        return this.build;
    }

    internal void SetBuild(short value)
    {
        this.build = value;
    }
}
