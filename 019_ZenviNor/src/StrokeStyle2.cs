/// <summary>
/// Wraps an AngleSet kept in the inherited geometry field and exposes its flag and three floats as
/// properties; Left maps to the first value, Right to the second and Top to the third. Two
/// instances are equal when they have the same runtime type and equal AngleSets, and the hash comes
/// from the AngleSet, so equality and hashing agree as long as AngleSet's own do.
/// </summary>
internal sealed class StrokeStyle2 : LineStyleContainer
{
    public StrokeStyle2(float x, float y) => this.geometry = (GraphicsContext)new AngleSet(x, y);

    public StrokeStyle2(float x, float y, bool scale) => this.geometry = (GraphicsContext)new AngleSet(x, y, scale);

    public AngleSet Pen => (AngleSet)this.geometry;
    public bool IsEnabled
    {
        get => ((AngleSet)this.geometry).GetFlag();
        set => ((AngleSet)this.geometry).SetFlag(value);
    }
    public float Left
    {
        get => ((AngleSet)this.geometry).GetFirst();
        set => ((AngleSet)this.geometry).SetFirst(value);
    }
    public float Top
    {
        get => ((AngleSet)this.geometry).GetThird();
        set => ((AngleSet)this.geometry).SetThird(value);
    }
    public float Right
    {
        get => ((AngleSet)this.geometry).GetSecond();
        set => ((AngleSet)this.geometry).SetSecond(value);
    }

    public override string ToString() => string.Format(ResourceStrings2.GetString(-923738179), (object)this.IsEnabled, (object)this.Left, (object)this.Top, (object)this.Right);

    protected bool IsEqualTo(StrokeStyle2 scale) => this.geometry.Equals((object)scale.geometry);

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        return (object)this == obj || !(obj.GetType() != this.GetType()) && this.IsEqualTo((StrokeStyle2)obj);
    }

    public override int GetHashCode() => this.geometry.GetHashCode();
}
