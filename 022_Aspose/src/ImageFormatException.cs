/*
 * Exception type with the four usual constructors, each passing its arguments straight to
 * ExceptionBase, including the one used for serialization.
 */
using System.Runtime.Serialization;
internal sealed class ImageFormatException : ExceptionBase
{
    public ImageFormatException() {
    }
    public ImageFormatException(string message)
        : base(message) {
    }
    public ImageFormatException(string message, System.Exception innerException)
        : base(message, innerException) {
    }
    public ImageFormatException(SerializationInfo info, StreamingContext context)
        : base(info, context) {
    }
}
