using System;

/// <summary>
/// Codec exception with an optional message.
/// </summary>
internal sealed class CodecException4 : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CodecException4"/> class.
    /// </summary>
    public CodecException4()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecException4"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public CodecException4(string message) : base(message)
    {
    }
}
