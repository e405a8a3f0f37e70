using System;


internal sealed class ProcessingException : Exception
{
    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="message">Message about the error</param>
    public ProcessingException(string message) : base(message)
    {
    }
}
