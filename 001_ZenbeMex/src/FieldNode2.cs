/// <summary>
/// A BookmarkInfo subtype that sends visitors to abcb and derives HasValue and IsVisible from the
/// entity returned by ajlu(). It also keeps a pinned flag in its own field.
/// </summary>
internal sealed class FieldNode2 : BookmarkInfo
{
    internal FieldNode2(LayoutEntity d) : base(d)
    {
    }
    internal FieldNode2(LayoutEntity d, string text) : base(d, text)
    {
    }
    internal override void Accept(LayoutVisitor visitor)
    {
        visitor.abcb(this);
    }

    internal override bool HasValue => ajlu().farb();
    
    internal override bool IsVisible
    {
        get
        {
            if (ajlu().akao())
                return false;

            // The node is hidden only when fkvu is empty or starts with 0 and fkvy is also 0. For
            // example, fkvu {0} with fkvy 3 stays visible.
            if (ajlu().fkvu.Length == 0 || ajlu().fkvu[0] == 0)
            {
                if (ajlu().fkvy == 0)
                    return false;
            }

            return true;
        }
    }

    private bool pinned;
    internal override bool GetPinned()
    {
        return pinned;
    }
    internal override void SetPinned(bool value)
    {
        pinned = value;
    }
}
