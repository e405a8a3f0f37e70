/*
 * Pairs an error message with the SubString it refers to; both are fixed at construction.
 */
using System;

internal sealed class ErrorDetails
{
    private readonly SubString source;
    private readonly string message;

    public ErrorDetails(SubString source, string message)
    {
        // Throws ArgumentException when TextDirectionAlt.bxfi returns true for the message; the
        // source is not checked.
        if (TextDirectionAlt.bxfi(message))
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"Error message"), nameof(message));
        this.source = source;
        this.message = message;
    }

    public SubString Source() => this.source;

    public string Message() => this.message;
}
