/*
 * Builds the NotSupportedException raised when basic operations are not implemented for a loaded
 * file format.
 */
using System;

internal static class ExceptionFactory
{
    internal static System.NotSupportedException CreateUnsupportedFormatException()
    {
        return new NotSupportedException("The file format is not supported at the moment. Basic operations are not implemented for the loaded file");
    }
}
