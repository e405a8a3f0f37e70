/// <summary>
/// Element node for the "tfoot" tag; its copy method creates an empty instance and passes both
/// contexts to NamedItemCollection2.bebb.
/// </summary>
internal sealed class TableFooterElement : ElementNodeBase
{
    public const string TagName = "tfoot";

    public override string GetName2()
    {
        return TagName;
    }

    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        TableFooterElement element = new TableFooterElement();
        NamedItemCollection2.bebb(GetContext(), element.GetContext(), null);
        return element;
    }
}
