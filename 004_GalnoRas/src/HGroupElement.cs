/*
 * Models the HTML hgroup element. It reports both the Flow and Heading categories from
 * CreateWriter but only Heading from GetContentCategory. It accepts only Heading and
 * ParagraphElement2 children and ignores attributes passed to AddChild. It clones itself by
 * creating a new instance and copying its context through NamedItemCollection2.bebb.
 */
using System;

internal sealed class HGroupElement : ElementNode4
{
    public const string TagName = "hgroup";

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Heading;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Heading;
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (childElement == null)
        {
            throw new ArgumentNullException("childElement");
        }
        // The check compares exact types, so subclasses of Heading or ParagraphElement2 are
        // refused too. A wrong child is reported through the returned OperationResult, while only
        // a null child throws.
        if (childElement.GetType() != typeof(Heading) && childElement.GetType() != typeof(ParagraphElement2))
        {
            return new OperationResult(string.Format(
                "Only H1-H6 and P elements allowed to be a child of HGROUP element, but not the specified '{0}' element with content category '{1}'",
                childElement.GetType().Name,
                childElement.CreateWriter()));
        }
        return OperationResult.akad;
    }

    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        HGroupElement clone = new HGroupElement();
        NamedItemCollection2.bebb(GetContext(), clone.GetContext(), (string[])null);
        return clone;
    }
}
