using System;

/// <summary>
/// The exception thrown when processing fails.
/// </summary>
internal sealed class ProcessingException5 : Exception
{
    /// <summary>
    /// Carries only a message.
    /// </summary>
    public ProcessingException5(string message)
        : base(message)
    {
    }
}
