/// <summary>
/// Element built on ElementBase3 whose tag name is set to one fixed resource string.
/// </summary>
internal sealed class DefaultTagElement : ElementBase3
{
    public DefaultTagElement(ResourceContext context, string name)
        : base(context, name)
    {
        this.SetTagName(ResourceStrings2.GetString(-923358711));
    }
}
