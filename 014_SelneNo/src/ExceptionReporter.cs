/*
 * Both reporting methods accept an exception and return without acting on it.
 */
using System;

[Api]
internal static class ExceptionReporter
{
    [Api]
    public static void ReportException(Exception exception)
    {
    }

    [Api]
    public static void ReportFailure(Exception exception)
    {
    }
}
