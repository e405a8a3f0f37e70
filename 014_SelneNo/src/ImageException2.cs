/*
 * Defines an exception deriving from ProcessingException3 whose four constructors pass their
 * arguments unchanged to the matching base constructors, serialization included.
 */
using System.Runtime.Serialization;

internal class ImageException2 : ProcessingException3  {
    public ImageException2() : base() {}
    public ImageException2(string message) : base(message) {}
    public ImageException2(string message, System.Exception innerException) : base(message, innerException) {}
    public ImageException2(SerializationInfo info, StreamingContext context) : base(info, context) {}
}
