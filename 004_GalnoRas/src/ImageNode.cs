using System;

#region Type

/// <summary>
/// Every accessor casts the wrapped object to HTMLImageElement. A node that wraps any other element
/// type throws InvalidCastException.
/// </summary>
internal sealed class ImageNode : GalnoRas.Comparison.Html.Node.ComparisonHtmlCompositeNode, IComparisonRun, IComparisonContainer, IComparisonNode, System.Collections.IEnumerable, IIdentifiable
{
    #region ComparisonHtmlImageNode

    /// <summary>
    /// Identifier of the element (the value of the id global attribute).
    /// </summary>
    public string GetId()
    {
        return ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).Id;
    }

    /// <summary>
    /// Identifier of the element (the value of the id global attribute).
    /// </summary>
    public void SetId(string value)
    {
        ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).Id = value;
    }

    /// <summary>
    /// A space-separated list of the classes of the element. Classes allows CSS and Javascript to select and access specific elements via the class selectors or functions like the DOM method document.getElementsByClassName.
    /// </summary>
    public string GetKey()
    {
        // The key is the raw class attribute. The order and spacing of class names are kept, so "a
        // b" and "b a" differ as strings.
        return ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).ClassName;
    }

    /// <summary>
    /// A space-separated list of the classes of the element. Classes allows CSS and Javascript to select and access specific elements via the class selectors or functions like the DOM method document.getElementsByClassName.
    /// </summary>
    public void SetKey(string value)
    {
        ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).ClassName = value;
    }

    /// <summary>
    /// The URL of a source file of an image element, IMG. See the src attribute for a list of allowed values.
    /// </summary>
    public string GetRunText()
    {
        // An image's run text is its src value, so a changed source reads as changed text. The
        // picture content itself is never read.
        return ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).Src;
    }

    /// <summary>
    /// The URL of a source file of an image element, IMG. See the src attribute for a list of allowed values.
    /// </summary>
    public void SetRunText(string value)
    {
        ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).Src = value;
    }

    /// <summary>
    /// Deprecated. This attribute specifies the position of an IMG, OBJECT or APPLET element with respect to the context in which it is embedded. See the align attribute definition in HTML 4.01 for details on how specific values affect visual rendering.
    /// </summary>
    public string GetRunStyle()
    {
        // Run style is the align attribute alone. Inline style and CSS placement are not read
        // here.
        return ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).Align;
    }

    /// <summary>
    /// Deprecated. This attribute specifies the position of an IMG, OBJECT or APPLET element with respect to the context in which it is embedded. See the align attribute definition in HTML 4.01 for details on how specific values affect visual rendering.
    /// </summary>
    public void SetRunStyle(string value)
    {
        ((Aspose.Html.HTMLImageElement)this.GetAsposeObject()).Align = value;
    }
    #endregion
}

#endregion
