/*
 * Reports one duration as ticks, a TimeSpan, total milliseconds and int seconds.
 */
using System;

internal interface IDurationSource
{
    long GetTicks();

    TimeSpan GetDuration();

    long GetTotalMilliseconds();

    int GetSeconds();
}
