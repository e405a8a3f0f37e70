/*
 * Hands out timestamps from a start time: each call returns the current value and, only in
 * Incrementing mode, then advances it by one second, so the first call always returns the start.
 */
using ZenviNor.TimeProvision;
using System;

internal sealed class IncrementingClock : ITimestamped
{
    private DateTime current;
    private TimeProvisionType provisionType;
    public IncrementingClock(DateTime start, TimeProvisionType type)
    {
        current = start;
        provisionType = type;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public DateTime __nfd840ae4ebb2b1ab50ecea6e()
    {
        DateTime result = current;
        if (provisionType == TimeProvisionType.Incrementing)
        {
            current = current.AddSeconds(1.0);
        }
        return result;
    }
}
