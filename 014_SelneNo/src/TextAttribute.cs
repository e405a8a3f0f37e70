using System;

/// <summary>
/// Attribute carrying an optional text value.
/// </summary>
internal sealed class TextAttribute : Attribute
{
    private readonly string value;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextAttribute"/> class.
    /// </summary>
    public TextAttribute()
    {
        // Leaving the value null makes ToString fall back to the type name.
        value = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextAttribute"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public TextAttribute(string value)
    {
        this.value = value;
    }

    /// <summary>
    /// Gets the text value.
    /// </summary>
    public string GetText()
    {
        return value;
    }

    /// <summary>
    /// Returns a <see cref="T:System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // An empty string is treated the same as null, and the base type name is returned instead.
        if (string.IsNullOrEmpty(value))
        {
            return base.ToString();
        }

        return value;
    }
}
