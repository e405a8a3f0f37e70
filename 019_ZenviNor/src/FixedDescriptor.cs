/// <summary>
/// Sets up its formatter from one fixed resource key when constructed.
/// </summary>
internal sealed class FixedDescriptor : ElementBase3
{
    public FixedDescriptor(ResourceContext context, string name)
        : base(context, name)
    {
        InitializeFormatter(ResourceStrings2.GetString(-923358490));
    }
}
