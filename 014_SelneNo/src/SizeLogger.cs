using SelneNo.Sources;
using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Reports processed data sizes to the usage meter.
/// </summary>
internal sealed class SizeLogger
{
    /// <summary>
    /// Reports the given size, converted to megabytes.
    /// </summary>
    /// <param name="size">The size in bytes.</param>
    internal static void LogSizeInMegabytes(long size)
    {
        if (size == 0L)
        {
            return;
        }

        try
        {
            double megabytes = size / 1048576.0;
            MetricsTracker tracker = MetricsTracker.GetInstance();
            if (SessionSettings.GetStatus() != 0)
            {
                object[] arguments = new object[] { tracker, (decimal)megabytes, true };
                ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", arguments);
            }
        }
        catch (Exception e)
        {
            throw new Exception(StringTable.GetString(1522872463) + e.Message);
        }
    }

    /// <summary>
    /// Returns the number of 20-unit steps covered by the given value, at least one.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The number of steps.</returns>
    internal static int CountSteps(double value)
    {
        double remaining = value;
        remaining -= 20.0;

        if (remaining < 0)
        {
            remaining = 0;
        }

        int steps = (int)(remaining / 20.0);
        steps += 1;

        return steps;
    }

    /// <summary>
    /// Reports a single default unit to the usage meter.
    /// </summary>
    internal static void LogDefaultSize()
    {
        MetricsTracker tracker = MetricsTracker.GetInstance();
        if (SessionSettings.GetStatus() != 0)
        {
            object[] arguments = new object[] { tracker, 1L, true };
            ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", arguments);
        }
    }
}
