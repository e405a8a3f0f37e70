/// <summary>
/// Plain holder for three tick counts covering creation, modification and last access, each with
/// its own getter and setter and with no validation or conversion between them.
/// </summary>
internal sealed class TimestampData
{
    private long createdTicks;
    private long modifiedTicks;
    private long accessedTicks;

    public long GetCreatedTicks()
    {
        return createdTicks;
    }

    public void SetCreatedTicks(long value)
    {
        createdTicks = value;
    }

    public long GetModifiedTicks()
    {
        return modifiedTicks;
    }

    public void SetModifiedTicks(long value)
    {
        modifiedTicks = value;
    }

    public long GetAccessedTicks()
    {
        return accessedTicks;
    }

    public void SetAccessedTicks(long value)
    {
        accessedTicks = value;
    }
}
