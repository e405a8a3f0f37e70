/// <summary>
/// An HTML "nav" element whose clone copies the named items of its context into a new, separate
/// element.
/// </summary>
internal sealed class NavElement : ElementBase6
{
    public const string TagName = "nav";

    public override string GetName2()
    {
        return TagName;
    }

    public override DocumentNode Clone()
    {
        NavElement result = new NavElement();
        NamedItemCollection2.CopyTo(GetContext(), result.GetContext(), null);
        return result;
    }
}
