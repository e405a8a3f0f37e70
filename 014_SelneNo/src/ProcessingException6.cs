/*
 * Defines an exception type with only the default message and no inner exception.
 */
using System;

internal sealed class ProcessingException6 : Exception
{
    public ProcessingException6() : base()
    {
        return;
    }
}
