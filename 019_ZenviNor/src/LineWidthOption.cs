using System;

/// <summary>
/// Line width option.
/// </summary>
internal sealed class LineWidthOption : NumericFormatBase
{
    /// <summary>
    /// The line width.
    /// </summary>
    internal int width = 1;

    /// <inheritdoc/>
    public override string GetName()
    {
        // The name is the same string that ToString emits, whether or not the option is enabled.
        return "FaceCount";
    }

    /// <summary>
    /// Gets the line width.
    /// </summary>
    /// <value>
    /// The line width.
    /// </value>
    public int GetValue()
    {
        return this.width;
    }

    /// <summary>
    /// Sets the line width.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetValue(int value)
    {
        this.width = value;
    }

    /// <summary>
    /// Parses the specified string.
    /// </summary>
    /// <param name="s">The string.</param>
    /// <returns>Parsing result</returns>
    public override int IndexOf(string s)
    {
        // The first two characters are skipped as a prefix, and the rest must parse as an integer
        // or Int32.Parse throws. A string of two characters or fewer leaves both the width and the
        // enabled state unchanged.
        if (s.Length > 2)
        {
            this.width = Int32.Parse(s.Substring(2));
            this.IsEnabled = true;
        }

        // Always returns 0, whether or not parsing took place.
        return 0;
    }

    /// <inheritdoc/>
    public override void Accept(IDocumentState state)
    {
        state.GetBody().GetCurve().SetCurrentIndex(this.width);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents the line width.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents the line width.
    /// </returns>
    public override string ToString()
    {
        if (this.IsEnabled)
        {
            // When the option is enabled, the width is appended to the name and followed by a NUL
            // terminator.
            return "FaceCount" + this.width + "\0";
        }

        return "FaceCount";
    }
}
