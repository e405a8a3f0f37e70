using System;

/// <summary>
/// Specialised InvalidOperationException that carries a message and an optional inner exception.
/// </summary>
internal sealed class UUM : InvalidOperationException
{
    // --------------------------------------------------------
    // Constructors
    // --------------------------------------------------------

    internal UUM(string d) : base(d)
    {
    }

    internal UUM(string d, System.Exception v) : base(d, v)
    {
    }
}
