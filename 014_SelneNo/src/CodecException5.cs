/*
 * Exception whose Message returns the string passed to its constructor, which may be null.
 */
using System;

internal class CodecException5 : Exception
{
    internal string message;

    internal CodecException5(string message)
    {
        this.message = message;
    }

    public override string Message
    {
        get
        {
            if (message != null)
            {
                return message;
            }

            return null;
        }
    }
}
