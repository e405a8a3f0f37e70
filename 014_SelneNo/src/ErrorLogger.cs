/*
 * Static reporting helpers; Log(Exception) turns the exception into its ToString text, or null for
 * a null exception, and passes that to Log(string).
 */
using System;

internal static class ErrorLogger
{
    public static void HandleException(Exception ex)
    {
    }

    public static void HandleFatalError(Exception ex)
    {
    }

    public static void Log(Exception ex)
    {
        Log((ex != null)
            ? ex.ToString() : null);
    }

    public static void Log(string text)
    {
    }

    public static void Trace(object value)
    {
    }
}
