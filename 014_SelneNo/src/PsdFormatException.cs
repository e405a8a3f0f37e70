using System;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// This exception is thrown then <see cref="PsdImage"/> operation failed
/// </summary>
[Label]
sealed class PsdFormatException : PsdImageException
{
    readonly BinaryRecord context;

    public PsdFormatException(string message, BinaryRecord context) : this(message, context, null)
    {
    }

    public PsdFormatException(string message, BinaryRecord context, System.Exception innerException) : base(message, innerException)
    {
        this.context = context;
    }

    public BinaryRecord GetContext() => this.context;
}
