using System;

/// <summary>
/// Thrown by a processor to ask that its work be split into the given number of parts.
/// </summary>
internal class SplitRequiredException : Exception
{
    private readonly long partCount;

    public SplitRequiredException(long partCount)
    {
        this.partCount = partCount;
    }

    public long GetPartCount()
    {
        return this.partCount;
    }
}
