/*
 * Holds an inner exception field; the private constructor keeps instances from being created
 * outside the class.
 */
using System;

internal sealed class ErrorInfo : mb
{
    private Exception innerException;
    private ErrorInfo()
    {
    }
}
