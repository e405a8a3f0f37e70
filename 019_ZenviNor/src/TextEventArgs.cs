using System;

/// <summary>
/// TextEventArgs class
/// </summary>
/// <seealso cref="System.EventArgs" />
internal class TextEventArgs : EventArgs
{
    /// <summary>
    /// The message
    /// </summary>
    private string message;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextEventArgs"/> class
    /// </summary>
    /// <param name="message">The message</param>
    public TextEventArgs(string message)
    {
        this.message = message;
    }

    /// <summary>
    /// Gets the message
    /// </summary>
    /// <returns>The message</returns>
    public string GetText()
    {
        return this.message;
    }
}
