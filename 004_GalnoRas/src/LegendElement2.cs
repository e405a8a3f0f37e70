/*
 * Defines the "legend" element node, which reports heading and phrasing as its content categories
 * and None from CreateWriter. Copying creates a fresh element and carries over its context's named
 * items.
 */
using System.Xml.Serialization;

internal sealed class LegendElement2 : ElementNode4
{
    public const string TagName = "legend";

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName2() => TagName;

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories CreateWriter() => ContentCategories.None;
    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategories GetContentCategory() => ContentCategories.Heading | ContentCategories.Phrasing;

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override DocumentNode CreateCopy()
    {
        LegendElement2 result = new LegendElement2();

        // Copies the named items from this node's context into the new node's context, so the copy
        // starts with the same items.
        NamedItemCollection2.CopyItems(GetContext(), result.GetContext(), null);

        return result;
    }
}
