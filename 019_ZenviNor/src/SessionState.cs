/// <summary>
/// Extends a file cache key with a MapMode. Two instances are equal only when their runtime types
/// match exactly, the base IsSameAs check passes and their modes match. The hash multiplies the
/// base hash by 397 and XORs in the mode, and ToString formats the base text together with the
/// mode.
/// </summary>
internal sealed class SessionState : FileCacheKey
{
    private MapMode mapMode;

    internal MapMode GetState() {
        
        return this.mapMode;
    }

    internal void SetState(MapMode value) {
        
        this.mapMode = value;
    }

    public override string ToString() {
        
        return string.Format(ResourceStrings2.GetString(-923736619), (object) base.ToString(), (object) this.GetState());
    }

    protected bool IsSameState(SessionState other) {
        
        if (!this.IsSameAs(other))
            return false;
        
        return this.mapMode == other.mapMode;
    }

    public override bool Equals(object obj) {
        
        if (obj == null)
            return false;
        
        if ((object) this == obj)
            return true;
        
        if (obj.GetType() != this.GetType())
            return false;
        
        return this.IsSameState((SessionState) obj);
    }

    public override int GetHashCode() {
        
        return base.GetHashCode() * 397 ^ (int) (uint) this.mapMode;
    }
}
