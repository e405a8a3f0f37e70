internal sealed class NavElement2 : SectioningFlowElement
{
    /// <summary>
    /// Specifies tag name.
    /// </summary>
    public const string TagName = "nav";

    /// <summary>
    /// [en] Returns the tag name for this element. 
    /// </summary>
    /// <returns> [en] Tag name of element. </returns>
    public override string __nf4deaff15f475253b420a0a0()
    {
        // A constant, so every instance reports the same lowercase tag.
        return TagName;
    }

    /// <summary>
    /// [en] Returns a copy of this node. 
    /// </summary>
    /// <returns> [en] Returns a copy of this node. </returns>
    protected internal override CssNodeBase CloneNode()
    {
        // The clone receives this element's attributes; nothing else is copied in this method.
        var clone = new NavElement2();
        AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
