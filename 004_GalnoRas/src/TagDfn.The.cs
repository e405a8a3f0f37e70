/*
 * Defines the HTML "i" element as a parent element in the flow and phrasing categories whose
 * allowed content is phrasing.
 */
#region i tag

internal sealed class ItalicElement2 : ParentElement
{
    public const string TagName = "i";

    #region IGeneratedSourceDummyName

    public override string Name => "i";
    public override ElementCategory GetNodeType => ElementCategory.Flow | ElementCategory.Phrasing;

    protected internal override ElementCategory ContentCategory => ElementCategory.Phrasing;

    /// <summary>
    /// Copies the attributes into a new element; this method copies no child nodes.
    /// </summary>
    protected internal override CssNodeBase CloneNode() {
        var result = new ItalicElement2();
        AttributeCollection2.CopyExcept(this.GetAttributes(), result.GetAttributes(), null);
        return result;
    }

    #endregion
}

#endregion
