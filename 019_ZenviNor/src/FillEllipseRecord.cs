/// <summary>
/// EMF+ fill-ellipse record that carries a brush and exposes flag bit 14. Equality and hashing use
/// the key and the brush.
/// </summary>
internal sealed class FillEllipseRecord : KeyedEntity2
{
    private DrawingLayerBase brush;
    internal FillEllipseRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusFillEllipse);
    }
    internal bool IsEllipseFilled()
    {
        return HasFlag(14);
    }
    internal void SetEllipseFilled(bool value)
    {
        SetFlag(14, value);
    }
    public DrawingLayerBase GetBrush()
    {
        return brush;
    }
    public void SetBrush(DrawingLayerBase value)
    {
        brush = value;
    }
    internal override int GetSize()
    {
        // Four bytes plus the brush's own size. The brush must be set first, because a null brush
        // throws NullReferenceException here.
        return 4 + brush.GetSize();
    }
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922809820), base.ToString(), brush);
    }
    protected bool IsEqualTo(FillEllipseRecord other)
    {
        if (GetKey() != other.GetKey())
            return false;
        return object.Equals(brush, other.brush);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (object.ReferenceEquals(this, obj))
            return true;
        // Runtime types must match exactly, so any other record type is unequal even when its key
        // matches.
        if (obj.GetType() != GetType())
            return false;
        return IsEqualTo((FillEllipseRecord)obj);
    }
    public override int GetHashCode()
    {
        // The key times 397 is XORed with the brush hash. A null brush contributes 0, which
        // matches object.Equals treating two null brushes as equal.
        int keyHash = GetKey() * 397;
        int brushHash = brush != null ? brush.GetHashCode() : 0;
        return keyHash ^ brushHash;
    }
}
