/// <summary>
/// Passes the base profile a fixed name, false, Primary, and a condition built from all four listed
/// ColorKind2 items.
/// </summary>
internal sealed class ProfileDescriptor : ProfileBase {
    internal ProfileDescriptor() : base(StringTable.GetString(1247252494), false, ColorKind2.Primary, ConditionFactory.OfItems(new ColorKind2[]
    {
        ColorKind2.Primary,
        ColorKind2.Secondary,
        ColorKind2.Tertiary,
        ColorKind2.Quaternary
    })) {
    }
}
