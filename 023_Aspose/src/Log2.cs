/*
 * Static logging hooks with empty bodies, so every call has no effect. LogExceptionDetails turns
 * the exception into text, or null for a null exception, and passes it to LogMessage.
 */
using System;

[MarkerAttribute2]
internal static class Log2
{
    [MarkerAttribute2]
    public static void LogException(Exception ex)
    {
    }

    [MarkerAttribute2]
    public static void TraceException(Exception ex)
    {
    }

    [MarkerAttribute2]
    public static void LogExceptionDetails(Exception ex)
    {
        LogMessage(ex?.ToString());
    }

    [MarkerAttribute2]
    public static void LogMessage(string e)
    {
    }

    [MarkerAttribute2]
    public static void LogObject(object o)
    {
    }
}
