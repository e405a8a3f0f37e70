/*
 * Stores an optional recorded time, starting null, and a retry limit, starting at 11, through
 * plain get/set methods.
 */
using System;

internal sealed class ScheduleSettings
{
    private DateTime? recordedAt;

    private int retryLimit = 11;

    public DateTime? GetRecordedAt()
    {
        return recordedAt;
    }

    public void SetRecordedAt(DateTime? value)
    {
        recordedAt = value;
    }

    public int GetRetryLimit()
    {
        return retryLimit;
    }

    public void SetRetryLimit(int value)
    {
        // No range check is made, so zero or negative values are stored as given.
        retryLimit = value;
    }
}
