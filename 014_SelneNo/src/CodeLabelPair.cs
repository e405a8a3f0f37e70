/// <summary>
/// Immutable pair of a numeric code and its display label.
/// </summary>
internal sealed class CodeLabelPair
{
    private uint code;

    private string label;

    /// <summary>
    /// Initializes a new instance of the <see cref="CodeLabelPair"/> class.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <param name="label">The label.</param>
    public CodeLabelPair(uint code, string label)
    {
        this.code = code;
        this.label = label;
    }

    /// <summary>
    /// Gets the code.
    /// </summary>
    /// <returns></returns>
    public uint GetCode()
    {
        return code;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    /// <returns></returns>
    public string GetLabel()
    {
        return label;
    }
}
