/*
 * Holds an enabled flag, a retry count and an active flag behind get and set pairs, and builds two
 * shared instances: Default keeps the field defaults, OneShot is enabled with count 1.
 */
using System;

internal sealed class RetryPolicy
{
    internal static readonly RetryPolicy Default;

    internal static readonly RetryPolicy OneShot;

    private bool enabled;

    /// <summary>
    /// Starts at -1, the only value below 1 that SetRetryCount accepts.
    /// </summary>
    private int retryCount = -1;

    private bool active = true;

    public RetryPolicy()
    {
    }

    static RetryPolicy()
    {
        Default = new RetryPolicy();
        RetryPolicy policy = new RetryPolicy();
        policy.SetRetryCount(1);
        policy.SetEnabled(true);
        OneShot = policy;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public int GetRetryCount()
    {
        return retryCount;
    }

    public void SetRetryCount(int value)
    {
        // For example, 0 or -2 throw, while -1, 1 and 5 are stored.
        if (value < 1 && value != -1)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077884407));
        }
        retryCount = value;
    }

    public bool GetActive()
    {
        return active;
    }

    public void SetActive(bool value)
    {
        active = value;
    }
}
