/*
 * Runs delegates so that exceptions of listed types are swallowed and all others are rethrown
 * wrapped, and reads line and method details from exception stack traces.
 */
using System;
using System.Collections.Generic;

[SingleUseAttribute]
internal static class ExceptionGuard
{
    /// <summary>
    /// HandleException matches these by exact type, so subclasses such as FileNotFoundException are
    /// not covered by the IOException entry.
    /// </summary>
    internal static readonly Type[] IgnoredExceptionTypes;

    static ExceptionGuard()
    {
        IgnoredExceptionTypes = new Type[] { typeof(System.IO.IOException), typeof(UnauthorizedAccessException), typeof(System.Security.SecurityException), typeof(NotSupportedException), typeof(ArgumentOutOfRangeException) };
        return;
    }

    [SingleUseAttribute]
    public static void ThrowIfNull(object obj, string objectName)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(objectName);
        }
        return;
    }

    public static void HandleIgnored(object exception)
    {
        return;
    }

    /// <summary>
    /// On an ignored exception the fallback runs and default(T) is returned. On any other exception
    /// HandleException throws first, so the fallback never runs.
    /// </summary>
    internal static T TryInvoke<T>(ResultFactory<T> factory, IEnumerable<Type> ignoredTypes, FallbackHandler fallback)
    {
        T result = default(T);
        try
        {
            result = factory();
        }
        catch (Exception ex)
        {
            HandleException(ex, ignoredTypes);
            if (fallback != null)
            {
                fallback();
            }
        }
        return result;
    }

    internal static void HandleException(Exception ex, IEnumerable<Type> exList)
    {
        bool flag = false;
        foreach (Type type in exList)
        {
            flag = ex.GetType() == type;
            if (flag)
            {
                HandleIgnored(ex);
                break;
            }
        }
        if (!flag)
        {
            // Rethrown with an empty message and the original as InnerException, so callers see
            // Exception rather than the original type.
            throw new Exception(string.Empty, ex);
        }
        return;
    }

    internal static int GetLineNumber(Exception ex)
    {
        // Frame 0 is the frame where the exception was thrown. The line is 0 when no symbol
        // information is available.
        return new System.Diagnostics.StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
    }

    internal static string GetMethodName(Exception ex)
    {
        return new System.Diagnostics.StackTrace(ex, true).GetFrame(0).GetMethod().Name;
    }

    internal delegate void FallbackHandler();

    internal delegate T0 ResultFactory<out T0>();
}
