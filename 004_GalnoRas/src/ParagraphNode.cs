/*
 * Maps comparison-node accessors onto a paragraph element. The "tag name" reads and writes the
 * `Align` attribute, the id maps to `Id` and the key maps to `ClassName`.
 */
using Aspose.Html;

internal sealed class ParagraphNode : GalnoRas.Comparison.Html.Node.ComparisonHtmlCompositeNode, IHtmlElementNode, IComparisonNode, IIdentifiable, INamedTag
{
    public string GetTagName()
    {
        // Each accessor casts the wrapped object again; a non-paragraph element throws
        // `InvalidCastException`.
        return ((HTMLParagraphElement)GetAsposeObject()).Align;
    }

    public void SetTagName(string value)
    {
        HTMLParagraphElement element = (HTMLParagraphElement)GetAsposeObject();
        element.Align = value;
    }

    public string GetId()
    {
        return ((HTMLParagraphElement)GetAsposeObject()).Id;
    }

    public void SetId(string value)
    {
        HTMLParagraphElement element = (HTMLParagraphElement)GetAsposeObject();
        element.Id = value;
    }

    public string GetKey()
    {
        return ((HTMLParagraphElement)GetAsposeObject()).ClassName;
    }

    public void SetKey(string value)
    {
        HTMLParagraphElement element = (HTMLParagraphElement)GetAsposeObject();
        element.ClassName = value;
    }
}
