/// <summary>
/// Describes the 'dt' element: it reports its tag name, gives Flow from GetContentCategory while
/// its own CreateWriter value is None, and decides which children it accepts. ValidateChild runs
/// its checks in a fixed order and returns the first failing message, or OperationResult.akad when
/// every check passes. AddChild ignores its attributes, and the clone method builds a fresh element
/// and passes both contexts to NamedItemCollection2.bebb.
/// </summary>
internal sealed class DescriptionTermElement : ElementNode4
{
    public const string TagName = "dt";

    public override string GetName2 => TagName;

    public override ContentCategories CreateWriter => ContentCategories.None;

    protected internal override ContentCategories GetContentCategory => ContentCategories.Flow;

    public override OperationResult ValidateChild<T>(T child)
    {
        // A child must carry the Flow bit; one whose CreateWriter is Heading alone fails here,
        // while Flow combined with Heading passes this test and is then rejected by the heading
        // check below.
        if ((child.CreateWriter & ContentCategories.Flow) != ContentCategories.Flow)
        {
            return new OperationResult(string.Format(
                "Only elements with the 'Flow' content category are permitted to be the children of the 'DT' element, while specified element '{0}' has content category '{1}'",
                child.GetName2,
                child.CreateWriter));
        }

        if ((child.CreateWriter & ContentCategories.Sectioning) == ContentCategories.Sectioning)
        {
            return new OperationResult(string.Format(
                "DT element cannot have a sectioning descendants, to which a specified child '{0}' belongs",
                child.GetName2));
        }

        if ((child.CreateWriter & ContentCategories.Heading) == ContentCategories.Heading)
        {
            return new OperationResult(string.Format(
                "DT element cannot have a heading descendants, to which a specified child '{0}' belongs",
                child.GetName2));
        }

        // These checks compare exact types, so a subclass of either type is not matched.
        if (child.GetType() == typeof(ExcludedFooterChild))
        {
            return new OperationResult("Specified HEADER element cannot be a descendant of DT element");
        }

        if (child.GetType() == typeof(FooterElement))
        {
            return new OperationResult("Specified FOOTER element cannot be a descendant of DT element");
        }

        return OperationResult.akad;
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        var copy = new DescriptionTermElement();
        NamedItemCollection2.bebb(GetContext(), copy.GetContext(), (string[])null);
        return copy;
    }
}
