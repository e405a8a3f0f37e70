/// <summary>
/// A DataBlock4 that also carries a name; the other constructor values go to the base.
/// </summary>
internal sealed class NamedResource2 : DataBlock4
{
    protected string ResourceName;

    internal NamedResource2(string name, LayoutContext context, uint count, uint offset, uint defaultValue) : base(context, count, offset, defaultValue)
    {
        ResourceName = name;
    }

    public string GetResourceName() => ResourceName;
}
