/// <summary>
/// A visitor that copies a tree of element groups and applies a transform as it goes. Visiting an
/// ElementRouter starts a new result. Each Element2 is given the transform and copied into a new
/// element. Expandable groups attach to the last element added, and transformed references attach
/// to that element's last child. Visits must therefore come in document order, with each element
/// before its contents.
/// </summary>
internal sealed class ElementBuilder : IVisitor2
{
    private ElementRouter groups;

    private readonly TransformMatrix2 transform;

    public ElementBuilder(TransformMatrix2 transform)
    {
        this.transform = transform;
    }

    [MarkerAttribute2(true)]
    public override void __n40930b8f3bc17c64215dc893(ElementRouter router)
    {
        groups = new ElementRouter();
    }

    [MarkerAttribute2(true)]
    public override void __n40930b8f3bc17c64215dc893(Element2 element)
    {
        // The transform goes to the visited element before its five values are copied into the new
        // Element2.
        element.rhl(transform);
        groups.Route(new Element2(element.rhl(), element.rhm(), element.rhn(), element.rho(), element.rhp()));
    }

    [MarkerAttribute2(true)]
    public override void __n40930b8f3bc17c64215dc893(ExpandableGroup group)
    {
        // Attaches to the most recently routed element, at index count minus one.
        groups[groups.bsfa() - 1].__na7615a4272f7443384fdfa46(new ExpandableGroup(group.IsExpanded()));
    }

    [MarkerAttribute2(true)]
    public override void __n40930b8f3bc17c64215dc893(ElementRef reference)
    {
        ElementRef transformed = transform.TransformPoint(reference);
        Element2 lastElement = groups[groups.bsfa() - 1];
        lastElement[lastElement.bsfa() - 1].__na7615a4272f7443384fdfa46(transformed);
    }

    public ElementRouter GetGroups()
    {
        ElementRouter result = groups;
        return result;
    }
}
