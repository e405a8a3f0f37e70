/*
 * Models the HTML ruby element. It reports its tag name and its flow and phrasing categories,
 * accepts RubyTextElement and RubyParenthesisElement children on top of what the base element
 * allows, and clones by copying attributes into a new instance.
 */
using System;

internal sealed class RubyElement : ElementNode4
{
    public const string TagName = "ruby";
    public override string GetName2()
    {
        return TagName;
    }
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }
    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }
    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (childElement == null) throw new ArgumentNullException("childElement");

        // These are exact type comparisons, so subclasses of these two types fall through to the
        // base check.
        if (childElement.GetType() == typeof(RubyTextElement) ||
            childElement.GetType() == typeof(RubyParenthesisElement))
        {
            return OperationResult.Correct;
        }
        else return base.ValidateChild(childElement);
    }
    protected internal override void AddChild(IStringAttributes child)
    {
    }
    public override DocumentNode Clone()
    {
        var clone = new RubyElement();
        // Only attributes are copied here; this method does not carry child nodes into the clone.
        NamedItemCollection2.CopyAttributes(this.GetContext(), clone.GetContext(), (string[])null);
        return clone;
    }
}
