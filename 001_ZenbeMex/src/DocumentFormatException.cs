/*
 * An IOException subtype for malformed documents, with the usual constructors, including the
 * protected serialization constructor that [Serializable] deserialization calls.
 */
using System;
using System.IO;

[Serializable]
internal sealed class DocumentFormatException : IOException {
    public DocumentFormatException() {
    }

    public DocumentFormatException(string message) : base(message) {
    }

    public DocumentFormatException(string message, Exception innerException) : base(message, innerException) {
    }

    protected DocumentFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
