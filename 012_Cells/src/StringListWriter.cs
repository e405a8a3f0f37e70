using System.Collections.Generic;

/// <summary>
/// Describes a styles container.
/// </summary>
internal sealed class StringListWriter : WriterBase3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<string> styles;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringListWriter" /> class.
    /// </summary>
    /// <param name="styles">The style names to write.</param>
    internal StringListWriter( List<string> styles )
    {
        this.styles = styles;
    }

    /// <summary>
    /// Writes the style sheet with one entry per style name.
    /// </summary>
    /// <param name="writer">The markup writer.</param>
    internal override void Write(MarkupWriter writer)
    {
        string upper;

        writer.thi();
        writer.thj("StyleSheet");
        writer.thi("CustomStylesAllowed", "0");
        // The flag value comes from a shared default, not from the style list.
        writer.thi("ValidStylesFlag", Defaults2.bvrt);

        // Each name opens a DocStyle element and closes it before the next one, so entries never
        // nest.
        foreach (string str in styles)
        {
            upper = str;

            writer.thj("DocStyle");
            writer.thi("DocUpper", upper);
            writer.thh();
        }

        // This closes the StyleSheet element opened before the loop.
        writer.thh();
        writer.thj();
    }
}
