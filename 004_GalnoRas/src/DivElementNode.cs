/*
 * Adapts an HTML div element for comparison by mapping its tag-name, id and key accessors onto the
 * div's Align, Id and ClassName properties.
 */
using System.Collections;
using Aspose.Html;
using GalnoRas.Comparison.Html.Node;

internal sealed class DivElementNode : ComparisonHtmlCompositeNode, IHtmlCompositeNode, IComparisonContainer, IComparisonNode, IEnumerable, IIdentifiable, INamedTag
{
    public string GetTagName()
    {
        // Each accessor casts the wrapped object to HTMLDivElement, so a wrapped object of any
        // other type throws InvalidCastException.
        return ((HTMLDivElement)GetAsposeObject()).Align;
    }

    public void SetTagName(string value)
    {
        ((HTMLDivElement)GetAsposeObject()).Align = value;
    }

    public string GetId()
    {
        return ((HTMLDivElement)GetAsposeObject()).Id;
    }

    public void SetId(string value)
    {
        ((HTMLDivElement)GetAsposeObject()).Id = value;
    }

    public string GetKey()
    {
        return ((HTMLDivElement)GetAsposeObject()).ClassName;
    }

    public void SetKey(string value)
    {
        ((HTMLDivElement)GetAsposeObject()).ClassName = value;
    }
}
