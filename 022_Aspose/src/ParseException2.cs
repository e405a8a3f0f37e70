/*
 * Exception type with no message, built through a single empty constructor.
 */
using System;

internal sealed class ParseException2 : Exception
{
    public ParseException2()
    {
    }
}
