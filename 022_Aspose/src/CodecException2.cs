/*
 * Exception deriving from vd that only forwards the four usual exception constructors to its base.
 */
using System.Runtime.Serialization;

internal class CodecException2 : vd {
    public CodecException2() {
    }
    public CodecException2(string message) : base(message) {
    }
    public CodecException2(string message, System.Exception inner) : base(message, inner) {
    }
    public CodecException2(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
}
