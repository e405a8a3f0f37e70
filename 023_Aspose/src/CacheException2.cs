using System;
using System.Runtime.Serialization;

/// <summary>
/// Adds no members. All four constructors forward to ProcessingException2, and the
/// SerializationInfo one lets serialized instances be rebuilt.
/// </summary>
internal sealed class CacheException2 : ProcessingException2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CacheException2" /> class.
    /// </summary>
    public CacheException2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheException2" /> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public CacheException2(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheException2" /> class.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="innerException">Inner exception.</param>
    public CacheException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheException2" /> class.
    /// </summary>
    /// <param name="info">The information.</param>
    /// <param name="context">The context.</param>
    public CacheException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
