/*
 * A PSD image exception that carries a BinaryRecord alongside the message and inner exception.
 * GetDetails returns the record exactly as it was passed to the constructor.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// PSD exception with error result
/// </summary>
[StringValue]
internal sealed class PsdErrorWrapper : PsdImageException
{
    private readonly BinaryRecord result;

    public PsdErrorWrapper(string message, BinaryRecord exceptionResult, Exception innerException) : base(message, innerException)
    {
        result = exceptionResult;
    }

    public BinaryRecord GetDetails()
    {
        return result;
    }
}
