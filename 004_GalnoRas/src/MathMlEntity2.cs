using System;

/// <summary>
/// Class for entity of MathML content.
/// </summary>
internal sealed class MathMlEntity2 : NamedSetting
{
    #region Members

    /// <summary>
    /// MathML content.
    /// </summary>
    private readonly string content;

    #endregion

    #region Constructors

    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="parent">Parent Portion reference.</param>
    /// <param name="parentParagraph">Parent Paragraph reference.</param>
    /// <param name="isHidden">Flag for hidden.</param>
    /// <param name="content">MathML content.</param>
    public MathMlEntity2(
        SubString parent,
        ElementBase5 parentParagraph,
        bool isHidden,
        string content)
        : base(parent, parentParagraph, "math", isHidden)
    {
        // Fails at construction, so ToString never yields an empty math element. The message names
        // null or empty content.
        if (TextDirectionAlt.bxfi(content))
        {
            throw new ArgumentException("Content of MathML entity cannot be null or empty", "content");
        }

        this.content = content;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the content of a MathML entity within this MathML entity.
    /// </summary>
    /// <returns>The content of a MathML entity.</returns>
    public string GetContent()
    {
        return this.content;
    }

    #endregion

    #region Methods
    /// <summary>
    /// Returns a HTML representation of the entity.
    /// </summary>
    /// <returns>A HTML representation of the entity.</returns>
    public override string ToString()
    {
        // Returned as is, with no escaping. The content must already be valid MathML markup.
        return this.content;
    }

    #endregion
}
