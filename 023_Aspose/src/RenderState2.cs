/// <summary>
/// Holds sixteen render settings on top of a base built from a Record2, each with a plain Get/Set
/// pair, and gives the object value semantics. Equals accepts only the exact runtime type and then
/// calls HasSameState, which combines the base's d with a field-by-field comparison. GetHashCode
/// mixes the same sixteen fields into the base hash. ToString passes the base text and every field
/// into one ResourceCache format string.
/// </summary>
internal sealed class RenderState2 : RenderStateBase
{
    private DisplayMode displayMode;
    private int width;
    private int height;
    private int depth;
    private int offsetX;
    private int offsetY;
    private int pitch;
    private uint flags;
    private uint handle;
    private uint timeout;
    private uint limit;
    private TargetHandle target;
    private FilterKind filter;
    private int index;
    private int count;
    private FormatInfo source;
    
    /// <summary>
    /// Only the model goes to the base; every field keeps its default until its setter runs.
    /// </summary>
    internal RenderState2(Record2 model) : base(model)
    {
    }
    
    // Accessors
    public DisplayMode GetDisplayMode() => displayMode;
    public void SetDisplayMode(DisplayMode value) => displayMode = value;
    
    /// <summary>
    /// Setters store values with no range or null checks, and any change alters both equality and
    /// the hash.
    /// </summary>
    public int GetWidth() => width;
    public void SetWidth(int value) => width = value;
    
    public int GetHeight() => height;
    public void SetHeight(int value) => height = value;
    
    public int GetDepth() => depth;
    public void SetDepth(int value) => depth = value;
    
    public int GetOffsetX() => offsetX;
    public void SetOffsetX(int value) => offsetX = value;
    
    public int GetOffsetY() => offsetY;
    public void SetOffsetY(int value) => offsetY = value;
    
    public int GetPitch() => pitch;
    public void SetPitch(int value) => pitch = value;
    
    public uint GetFlags() => flags;
    public void SetFlags(uint value) => flags = value;
    
    public uint GetHandle() => handle;
    public void SetHandle(uint value) => handle = value;
    
    public uint GetTimeout() => timeout;
    public void SetTimeout(uint value) => timeout = value;
    
    public uint GetLimit() => limit;
    public void SetLimit(uint value) => limit = value;
    
    public TargetHandle GetTarget() => target;
    public void SetTarget(TargetHandle value) => target = value;
    
    public FilterKind GetFilter() => filter;
    public void SetFilter(FilterKind value) => filter = value;
    
    public int GetIndex() => index;
    public void SetIndex(int value) => index = value;
    
    public int GetCount() => count;
    public void SetCount(int value) => count = value;
    
    public FormatInfo GetSource() => source;
    public void SetSource(FormatInfo value) => source = value;
    
    public override string ToString()
    {
        // Arguments are matched to placeholders by position, so this order must follow the
        // looked-up format.
        return string.Format(ResourceCache.Lookup(596779668), new object[]
        {
            base.ToString(),
            GetDisplayMode(),
            GetWidth(),
            GetHeight(),
            GetDepth(),
            GetOffsetX(),
            GetOffsetY(),
            GetPitch(),
            GetFlags(),
            GetHandle(),
            GetTimeout(),
            GetLimit(),
            GetTarget(),
            GetFilter(),
            GetIndex(),
            GetCount(),
            GetSource()
        });
    }
    
    protected bool HasSameState(RenderState2 other)
    {
        // The && chain stops at the first mismatch, starting with d, and static object.Equals
        // treats two null reference fields as equal.
        return base.d((Record2)other) &&
            Equals(displayMode, other.displayMode) &&
            width == other.width &&
            height == other.height &&
            depth == other.depth &&
            offsetX == other.offsetX &&
            offsetY == other.offsetY &&
            pitch == other.pitch &&
            flags == other.flags &&
            handle == other.handle &&
            timeout == other.timeout &&
            limit == other.limit &&
            target == other.target &&
            filter == other.filter &&
            index == other.index &&
            count == other.count &&
            Equals(source, other.source);
    }
    
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Checking the exact type means the cast below cannot fail.
        if (obj.GetType() != GetType()) return false;
        return HasSameState((RenderState2)obj);
    }
    
    public override int GetHashCode()
    {
        // Each step multiplies by 397 and XORs in one field, with unchecked letting overflow wrap.
        // The fields here must stay in step with HasSameState.
        int hash = base.GetHashCode();
        unchecked
        {
            hash = (hash * 397) ^ (displayMode != null ? displayMode.GetHashCode() : 0);
            hash = (hash * 397) ^ width;
            hash = (hash * 397) ^ height;
            hash = (hash * 397) ^ depth;
            hash = (hash * 397) ^ offsetX;
            hash = (hash * 397) ^ offsetY;
            hash = (hash * 397) ^ pitch;
            // An unchecked uint-to-int cast keeps the bits, so large values turn negative instead
            // of throwing.
            hash = (hash * 397) ^ (int)flags;
            hash = (hash * 397) ^ (int)handle;
            hash = (hash * 397) ^ (int)timeout;
            hash = (hash * 397) ^ (int)limit;
            hash = (hash * 397) ^ (int)target;
            hash = (hash * 397) ^ (int)filter;
            hash = (hash * 397) ^ index;
            hash = (hash * 397) ^ count;
            // A null reference field adds zero.
            hash = (hash * 397) ^ (source != null ? source.GetHashCode() : 0);
        }
        return hash;
    }
}
