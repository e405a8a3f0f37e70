/// <summary>
/// Typed access to drawing properties.
/// </summary>
internal sealed class DrawingPropertiesView : SettingsAccessorBase
{
    /// <summary>
    /// The cache is built from the same store that the base accessor reads.
    /// </summary>
    private readonly PropertyCache mCache;

    public DrawingPropertiesView(PropertyStore2 store)
        : base(store)
    {
        mCache = new PropertyCache(store);
    }

    /// <summary>
    /// Each getter casts the value stored under its key to the expected type; no default or
    /// conversion is applied here.
    /// </summary>
    internal bool IsEnabled()
    {
        return (bool)GetValue(PropertyKey2.Enabled);
    }

    internal int GetSize()
    {
        return (int)GetValue(PropertyKey2.Size);
    }

    internal ShapeKind GetFormat()
    {
        return (ShapeKind)GetValue(PropertyKey2.Format);
    }

    /// <summary>
    /// Scale, Opacity and Rotation are read as double; values stored with another type would fail
    /// the cast.
    /// </summary>
    internal double GetScale()
    {
        return (double)GetValue(PropertyKey2.Scale);
    }

    internal FillMode3 GetAlignment()
    {
        return (FillMode3)GetValue(PropertyKey2.Alignment);
    }

    internal SymbolSource GetDirection()
    {
        return (SymbolSource)GetValue(PropertyKey2.Direction);
    }

    internal double GetOpacity()
    {
        return (double)GetValue(PropertyKey2.Opacity);
    }

    internal double GetRotation()
    {
        return (double)GetValue(PropertyKey2.Rotation);
    }

    /// <summary>
    /// Returns the one cache built in the constructor, not a new one.
    /// </summary>
    internal PropertyCache GetCache()
    {
        return mCache;
    }
}
