/*
 * Wraps an HTML head element as a comparison node. It reads and writes the element's id directly
 * and uses its class name as the comparison key. Every accessor casts the wrapped object to
 * HTMLHeadElement.
 */
using Aspose.Html;
using GalnoRas.Comparison.Html.Node;
using System;
using System.Collections;

internal sealed class HtmlHeadNode : ComparisonHtmlCompositeNode, IHtmlNode2, IComparisonContainer, IComparisonNode, IEnumerable, IIdentifiable, INamedTag
{
    public string GetTagName()
    {
        // Returns a fixed message rather than the element's tag name.
        return "No alignment for BODY and HEAD";
    }

    public void SetTagName(string value)
    {
        throw new NotImplementedException();
    }

    public string GetId()
    {
        return ((HTMLHeadElement)GetAsposeObject()).Id;
    }

    public void SetId(string value)
    {
        HTMLHeadElement element = (HTMLHeadElement)GetAsposeObject();
        element.Id = value;
    }

    public string GetKey()
    {
        return ((HTMLHeadElement)GetAsposeObject()).ClassName;
    }

    public void SetKey(string value)
    {
        HTMLHeadElement element = (HTMLHeadElement)GetAsposeObject();
        element.ClassName = value;
    }
}
