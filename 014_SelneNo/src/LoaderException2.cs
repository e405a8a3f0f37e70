using System;
using System.Runtime.Serialization;

/// <summary>
/// Represents an exception which may be thrown during loading.
/// </summary>
[Serializable]
internal sealed class LoaderException2 : ProcessingException3
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderException2"/> class.
    /// </summary>
    public LoaderException2()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderException2"/> class with a specified error message.
    /// </summary>
    /// <param name="message">A message that describes the error.</param>
    public LoaderException2(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderException2"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">Error message</param>
    /// <param name="inner">Inner exception</param>
    public LoaderException2(string message, Exception inner)
        : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderException2"/> class with serialized data.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    public LoaderException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
