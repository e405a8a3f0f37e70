/// <summary>
/// <para>Defines the b element.</para>
/// <para>The b HTML element displays its text in bold.</para>
/// </summary>
internal sealed class BoldElement : global::ParentElement
{
    /// <summary>
    /// Represents the tag name, "b".
    /// </summary>
    public const string TagName = "b";

    /// <summary>Gets the name of the element.</summary>
    /// <value>The name of the element.</value>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "b";
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override global::ElementCategory GetNodeType()
    {
        // The flags combine: the element counts as both flow and phrasing content.
        return global::ElementCategory.Flow | global::ElementCategory.Phrasing;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected internal override global::ElementCategory ContentCategory()
    {
        // Only phrasing content is allowed inside this element.
        return global::ElementCategory.Phrasing;
    }

    /// <summary>Creates new copy of the element.</summary>
    protected internal override global::CssNodeBase CloneNode()
    {
        global::BoldElement clone = new global::BoldElement();
        // Only the attributes are copied here; a null exclusion list copies all of them. Child
        // nodes are not copied by this method.
        global::AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
