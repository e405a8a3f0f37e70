/*
 * Exception type derived from DocumentStateException that offers the three usual constructors. The
 * parameterless one takes its message from ResourceCache.Lookup with a fixed key, and the other
 * two forward a given message, and optionally an inner exception, to the base. It adds no state or
 * behaviour of its own.
 */
using System;

[Marker]
internal sealed class ProfileException : DocumentStateException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProfileException"/> class.
    /// </summary>
    public ProfileException()
        : base(ResourceCache.Lookup(596715629))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProfileException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ProfileException(string message)
    : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProfileException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public ProfileException(string message, Exception innerException)
    : base(message, innerException)
    {
    }
}
