internal sealed partial class EntityHandles : TypedWrapper
{
    private readonly WeightedOwner primaryHandle;
    /// <summary>
    /// Both keys are nullable, so callers must handle a missing value.
    /// </summary>
    private readonly ShapeKind? ownerKey;
    private readonly ItemKind3? parentKey;
    private readonly WeightedOwner secondaryHandle;

    /// <summary>
    /// Only forwards to the constructor; the readonly fields can be set only there.
    /// </summary>
    internal static EntityHandles Create(CodedValue value)
    {
        var result = new EntityHandles(value);
        return result;
    }

    /// <summary>
    /// Each getter returns a field as it was set during construction, because the fields are
    /// readonly.
    /// </summary>
    public WeightedOwner GetSecondaryHandle()
    {
        return this.secondaryHandle;
    }

    public WeightedOwner GetPrimaryHandle()
    {
        return this.primaryHandle;
    }

    public ShapeKind? GetOwnerKey()
    {
        return this.ownerKey;
    }

    public ItemKind3? GetParentKey()
    {
        return this.parentKey;
    }
}
