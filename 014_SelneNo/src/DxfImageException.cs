/*
 * An ImageException subtype whose constructors pass the message, and optionally an inner
 * exception, straight to the base.
 */
using System;
using SelneNo.CoreExceptions;

[Label]
internal sealed class DxfImageException : ImageException
{
    public DxfImageException(string message)
        : base(message)
    {
    }

    public DxfImageException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
