using SelneNo.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Aspose.Drawing;

/// <summary>
/// Port tools.
/// </summary>
[Api]
static class ExceptionHelper
{
    /// <summary>
    /// The exceptions which can throws on file operations
    /// </summary>
    internal static readonly Type[] ExceptionTypes = new Type[]
    {
        typeof(System.IO.IOException),
        typeof(System.UnauthorizedAccessException),
        typeof(System.Security.SecurityException),
        typeof(System.NotSupportedException),
        typeof(System.ArgumentOutOfRangeException)
    };

    /// <summary>
    /// Validates argument is not null.
    /// </summary>
    /// <param name="argumentValue">The argument value.</param>
    /// <param name="argumentName">Name of the argument.</param>
    /// <param name="messageString">The message.</param>
    [Api]
    public static void RequireNotNull(object argumentValue, string argumentName, string messageString)
    {
        if (argumentValue == null)
        {
            throw new ArgumentNullException(argumentName, messageString);
        }
    }

    /// <summary>
    /// Validates argument is not null.
    /// </summary>
    /// <param name="argument">The argument.</param>
    /// <param name="ex">The exception.</param>
    [Api]
    public static void RequireNotNull(object argument, ResultProvider<Exception> ex)
    {
        if (argument == null)
        {
            // The exception is only created when the argument is null. A null ex then throws
            // NullReferenceException instead.
            throw ex.Invoke();
        }
    }
    /// <summary>
    /// Suppresses compiler warning about usage of empty catch
    /// </summary>
    /// <param name="ex">The exception</param>
    public static void NoOp(object ex)
    {
    }

    /// <summary>
    /// Returns default(T) when func throws one of the listed types, and wraps any other exception.
    /// onFinally runs only after a swallowed exception, never after success or a rethrow.
    /// </summary>
    internal static T InvokeCatching<T>(ResultFunc<T> func, IEnumerable<Type> wrappingExceptionTypes, CatchHandler onFinally)
    {
        T progressValue = default;
        try
        {
            progressValue = func();
        }
        catch (Exception e)
        {
            // wrapping exception support
            RethrowUnlessMatched(e, wrappingExceptionTypes);

            if (onFinally != null)
            {
                onFinally();
            }
        }

        return progressValue;
    }

    internal static void RethrowUnlessMatched(Exception e, IEnumerable<Type> wrappingExceptionTypes)
    {
        bool rethrow = false;
        Type wrappingExceptionType = default;
        foreach (var item in wrappingExceptionTypes)
        {
            wrappingExceptionType = item;

            // The match is on the exact type, so subclasses such as FileNotFoundException do not
            // match IOException and get wrapped.
            rethrow = e.GetType() == wrappingExceptionType;
            if (rethrow)
            {
                NoOp(e);
                break;
            }
        }

        if (!rethrow)
        {
            // An empty type list wraps every exception. The original is kept as InnerException
            // behind an empty message.
            throw new Exception(string.Empty, e);
        }
    }

    internal delegate T0 ResultFunc<out T0>();

    internal static int GetThrowLineNumber(Exception ex)
    {
        // Frame 0 is where the exception was thrown. The line number is 0 when no symbol file is
        // available.
        return new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
    }

    internal static string GetThrowMethodName(Exception ex)
    {
        return new StackTrace(ex, true).GetFrame(0).GetMethod().Name;
    }

    internal delegate void CatchHandler();
}
