using System;

/// <summary>
/// The content of a media query. For example "max-width: 720px". 
/// </summary>
/// <seealso cref="System.IEquatable{MediaQueryContent}" />
internal sealed class MediaQueryContent : IEquatable<MediaQueryContent>
{
    /// <summary>
    /// Stores the value of <see cref="Content"/>.
    /// </summary>
    private string content;

    /// <summary>
    /// Initializes a new instance of the MediaQueryContent class.
    /// </summary>
    /// <param name="content">Content of media query. For example "max-width: 720px"</param>
    /// <exception cref="System.ArgumentException">Content of media query is null, empty or whitespace.</exception>
    public MediaQueryContent(string content)
    {
        // Rejecting null, empty and whitespace keeps content non-null, which Equals relies on.
        if (string.IsNullOrWhiteSpace(content))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Content of media query"), nameof(content));
        }

        this.content = content;
    }

    /// <summary>
    /// Gets the content of a media query. For example "max-width: 720px".
    /// </summary>
    public string Content()
    {
        return this.content;
    }

    /// <summary>
    /// Sets the content of a media query. For example "max-width: 720px".
    /// </summary>
    /// <param name="value">Content of media query. For example "max-width: 720px"</param>
    /// <exception cref="System.ArgumentException">Content of media query is null, empty or whitespace.</exception>
    public void SetContent(string value)
    {
        // The same rule applies to the setter. A changed content also changes what this instance
        // equals.
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Content of media query"), nameof(value));
        }

        this.content = value;
    }

    /// <summary>
    /// Determines whether the specified media query is equal to this instance.
    /// </summary>
    /// <param name="other">Instance of the <see cref="MediaQueryContent"/> class to compare with 
    /// the current instance.</param>
    /// <returns>A value indicating whether true if the specified media query is equal to this instance.</returns>
    public bool Equals(MediaQueryContent other)
    {
        // The casts force a reference comparison, so identical instances match without comparing
        // text.
        if ((object)this == (object)other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        // The comparison is ordinal and ignores case. Example: "MAX-WIDTH: 720px" equals
        // "max-width: 720px", but "max-width:720px" does not.
        return this.content.Equals(other.content, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        return this.content;
    }
}
