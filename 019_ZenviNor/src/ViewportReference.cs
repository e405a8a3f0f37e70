internal sealed partial class ViewportReference : TypedWrapper
{
    private readonly CssLength owner;
    private readonly WrapMode3 ownerType;

    /// <summary>
    /// Only forwards to the constructor; the readonly fields can be set only there.
    /// </summary>
    internal static ViewportReference Create(CodedValue value)
    {
        var result = new ViewportReference(value);
        return result;
    }

    /// <summary>
    /// Returns true only when the stored owner is null.
    /// </summary>
    public bool HasNoOwner()
    {
        return this.owner == null;
    }

    public WeightedOwner GetOwnerHandle()
    {
        // Returns the same stored owner, converted to WeightedOwner.
        return this.owner;
    }

    public WrapMode3 GetOwnerType()
    {
        return this.ownerType;
    }
}
