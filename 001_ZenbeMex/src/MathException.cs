/*
 * A sealed, serializable exception with no members of its own that forwards the four usual
 * exception constructors, including the serialization one, to BaseMathException.
 */
using System.Runtime.Serialization;

[System.Serializable]
internal sealed class MathException : BaseMathException
{
    public MathException() { }
    public MathException(string message) : base(message) { }
    public MathException(string message, System.Exception innerException) : base(message, innerException) { }
    protected MathException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
