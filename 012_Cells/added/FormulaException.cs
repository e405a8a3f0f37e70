using System;

// The library's own exception: a message with the ErrorKind that callers switch on.
internal class FormulaException : Exception
{
    private readonly ErrorKind kind;

    internal FormulaException(ErrorKind kind, string message) : base(message)
    {
        this.kind = kind;
    }

    internal FormulaException(ErrorKind kind, string message, Exception innerException) : base(message, innerException)
    {
        this.kind = kind;
    }

    internal ErrorKind GetKind()
    {
        return this.kind;
    }
}
