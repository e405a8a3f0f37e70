/*
 * Models the "i" element. One override reports it as both flow and phrasing content, another as
 * phrasing alone, and cloning yields a new ItalicElement carrying a copy of this node's named
 * items.
 */
using System.Runtime.CompilerServices;

internal sealed class ItalicElement : ElementNode4
{
    [SpecialName]
    public override string GetName2()
    {
        return "i";
    }

    [SpecialName]
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    [SpecialName]
    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes createInner)
    {
    }

    public override DocumentNode CloneNode()
    {
        ItalicElement italicElement = new ItalicElement();
        // The clone starts empty, so this copy from this node's context into the clone's is what
        // carries the named items over.
        NamedItemCollection2.CopyItems(this.GetContext(), italicElement.GetContext(), null);
        return italicElement;
    }

    /// <summary>
    /// Same string that GetName2 returns; keep the two in step.
    /// </summary>
    public const string TagName = "i";
}
