/*
 * Immutable DateTime wrapper whose ToString uses DateTime's default current-culture format.
 */
using System;
internal sealed class TimestampHolder
{
    private readonly DateTime timestamp;
    public TimestampHolder(DateTime timestamp)
    {
        this.timestamp = timestamp;
    }
    public DateTime GetTimestamp()
    {
        return timestamp;
    }
    public override string ToString()
    {
        return timestamp.ToString();
    }
}
