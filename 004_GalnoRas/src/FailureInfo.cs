using System;
using System.Linq;

/// <summary>
///     Holds an exception together with the location it came from.
/// </summary>
internal sealed class FailureInfo
{
    private readonly Exception error;

    private readonly string location;

    /// <summary>
    /// Starts false. MarkHandled can set it back to false as well as to true.
    /// </summary>
    private bool handled;

    /// <summary>
    /// Neither argument is checked, so either may be null.
    /// </summary>
    internal FailureInfo(string location, Exception exception)
    {
        error = exception;
        this.location = location;
    }

    /// <summary>Returns the exception.</summary>
    public Exception GetError()
    {
        return error;
    }

    /// <summary>Returns the exception's source location.</summary>
    public string GetContext()
    {
        return location;
    }

    public bool CheckHandled()
    {
        return handled;
    }

    public void MarkHandled(bool value)
    {
        handled = value;
    }
}
