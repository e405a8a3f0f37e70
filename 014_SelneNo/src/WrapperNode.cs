/// <summary>
/// A node that adapts an IRegion and adds its own start, end, level and parent. Offsets of -1 mean
/// unset: GetStart and GetEnd then fall back to the region's height. GetStartIndex and GetEndIndex
/// fall back to the first slice when the region gives no index. A missing region reads as empty,
/// with size 0 and null text.
/// </summary>
internal class WrapperNode : NodeBase3
{
    protected IRegion wrapped;
    public int StartOffset = -1;
    public int EndOffset = -1;
    public int level = -1;
    public WrapperNode Parent;
    public WrapperNode()
    {
    }
    /// <summary>
    /// Copies the region reference and both offsets; this constructor does not copy level or Parent
    /// itself.
    /// </summary>
    public WrapperNode(WrapperNode a) : base(a)
    {
        this.wrapped = a.wrapped;
        this.StartOffset = a.StartOffset;
        this.EndOffset = a.EndOffset;
    }
    public WrapperNode(IRegion a)
    {
        this.wrapped = a;
    }
    public virtual IRegion GetWrapped()
    {
        return this.wrapped;
    }
    public override bool IsEmpty()
    {
        return this.wrapped == null;
    }
    public override int GetSize()
    {
        if (this.wrapped == null)
        {
            return 0;
        }
        return this.wrapped.GetTag();
    }
    public override string GetText()
    {
        if (this.wrapped == null)
        {
            return null;
        }
        return this.wrapped.GetName();
    }
    public override int GetStartIndex()
    {
        // An X of 0 is treated like a missing region: the start comes from the first slice, or is
        // 0 when there are no slices.
        if (this.wrapped == null || this.wrapped.GetX() == 0)
        {
            if (this.GetLength() > 0)
            {
                return this.Slice(0).GetStart();
            }
            return 0;
        }
        return this.wrapped.GetX();
    }
    public override int GetEndIndex()
    {
        // For the end index the sentinel is a Y of -1, not 0; a Y of -1 with a first slice ending
        // at 7 gives 7.
        if (this.wrapped == null || this.wrapped.GetY() == -1)
        {
            if (this.GetLength() > 0)
            {
                return this.Slice(0).GetEnd();
            }
            return 0;
        }
        return this.wrapped.GetY();
    }
    public override int GetStart()
    {
        if (this.StartOffset == -1 && this.wrapped != null)
        {
            return this.wrapped.GetHeight();
        }
        return this.StartOffset;
    }
    public override void SetStart(int a)
    {
        this.StartOffset = a;
    }
    public override int GetEnd()
    {
        if (this.EndOffset == -1 && this.wrapped != null)
        {
            return this.wrapped.GetHeight();
        }
        return this.EndOffset;
    }
    public override void SetEnd(int a)
    {
        this.EndOffset = a;
    }
    public override int GetLevel()
    {
        return this.level;
    }
    public override void SetLevel(int a)
    {
        this.level = a;
    }
    public override IVariantArray GetParent()
    {
        return this.Parent;
    }
    public override void SetParent(IVariantArray a)
    {
        // The cast throws InvalidCastException for a parent that is not a WrapperNode; null is
        // stored as is.
        this.Parent = (WrapperNode)a;
    }
    public override IVariantArray Clone()
    {
        return new WrapperNode(this);
    }
    public override string ToString()
    {
        // Empty and zero-size nodes print fixed string-table text; otherwise the region's name is
        // shown.
        if (this.IsEmpty())
        {
            return StringTable.GetString(1522929194);
        }
        if (this.GetSize() == 0)
        {
            return StringTable.GetString(1522929180);
        }
        if (this.wrapped == null)
        {
            return string.Empty;
        }
        return this.wrapped.GetName();
    }
}
