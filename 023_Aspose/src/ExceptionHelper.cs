/*
 * Runs a delegate and swallows only listed exception types, wrapping anything else. Also checks
 * arguments for null and reads the line and method of the frame where an exception was thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

[MarkerAttribute2]
internal static class ExceptionHelper
{
    internal static readonly Type[] RecoverableExceptionTypes = new Type[]
    {
        typeof(System.IO.IOException),
        typeof(UnauthorizedAccessException),
        typeof(System.Security.SecurityException),
        typeof(NotSupportedException),
        typeof(ArgumentOutOfRangeException)
    };

    [MarkerAttribute2]
    public static void ThrowIfNull(object value, string parameterName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(parameterName);
        }
    }

    public static void Noop(object value)
    {
    }

    /// <summary>
    /// Returns the producer's value, or default(T) when it throws one of expectedTypes. Cleanup
    /// runs only in that caught case and never after success. Any other exception escapes wrapped.
    /// </summary>
    internal static T TryInvoke<T>(ResultProducer<T> producer, IEnumerable<Type> expectedTypes, CleanupCallback cleanup)
    {
        T result = default(T);
        try
        {
            result = producer.Invoke();
        }
        catch (Exception exception)
        {
            ThrowUnlessExpected(exception, expectedTypes);
            if (cleanup != null)
            {
                cleanup.Invoke();
            }
        }
        return result;
    }

    /// <summary>
    /// Matching is by exact runtime type, so a subclass such as FileNotFoundException does not
    /// match IOException. An unmatched exception, including one checked against an empty list, is
    /// rethrown inside a new Exception with an empty message.
    /// </summary>
    internal static void ThrowUnlessExpected(Exception exception, IEnumerable<Type> expectedTypes)
    {
        bool expected = false;
        foreach (Type type in expectedTypes)
        {
            expected = exception.GetType() == type;
            if (expected)
            {
                Noop(exception);
                break;
            }
        }

        if (!expected)
        {
            throw new Exception(string.Empty, exception);
        }
    }

    internal static int GetLineNumber(Exception exception)
    {
        // Frame 0 of a caught exception's trace is the method where it was thrown.
        return new StackTrace(exception, true).GetFrame(0).GetFileLineNumber();
    }

    internal static string GetMethodName(Exception exception)
    {
        return new StackTrace(exception, true).GetFrame(0).GetMethod().Name;
    }

    internal delegate void CleanupCallback();

    internal delegate T ResultProducer<out T>();
}
