/*
 * Exception derived from ExceptionBase2 with the usual message, inner-exception and serialization
 * constructors, each passing straight to the base.
 */
using System.Runtime.Serialization;

[System.SerializableAttribute()]
internal sealed class LayoutException2 : ExceptionBase2
{
    public LayoutException2() : base()
    {
    }

    public LayoutException2(string message)
        : base(message)
    {
    }

    public LayoutException2(string message, System.Exception ex)
        : base(message, ex)
    {
    }

    private LayoutException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
