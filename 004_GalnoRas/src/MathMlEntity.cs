using System;

/// <summary>
/// Represents an MathML entity.
/// </summary>
internal sealed class MathMlEntity : LabeledBase
{
    /// <summary>
    /// Data content
    /// </summary>
    private readonly string m_data;

    /// <param name="content">Data content</param>
    public MathMlEntity(SubstringView source, SelectorNode selector, bool flag, string content)
        : base(source, selector, "math", flag)
    {
        // Whitespace-only content is rejected. Other content is stored as given, without trimming.
        if (TextDirectionHelper.IsWhiteSpaceOnly(content))
            throw new ArgumentException("Content of MathML entity cannot be null or empty", "content");

        this.m_data = (content);
    }

    /// <summary>
    /// Gets data content
    /// </summary>
    public string GetContent() { return m_data; }

    /// <summary>
    /// Returns entity data
    /// </summary>
    public override string ToString()
    {
        // Returns the raw content without the math element wrapper.
        return m_data;
    }
}
