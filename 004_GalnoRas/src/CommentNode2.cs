/*
 * Stores comment text in the inherited keyword field, counts as default while that text is empty,
 * and renders as the fixed token #comment in both ToString and ToCssText.
 */
using System;

internal sealed class CommentNode2 : KeywordPropertyBase
{
    internal CommentNode2(TreeNode7<StyleNode> builder, string comment) : base(builder)
    {
        if (comment == null)
        {
            throw new ArgumentNullException("comment");
        }

        keyword = comment;
    }

    public string GetComment()
    {
        CommentNode2 node = this;
        string txt = node.keyword;
        return txt;
    }

    public void SetComment(string value)
    {
        // Null is stored as empty text instead of being rejected as in the constructor, so
        // IsDefault then reports true.
        this.keyword = value == null ? string.Empty : value;
    }

    public override bool IsDefault
    {
        get
        {
            CommentNode2 node = this;
            bool empty = string.IsNullOrEmpty(node.keyword);
            return empty;
        }
    }

    public override string ToString()
    {
        return "#comment";
    }

    public override string ToCssText()
    {
        return "#comment";
    }
}
