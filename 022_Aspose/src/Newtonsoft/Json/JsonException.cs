/*
 * Defines a JSON exception base type and two sealed subclasses for reader and serialization
 * errors. Each offers the standard exception constructors plus static Create factories. Every
 * factory first runs the message through PathSegment.BuildMessage with the error context and path.
 * The subclasses also keep the path, line number and line position in fields that callers can read
 * back. The reader-based overloads pass reader.Path and the reader cast to ErrorContext into the
 * ErrorContext overload, so line data comes from the reader only when it implements that
 * interface.
 */
namespace Newtonsoft.Json
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    internal class JsonException : Exception
    {
        public JsonException()
        {
        }

        public JsonException(string message)
            : base(message)
        {
        }

        public JsonException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public JsonException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Unlike the subclass factories, this one keeps no path or line position in fields; they
        /// survive only inside the message that BuildMessage returns.
        /// </summary>
        internal static JsonException Create(ErrorContext lineInfo, string path, string message)
        {
            message = PathSegment.BuildMessage(lineInfo, path, message);
            return new JsonException(message);
        }
    }

    [Serializable]
    internal sealed class JsonReaderException : JsonException
    {
        /// <summary>
        /// Set only by the five-argument constructor; every other constructor leaves them at 0 and
        /// the path null.
        /// </summary>
        private readonly int _lineNumber;
        private readonly int _linePosition;

        private readonly string _path;

        public JsonReaderException()
        {
        }

        public JsonReaderException(string message)
            : base(message)
        {
        }

        public JsonReaderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores only what Exception itself serializes. The readonly line, position and path
        /// fields are not read from info, so they come back as 0, 0 and null.
        /// </summary>
        public JsonReaderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public JsonReaderException(string message, string path, int lineNumber, int linePosition, Exception innerException)
            : base(message, innerException)
        {
            _path = path;
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        public int GetLineNumber()
        {
            return _lineNumber;
        }

        public int GetLinePosition()
        {
            return _linePosition;
        }

        public string Path
        {
            get { return _path; }
        }

        internal static JsonReaderException Create(JsonReader reader, string message)
        {
            // Shorthand with no inner exception.
            return Create(reader, message, null);
        }

        internal static JsonReaderException Create(JsonReader reader, string message, Exception ex)
        {
            // The as-cast yields null when the reader does not implement ErrorContext, and the
            // ErrorContext overload then reports line and position 0; the path still comes from
            // reader.Path. Because reader.Path is read after the cast, a null reader throws
            // NullReferenceException here.
            return Create(reader as ErrorContext, reader.Path, message, ex);
        }

        internal static JsonReaderException Create(ErrorContext lineInfo, string path, string message, Exception ex)
        {
            message = PathSegment.BuildMessage(lineInfo, path, message);

            int lineNumber;
            int linePosition;
            // lineInfo may be null after that cast, and HasLineInfo() can be false even when it is
            // not. Both cases fall back to 0 and 0, so that pair stands for no position rather
            // than a real line.
            if (lineInfo != null && lineInfo.HasLineInfo())
            {
                lineNumber = lineInfo.LineNumber;
                linePosition = lineInfo.LinePosition;
            }
            else
            {
                lineNumber = 0;
                linePosition = 0;
            }

            return new JsonReaderException(message, path, lineNumber, linePosition, ex);
        }
    }

    /// <summary>
    /// Same fields, constructors and factory logic as JsonReaderException; only the exception type
    /// differs, so a catch on JsonException receives both.
    /// </summary>
    [Serializable]
    internal sealed class JsonSerializationException : JsonException
    {
        private readonly int _lineNumber;
        private readonly int _linePosition;

        private readonly string _path;

        public JsonSerializationException()
        {
        }

        public JsonSerializationException(string message)
            : base(message)
        {
        }

        public JsonSerializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public JsonSerializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public JsonSerializationException(string message, string path, int lineNumber, int linePosition, Exception innerException)
            : base(message, innerException)
        {
            _path = path;
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        public int GetLineNumber()
        {
            return _lineNumber;
        }

        public int GetLinePosition()
        {
            return _linePosition;
        }

        public string Path
        {
            get { return _path; }
        }

        internal static JsonSerializationException Create(JsonReader reader, string message)
        {
            return Create(reader, message, null);
        }

        internal static JsonSerializationException Create(JsonReader reader, string message, Exception ex)
        {
            return Create(reader as ErrorContext, reader.Path, message, ex);
        }

        internal static JsonSerializationException Create(ErrorContext lineInfo, string path, string message, Exception ex)
        {
            message = PathSegment.BuildMessage(lineInfo, path, message);

            int lineNumber;
            int linePosition;
            if (lineInfo != null && lineInfo.HasLineInfo())
            {
                lineNumber = lineInfo.LineNumber;
                linePosition = lineInfo.LinePosition;
            }
            else
            {
                lineNumber = 0;
                linePosition = 0;
            }

            return new JsonSerializationException(message, path, lineNumber, linePosition, ex);
        }
    }
}
