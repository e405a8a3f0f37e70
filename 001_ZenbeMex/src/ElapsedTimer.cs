using System;

/// <summary>
/// A simple utility class for measuring elapsed time.
/// </summary>
internal sealed class ElapsedTimer
{
    /// <summary>
    /// Creates a new unstarted instance of the <see cref="ElapsedTimer"/> class.
    /// </summary>
    public ElapsedTimer()
    {
    }

    /// <summary>
    /// Resets the private fields.
    /// </summary>
    public void Reset()
    {
        // After Reset, GetElapsed returns zero.
        start = end = DateTime.MinValue;
        runnin = false;
    }

    /// <summary>
    /// Starts the timer.
    /// </summary>
    public void Start()
    {
        start = DateTime.Now;
        runnin = true;
    }

    /// <summary>
    /// Stops the timer.
    /// </summary>
    public void Stop()
    {
        end = DateTime.Now;
        runnin = false;
    }

    /// <summary>
    /// Gets the measured time interval length.
    /// </summary>
    public TimeSpan GetElapsed()
    {
        // While running, the interval is measured up to now; after Stop it is fixed.
        if (runnin)
        {
            return TimeSpan.FromTicks(System.DateTime.Now.Ticks - start.Ticks);
        }
        return TimeSpan.FromTicks(end.Ticks - start.Ticks);
    }

    /// <summary>
    /// Returns a new started instance of the <see cref="ElapsedTimer"/> class.
    /// </summary>
    public static ElapsedTimer StartNew()
    {
        ElapsedTimer t = new ElapsedTimer();
        t.Start();
        return t;
    }

    // Fields

    private DateTime start;
    private DateTime end;
    private bool runnin;
}
