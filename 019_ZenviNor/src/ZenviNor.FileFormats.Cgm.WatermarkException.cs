using System;

/// <summary>
/// Exception with a custom message
/// </summary>
internal class CustomMessageException : Exception
{
    /// <summary>
    /// Message string
    /// </summary>
    internal string messageText;

    /// <summary>
    /// The message is kept in this field and not passed to the base constructor, so only this
    /// Message override exposes it.
    /// </summary>
    internal CustomMessageException(string message)
    {
        messageText = message;
    }

    /// <summary>
    /// Gets a message that describes the current exception.
    /// </summary>
    public override string Message
    {
        get
        {
            // This returns the stored text, or null when it was built with null, instead of the
            // base default message.
            if (messageText != null)
            {
                return messageText;
            }
            else
                return null;
        }
    }
}
