/// <summary>
/// Layout node that stores one character of text together with its kind, a mode and a scope, plus a
/// bit mask recording which of these were set explicitly. Text and kind stay in step, because
/// setting either one recomputes the other through jsw. Every setter raises bit 1 and one specific
/// bit: 2 for text or kind, 4 for mode and 8 for scope.
/// </summary>
internal sealed class MetadataRecord : LayoutNode
{
    private string text;
    private aoj kind;
    private ElementKind3 mode;
    private ElementKind3 scope;
    private int state;

    internal MetadataRecord(Workbook workbook, LayoutNode parent, ConfigSource source)
        : base(workbook, parent, source)
    {
        text = StringPool.Lookup(-187710324);
        mode = ElementKind3.Yes;
        scope = default(ElementKind3);
        kind = aoj.Character;
    }

    internal bool HasState(int flag)
    {
        return (state & flag) != 0;
    }

    internal void SetState(int flag)
    {
        state |= flag;
    }

    public string Text()
    {
        return text;
    }

    public void SetText(string value)
    {
        SetState(1);
        SetState(2);
        // Only the first character is kept, so "abc" stores "a". An empty string throws
        // IndexOutOfRangeException.
        text = value[0].ToString();
        kind = jsw.bzxu(text);
    }

    public aoj Kind()
    {
        return kind;
    }

    public void SetKind(aoj value)
    {
        SetState(1);
        SetState(2);
        kind = value;
        text = jsw.bzxl(value);
    }

    public ElementKind3 Mode()
    {
        return mode;
    }

    public void SetMode(ElementKind3 value)
    {
        SetState(1);
        SetState(4);
        mode = value;
    }

    public ElementKind3 Scope()
    {
        return scope;
    }

    public void SetScope(ElementKind3 value)
    {
        SetState(1);
        SetState(8);
        scope = value;
    }

    internal override void CopyFrom(LayoutNode source, CopyContext context)
    {
        MetadataRecord other = (MetadataRecord)source;
        // The mask is copied as well, so the copy reports the same explicitly set properties as
        // its source.
        state = other.state;
        text = other.text;
        mode = other.mode;
        scope = other.scope;
        kind = other.kind;
        base.CopyFrom(source, context);
    }

    public override bool Equals(object obj)
    {
        MetadataRecord other = obj as MetadataRecord;
        if (other == null)
        {
            return false;
        }
        // The mask takes part in the comparison, so records with equal values that were set in
        // different ways compare unequal.
        return base.Equals(obj)
            && state == other.state
            && text == other.text
            && mode == other.mode
            && scope == other.scope
            && kind == other.kind;
    }
}
