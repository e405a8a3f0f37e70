/*
 * Holds a style rule's selector list and child content, both created in the constructor with the
 * rule as their owner. CssText formats the label together with the content. GetLabel returns a
 * fixed string on its own when there are no selectors, and otherwise combines it with the selector
 * list.
 */
using System.Diagnostics;

internal sealed class CssRule : CssRuleBase, IDocumentNode2, ICssRule
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RecordList m_selector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChildNodeWrapper m_content;

    public CssRule(StyleSheetContext sheet, ICssRule parent)
        : base(sheet, parent, 6)
    {
        m_selector = new RecordList(this);
        m_content = new ChildNodeWrapper(this);
    }

    public override string CssText => string.Format(StringDecoder.DecodeString(312674068), GetLabel(), GetContext());

    public string GetLabel()
    {
        if (m_selector.GetCount() == 0)
        {
            return StringDecoder.DecodeString(312674082);
        }

        return string.Format(StringDecoder.DecodeString(312690597), StringDecoder.DecodeString(312674082), GetSelector());
    }

    public IStringList GetContext() => m_content;

    public RecordList GetSelector() => m_selector;
}
