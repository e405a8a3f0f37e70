/// <summary>
/// A value node holding a length.
/// </summary>
internal sealed class ReaderNode : ValueNodeBase
{
    /// <summary>
    /// The length.
    /// </summary>
    private readonly CssLength length;

    /// <summary>
    /// Initializes a new instance of the ReaderNode class.
    /// </summary>
    /// <param name="value">The value.</param>
    private ReaderNode(ValueBase value) : base(value)
    {
        // The length is parsed once, at construction, and shared by every later call.
        length = CssLength.FromCssValueOrKeyword(value);
    }

    /// <summary>
    /// Creates a ReaderNode from the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The new node.</returns>
    internal static ReaderNode Create(ValueBase value)
    {
        var node = new ReaderNode(value);
        return node;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <value>The length.</value>
    public CssLength GetReader()
    {
        return length;
    }

    /// <summary>
    /// Gets a value indicating whether the length is automatic.
    /// </summary>
    /// <value><c>true</c> if automatic; otherwise, <c>false</c>.</value>
    public bool IsValid()
    {
        // This is true only when the length is auto. No other check is made.
        return length.IsAuto();
    }
}
