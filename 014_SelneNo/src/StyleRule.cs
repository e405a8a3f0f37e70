/*
 * CSS rule holding one text block, read and replaced through GetCaption and SetCaption; CssText
 * formats the block into a fixed template.
 */
using System;

internal sealed class StyleRule : CssRuleBase, ICaptioned, ICssRule
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string block = String.Empty;

    public StyleRule(StyleSheetContext context, ICssRule parentRule) : base(context, parentRule, 2)
    {
    }

    public override string CssText
    {
        get { return string.Format(StringDecoder.DecodeString(312673395), block); }
        set { throw new NotImplementedException(); }
    }

    public string GetCaption()
    {
        return block;
    }

    public void SetCaption(string caption)
    {
        block = caption;
    }
}
