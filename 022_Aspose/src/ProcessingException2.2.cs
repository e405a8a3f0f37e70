using System;

/// <summary>
/// Represents an error raised while processing data.
/// </summary>
internal sealed class ProcessingException2 : Exception
{
    /// <summary>
    /// Carries only a message, with no inner exception.
    /// </summary>
    public ProcessingException2(string message)
        : base(message)
    {
    }
}
