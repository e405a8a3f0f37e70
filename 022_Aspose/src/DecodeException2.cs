using System;
using System.Runtime.Serialization;

/// <summary>
/// Exception raised for decoding errors; all constructors forward to the base class.
/// </summary>
internal sealed class DecodeException2 : ExceptionBase2
{
    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="DecodeException2" /> class.</summary>
    public DecodeException2()
    {
    }

    /// <summary>Initializes a new instance of the <see cref="DecodeException2" /> class.</summary>
    /// <param name="message">The message of a custom error.</param>
    public DecodeException2(string message)
        : base(message)
    {
    }

    /// <summary>Initializes a new instance of the <see cref="DecodeException2" /> class.</summary>
    /// <param name="message">The message of the error.</param>
    /// <param name="innerException">The inner exception.</param>
    public DecodeException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>Initializes a new instance of the <see cref="DecodeException2" /> class.</summary>
    /// <param name="info">
    ///     <para>The serialization info.</para>
    /// </param>
    /// <param name="context">
    ///     <para>The serialization context.</para>
    /// </param>
    public DecodeException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}
