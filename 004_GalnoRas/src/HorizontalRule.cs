/*
 * HTML horizontal rule element, tagged hr and reported as flow content.
 */
#nullable enable

internal sealed class HorizontalRule : HtmlElementBase2
{
    public const string TagName = "hr";

    public override string GetTagName() {
        return TagName;
    }

    public override ElementCategory GetNodeType() {
        return ElementCategory.Flow;
    }

    protected internal override CssNodeBase CloneNode() {
        HorizontalRule result = new HorizontalRule();
        // Attributes are copied into the clone's own collection, with null passed as the exclusion
        // argument.
        AttributeCollection2.CopyExcept(GetAttributes(), result.GetAttributes(), null);
        return result;
    }
}
