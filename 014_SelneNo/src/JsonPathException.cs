using System;
using System.Runtime.Serialization;

/// <summary>
/// Represents errors that occur during JSON serialization and deserialization.
/// </summary>
[Serializable]
internal sealed class JsonPathException : Newtonsoft.Json.JsonException
{
    /// <summary>
    /// Set only by the constructor that takes a path, so every other constructor leaves JsonPath
    /// null.
    /// </summary>
    private readonly string _path;

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonPathException"/> class.
    /// </summary>
    public JsonPathException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonPathException"/> class
    /// with a specified error message.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    public JsonPathException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonPathException"/> class
    /// with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public JsonPathException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonPathException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
    public JsonPathException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonPathException"/> class
    /// with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="path">The path to the JSON where the error occurred.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public JsonPathException(string message, string path, Exception innerException)
        : base(message, innerException)
    {
        this._path = path;
    }

    /// <summary>
    /// Gets the path to the JSON where the error occurred.
    /// </summary>
    /// <value>The path to the JSON where the error occurred.</value>
    public string JsonPath
    {
        get { return this._path; }
    }

    /// <summary>
    /// Uses the writer's current path so the error points at the place where writing failed.
    /// </summary>
    internal static JsonPathException Create(JsonWriter writer, string message, Exception ex)
    {
        return Create(writer.aroo(), message, ex);
    }

    internal static JsonPathException Create(string path, string message, Exception ex)
    {
        // The path is built into the message text and also kept in JsonPath, so callers can read
        // it either way.
        message = MessageFormatter.bexo(null, path, message);
        return new JsonPathException(message, path, ex);
    }
}
