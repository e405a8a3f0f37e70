using System;
using System.Runtime.Serialization;

/// <summary>
/// Represents a parsing exception that records where parsing failed.
/// </summary>
internal sealed class ParseLocationException : InvalidStateException
{
    /// <summary>
    /// Line number and position are zero-based and are saved and restored under the keys
    /// "LineNumber" and "LinePosition".
    /// </summary>
    readonly int _lineNumber;
    readonly int _linePosition;
    readonly string _path;

    /// <summary>
    /// Deserialization constructor. The keys read here must match the ones GetObjectData writes, or
    /// the location is lost on a round trip.
    /// </summary>
    [LabelAttribute2("Not used in java")]
    protected ParseLocationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        _path = info.GetString("Path");
        _lineNumber = info.GetInt32("LineNumber");
        _linePosition = info.GetInt32("LinePosition");
    }

    /// <summary>
    /// Represents a parsing exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="path">Path which was parsed.</param>
    /// <param name="lineNumber">Line number in data, where exception was occurred (zero-based)</param>
    /// <param name="linePosition">Position in line, where exception was occured (zero-based)</param>
    /// <param name="innerException">The exception that thrown during parsing.</param>
    public ParseLocationException(string message, string path, int lineNumber, int linePosition, Exception innerException)
        : base(message, innerException)
    {
        _path = path;
        _lineNumber = lineNumber;
        _linePosition = linePosition;
    }

    /// <summary>
    /// Gets the last-occured line number (zero-based).
    /// </summary>
    public int GetLineNumber()
    {
        var value = this._lineNumber;
        return value;
    }

    /// <summary>
    /// Gets the last-occured position in line (zero-based).
    /// </summary>
    public int GetLinePosition()
    {
        var value = this._linePosition;
        return value;
    }

    /// <summary>
    /// Gets the parsing path.
    /// </summary>
    public string GetPath()
    {
        var value = this._path;
        return value;
    }

    /// <summary>
    /// Populates a SerializationInfo with the data needed to serialize the target object.
    /// </summary>
    /// <param name="info">The SerializationInfo to populate with data.</param>
    /// <param name="context">The destination (see StreamingContext) for this serialization.</param>
    [LabelAttribute2("No exception serialization on Java.")]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Base data is written first so the message and inner exception travel with the location
        // fields.
        base.GetObjectData(info, context);
        info.AddValue("Path", this.GetPath());
        info.AddValue("LineNumber", this.GetLineNumber());
        info.AddValue("LinePosition", this.GetLinePosition());
    }

    /// <summary>
    /// Same as the three-argument overload, with no inner exception.
    /// </summary>
    internal static ParseLocationException Create(JsonWriterBase reader, string message)
    {
        return Create(reader, message, null);
    }

    /// <summary>
    /// The writer's own Path is recorded. If the writer does not implement IXmlPosition, the
    /// position passed on is null.
    /// </summary>
    internal static ParseLocationException Create(JsonWriterBase reader, string message, Exception x)
    {
        return Create(reader as IXmlPosition, reader.Path, message, x);
    }

    /// <summary>
    /// The location is added to the message before construction, so Message already carries it.
    /// </summary>
    internal static ParseLocationException Create(IXmlPosition position, string path, string message, Exception x)
    {
        message = PathSegment2.AppendLocation(position, path, message);
        var (lineNumber, linePosition) = position == null || !position.IsEmpty ? (0, 0) : (position.LinePosition, position.LineNumber);
        return new ParseLocationException(message, path, lineNumber, linePosition, x);
    }
}
