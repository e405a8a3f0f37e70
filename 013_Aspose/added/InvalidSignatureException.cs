using System;

/// <summary>
/// Thrown when data does not start with the signature its format requires.
/// </summary>
internal class InvalidSignatureException : Exception
{
    public InvalidSignatureException()
    {
    }
}
