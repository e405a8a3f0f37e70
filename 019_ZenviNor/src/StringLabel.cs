#pragma warning disable
using System.Collections.Generic;

/// <summary>
/// Data Item for Layouts
/// </summary>
internal sealed class StringLabel : SceneNode
{
    /// <summary>
    /// The name expression
    /// </summary>
    private readonly string text;
    /// <summary>
    /// Initializes a new instance of the <see cref="StringLabel"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    public StringLabel(string text)
        : base(-1, -1)
    {
        // A label made from text has no source positions, so both base indices are -1.
        this.text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringLabel" /> class.
    /// </summary>
    /// <param name="source">The item to copy data from.</param>
    public StringLabel(gca source)
        : base(source.bodj(), source.bodk())
    {
        this.text = source.bgko();
    }

    /// <summary>
    /// Gets the kind of the data item.
    /// </summary>
    /// <returns>
    /// Returns the kind of the data item.
    /// </returns>
    public override EntityKind GetPrimitiveKind()
    {
        return EntityKind.Text;
    }

    /// <summary>
    /// Returns the expression string.
    /// </summary>
    /// <returns>The expression string.</returns>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Expands a data items to the individual records after deserialization.
    /// </summary>
    /// <returns>The individual records.</returns>
    public override IEnumerable<LabelSegment> EnumeratePrimitives()
    {
        // A label always expands to exactly one segment, again with -1 for both positions.
        yield return new gca(this.text, -1, -1);
    }
}
