/// <summary>
/// Returns the current local time from `DateTime.Now` on each call.
/// </summary>
internal sealed class TimestampProvider : ITimestamped
{
    public System.DateTime __nfd840ae4ebb2b1ab50ecea6e()
    {
        return System.DateTime.Now;
    }
}
