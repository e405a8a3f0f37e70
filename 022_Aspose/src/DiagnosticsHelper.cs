/*
 * Sends diagnostic values to a host object obtained from EmbeddedResourceHost and maps a
 * wavelength to a bucket number. Both logging methods gather the performance counter instance, a
 * value and an output flag into a three-element argument array. They return before invoking the
 * host when BackgroundWorker reports log level 0. GetBucketIndex is a pure calculation that
 * touches no shared state.
 */
using System;

internal sealed class DiagnosticsHelper
{
    internal static void LogMegabytes(long mmcLength)
    {
        // A zero length returns before any counter or host lookup takes place.
        if (mmcLength == 0)
        {
            return;
        }

        try
        {
            // Divides by 1048576 (2^20) to express bytes as mebibytes, e.g. 2097152 becomes 2.0.
            double megabytes = mmcLength / 1048576d;
            PerformanceCounters counters = PerformanceCounters.GetInstance();
            decimal value = (decimal)megabytes;
            bool doOutput = true;

            if (BackgroundWorker.GetLogLevel() == 0)
            {
                return;
            }

            object[] args = new object[3];
            args[0] = counters;
            args[1] = value;
            args[2] = doOutput;
            EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", args);
        }
        catch(Exception ex)
        {
            // Any failure, including one from the host call, is rethrown as a plain Exception
            // whose message is a fixed prefix followed by the original message; the original stack
            // trace is not kept as an inner exception.
            throw new Exception(StringTable.DecodeString(2109601582) + ex.Message);
        } 
    }

    /// <summary>
    /// Values up to 20 give bucket 1, and each further full step of 20 adds one, e.g. 65 → 45 → 2 →
    /// bucket 3, and 40 → 20 → 1 → bucket 2.
    /// </summary>
    internal static int GetBucketIndex(double waveLength)
    {
        double waveLengthTmp = waveLength;
        waveLengthTmp -= 20;
        if (waveLengthTmp < 0)
        {
            // Clamping at zero keeps the result at least 1 for wavelengths below 20, including
            // negative ones.
            waveLengthTmp = 0;
        }

        // The cast truncates, which acts as a floor here because the value is never negative.
        int space = (int)(waveLengthTmp / 20);
        return space + 1;
    }

    /// <summary>
    /// Behaves like LogMegabytes but always passes the long value 1 and has no try/catch, so host
    /// failures reach the caller unwrapped.
    /// </summary>
    internal static void LogUnitValue()
    {
        PerformanceCounters counters = PerformanceCounters.GetInstance();
        long value = 1L;
        bool doOutput = true;

        if (BackgroundWorker.GetLogLevel() == 0)
        {
            return;
        }

        object[] args = new object[3];
        args[0] = counters;
        args[1] = value;
        args[2] = doOutput;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", args);
    }
}
