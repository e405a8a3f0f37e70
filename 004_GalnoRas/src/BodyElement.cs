/// <summary>
/// Represents the body element, i.e. the whole body of an HTML.
/// </summary>
/// <remarks>
/// <para>http://dev.w3.org/html5/spec/Overview.html#the-body-element</para>
/// </remarks>
internal sealed class BodyElement : ElementNode4
{
    /// <summary>
    /// Returned by GetName2 as this element's name.
    /// </summary>
    public const string TagName = "body";
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName2() { return TagName; }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories CreateWriter() { return ContentCategories.Sectioning; }
    [global::System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategories GetContentCategory() { return ContentCategories.Flow; }
    /// <summary>
    /// The child is ignored, so nothing is attached through this override.
    /// </summary>
    protected internal override void AddChild(IStringAttributes child) { }
    /// <summary>
    /// Removing a body element always throws.
    /// </summary>
    public override void Remove() { throw new global::System.NotSupportedException("Cannot cut off a BODY element"); }
    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        // The clone starts empty, and only the contexts are passed to NamedItemCollection2.bebb,
        // with null as the third argument.
        BodyElement clone = new BodyElement();
        NamedItemCollection2.bebb(GetContext(), clone.GetContext(), null);
        return clone;
    }
}
