/*
 * An InvalidOperationException subtype whose two constructors pass a message, and optionally an
 * inner exception, straight to the base class.
 */
using System;

internal sealed class UUM : InvalidOperationException
{
    // --------------------------------------------------------
    // Constructors
    // --------------------------------------------------------

    internal UUM(string message) : base(message)
    {
    }

    internal UUM(string message, System.Exception innerException) : base(message, innerException)
    {
    }
}
