/*
 * A text node that keeps its content in the inherited keyword field, never holds null there, and
 * counts as default when the text is empty.
 */
using System;

internal sealed class TextNode2 : KeywordPropertyBase
{
    internal TextNode2(TreeNode7<StyleNode> parent, string textContent) : base(parent)
    {
        if (textContent == null)
        {
            throw new ArgumentNullException("textContent");
        }
        this.keyword = textContent;
    }

    public string GetText()
    {
        return this.keyword;
    }

    public void SetText(string value)
    {
        if (value != null)
        {
            this.keyword = value;
            return;
        }
        // A null value is stored as the empty string, which makes IsDefault true.
        this.keyword = string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsDefault()
    {
        return string.IsNullOrEmpty(this.keyword);
    }

    /// <summary>
    /// Both string forms return the placeholder "#text" instead of the content.
    /// </summary>
    public override string ToString()
    {
        return "#text";
    }

    public override string ToCssText()
    {
        return "#text";
    }
}
