using System;

/// <summary>
/// Event arguments that carry a single short code fixed at construction.
/// </summary>
internal sealed class ShortValueEventArgs : EventArgs
{
    private short code;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShortValueEventArgs"/> class.
    /// </summary>
    /// <param name="code">The code.</param>
    public ShortValueEventArgs(short code)
    {
        // The setter is private, so the code never changes after construction.
        SetCode(code);
    }

    /// <summary>
    /// Gets the code.
    /// </summary>
    /// <returns>The code.</returns>
    public short GetCode()
    {
        return code;
    }

    /// <summary>
    /// Sets the code.
    /// </summary>
    /// <param name="value">The code.</param>
    private void SetCode(short value)
    {
        code = value;
    }
}
