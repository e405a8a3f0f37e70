/*
 * Exception type with only a parameterless constructor, so it carries no custom message or inner
 * exception.
 */
using System;

internal sealed class LoadException : Exception
{
    public LoadException()
    {
    }
}
