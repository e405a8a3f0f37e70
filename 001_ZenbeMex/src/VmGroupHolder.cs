/// <summary>
/// A VmGroup built by copying an existing group's identifier, four values and options through its
/// getters. It adds three resource keys that are stored as given and cannot change afterwards. The
/// source group itself is not kept.
/// </summary>
internal sealed class VmGroupHolder : VmGroup
{
    public VmGroupHolder(VmGroup source, ResourceKey2 first, ResourceKey2 second, ResourceKey2 third) : base(source.GetIdentifier(), source.GetPrimary(), source.GetSecondary(), source.GetTertiary(), source.GetQuaternary(), source.GetOptions())
    {
        firstGroup = first;
        secondGroup = second;
        thirdGroup = third;
    }

    public ResourceKey2 GetFirstGroup()
    {
        return firstGroup;
    }

    public ResourceKey2 GetSecondGroup()
    {
        return secondGroup;
    }

    public ResourceKey2 GetThirdGroup()
    {
        return thirdGroup;
    }

    private readonly ResourceKey2 firstGroup;
    private readonly ResourceKey2 secondGroup;
    private readonly ResourceKey2 thirdGroup;
}
