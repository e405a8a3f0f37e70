/*
 * Holds a string body attached to a layout tree node, which is handed to NamedValueBase. The
 * constructor rejects a null body, while SetValue turns null into an empty string, so text is
 * never null.
 */
using System;

internal sealed class NamedValue : NamedValueBase
{
    internal NamedValue(TreeNode<LayoutNode> localizer, string body)
        : base(localizer)
    {
        if (body == null)
        {
            throw new ArgumentNullException("body");
        }

        text = body;
    }

    public string Value()
    {
        return text;
    }

    public void SetValue(string value)
    {
        text = ((value == null) ? string.Empty : value);
    }

    /// <summary>
    /// Returns true only while text is empty.
    /// </summary>
    public override bool IsValid()
    {
        return string.IsNullOrEmpty(text);
    }

    /// <summary>
    /// Both text overrides return a fixed string whatever value is stored.
    /// </summary>
    public override string ToString()
    {
        return "end body";
    }

    public override string As()
    {
        return "end body";
    }
}
